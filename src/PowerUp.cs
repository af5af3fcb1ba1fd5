using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNA8DFramework;

namespace SimbaSafari
{
    /// <summary>
    /// A power-up on the map: the player's pivot within 60 px of its centre takes it (a quarter
    /// of the energy back); untaken, it goes after 8 s.
    /// </summary>
    internal class PowerUp : AnimatableTexture
    {
        private readonly Player _player;
        private double _vida = 8000;
        private bool _pego;

        public PowerUp(Game game, Texture2D tex, Vector2 position, Player player) : base(game, tex, position)
        {
            _player = player;
        }

        public bool Remove => _pego || _vida <= 0;

        public override void Update(GameTime gameTime)
        {
            _vida -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if ((_player.Position + _player.Origin - Position - new Vector2(Width, Height) / 2).Length() < 60)
            {
                _pego = true;
                _player.GanharEnergia(25);
            }
            base.Update(gameTime);
        }
    }
}
