using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA8DFramework
{
    /// <summary>
    /// A sheet of xFrames by yFrames; draws one row and steps its column every 100 ms while Enabled.
    /// </summary>
    public class AnimacaoFrames : AnimatableTexture
    {
        private readonly int _xFrames;
        private double _time;

        public AnimacaoFrames(Game game, Texture2D sheet, int xFrames, int yFrames)
            : base(game, sheet)
        {
            _xFrames = xFrames;
            Width = sheet.Width / xFrames;
            Height = sheet.Height / yFrames;
        }

        public int Row { get; set; }

        protected override Rectangle? SourceRectangle =>
            new Rectangle((int) (_time / 100) % _xFrames * Width, Row * Height, Width, Height);

        public override void Update(GameTime gameTime)
        {
            if (Enabled)
                _time += gameTime.ElapsedGameTime.TotalMilliseconds;
        }
    }
}
