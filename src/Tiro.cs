/*
 * Projectile sprite that moves by a fixed vector each update and is rotated to face that vector.
 * It reports removal past 800 px from its start and a hit within 60 px.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNA8DFramework;

namespace SimbaSafari
{
    internal class Tiro : AnimatableTexture
    {
        private readonly Vector2 _direction;
        private readonly Vector2 _initialPosition;

        public Tiro(Game game, Texture2D tex, Vector2 position, Vector2 direction)
            : base(game, tex, position)
        {
            _direction = direction;
            _initialPosition = position;
            // Atan2 gives the heading in radians; a direction of (0, 1) yields π/2.
            Angle = (float) Math.Atan2(_direction.Y, _direction.X);
        }

        /// <summary>
        /// Returns true if the sprite moved more than 800 px from where it started
        /// </summary>
        public bool Remove
        {
            // A direction of (10, 0) exceeds 800 after 81 updates, at 810 px.
            get { return (Position - _initialPosition).Length() > 800; }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Pivot at the texture centre, so the rotation from Angle turns the sprite around its
            // middle.
            Origin = new Vector2(Width, Height)/2;
        }

        public override void Update(GameTime gameTime)
        {
            // Moves by the whole vector per update, not scaled by elapsed time.
            Position += _direction;
            base.Update(gameTime);
        }

        public bool Encostou(Vector2 pos)
        {
            // Measures from Position + Origin to pos; exactly 60 px still counts as touching.
            return (Position + Origin - pos).Length() <= 60;
        }
    }
}
