/*
 * Wraps text word by word so that each line's scaled width stays within MaxLineWidth, then draws
 * the wrapped block with the game's shared SpriteBatch. The wrapping and the Width and Height
 * measurement run once, in Initialize, so both read zero before it, and a later change to Scale or
 * MaxLineWidth rewraps nothing.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA8DFramework
{
    /// <summary>
    /// A block of text wrapped at MaxLineWidth (scale included), measured in Initialize.
    /// </summary>
    public class AnimatableString : DrawableGameComponent
    {
        private readonly SpriteFont _font;
        private string _text;
        private SpriteBatch _spriteBatch;

        public AnimatableString(Game game, string text, SpriteFont font)
            : base(game)
        {
            _text = text;
            _font = font;
        }

        public Vector2 Position { get; set; }
        public Color Color { get; set; } = Color.White;
        public float Scale { get; set; } = 1;
        public float Alpha { get; set; } = 1;
        public float MaxLineWidth { get; set; } = float.MaxValue;
        public float Width { get; private set; }
        public float Height { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            _spriteBatch = Game.Services.GetService<SpriteBatch>();
            var wrapped = new StringBuilder();
            // Carriage returns are dropped so that CRLF text splits on line feeds, and each source
            // line is wrapped on its own.
            foreach (var line in _text.Replace("\r", "").Split('\n'))
            {
                var words = line.Split(' ');
                var current = words[0];
                for (var i = 1; i < words.Length; i++)
                {
                    var test = current + " " + words[i];
                    // The Trim check stops an empty leading word, from a leading space, from being
                    // written as an empty line. A single word wider than the limit still takes a
                    // line of its own, unbroken.
                    if (current.Trim().Length > 0 && _font.MeasureString(test).X * Scale > MaxLineWidth)
                    {
                        wrapped.Append(current).Append('\n');
                        current = words[i];
                    }
                    else
                        current = test;
                }
                wrapped.Append(current).Append('\n');
            }
            // Drops the line feed appended after the last line, and any trailing blank lines with
            // it, so Height counts no empty line.
            _text = wrapped.ToString().TrimEnd('\n');
            // Example: a block measuring 400 by 90 at Scale 2 gives Width 800 and Height 180, the
            // area Draw covers.
            var size = _font.MeasureString(_text) * Scale;
            Width = size.X;
            Height = size.Y;
        }

        public override void Draw(GameTime gameTime)
        {
            if (Visible)
                _spriteBatch.DrawString(_font, _text, Position, Color * Alpha, 0, Vector2.Zero, Scale,
                                        SpriteEffects.None, 0);
        }
    }
}
