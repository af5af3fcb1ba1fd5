/*
 * Moves an edible NPC each frame. Within a per-instance distance of the player it runs straight
 * away from them. Outside that range it keeps one random heading, chosen when it leaves the range.
 * Movement is held at or below Y = 300, a human that leaves the map respawns at a point from the
 * game screen, and the sprite state faces left or right by heading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SimbaSafari.Screens;
using XNA8DFramework;

namespace SimbaSafari
{
    class Human : Npc
    {
        /// <summary>
        /// Flee radius, fixed per instance in [300, 599] by the constructor.
        /// </summary>
        private readonly int _distanceToRun;

        /// <summary>
        /// Set once a random heading has been chosen, so a human out of range keeps that heading
        /// instead of re-rolling it every frame; it is cleared while in range.
        /// </summary>
        private bool _justGotFar;
        private Vector2 _dif;
        private readonly float _speed;
        private readonly MainGameScreen _mainGame;
        public Human(MainGameScreen mainGame, Texture2D animRightTex, Texture2D animMorte, Player player) : this(mainGame, animRightTex, animMorte, player, 1,1)
        {
        }

        public Human(MainGameScreen mainGame, Texture2D animRightTex, Texture2D animMorte, Player player, int xFrames, int yFrames):
            base(mainGame.ScreenManager.Game, animRightTex, xFrames, yFrames, player)
        {
            CanBeEaten = true;
            _mainGame = mainGame;
            _distanceToRun = 300 + ScrollableGame.Rnd.Next(300);
            // Speed lies in [2, 4) and scales the unit heading on each update.
            _speed = 2f + (float)(ScrollableGame.Rnd.NextDouble() * 2);
        }

        public override void Update(GameTime gameTime)
        {
            // A roar holds it in place; base.Update still counts the paralysis down.
            if (Paralisado) { base.Update(gameTime); return; }
            var dif = Position - Player.Position;
            if(dif.Length() <= _distanceToRun)
            {
                _dif = dif;
                _dif.Normalize();
                // Example: heading (0.6, -0.8) at Y = 300.5 would reach 299.7, so Y is zeroed and
                // the heading becomes (1, 0).
                if((Position+_dif).Y < 300)
                {
                    _dif.Y = 0;
                    // Straight below the player nothing is left of it: it slides to a random side.
                    if (_dif.X == 0) _dif.X = ScrollableGame.Rnd.Next(2) * 2 - 1;
                    _dif.Normalize();
                }
                _justGotFar = false;
            }
            else if(!_justGotFar)
            {
                GoToRandom();
            }


            Position += _dif * _speed;

            // Hitting the Y = 300 limit also picks a fresh random heading.
            if(Position.Y < 300)
            {
                Position = new Vector2(Position.X, 300);
                GoToRandom();
            }
            // Past the map's bounds (X left of -Width, X beyond GameWidth, Y below GameHeight) the
            // human respawns at a position supplied by the game screen.
            if(Position.X < -Width || Position.X > MainGameScreen.GameWidth || Position.Y > MainGameScreen.GameHeight)
            {
                Position = _mainGame.GetPosition();
            }

            // Rotating by a quarter turn and wrapping to [0, 2π) makes headings with X < 0 face
            // Left and X > 0 face Right: (-1, 0) gives π/2 and Left, while (1, 0) gives 3π/2 and
            // Right.
            var angRad = System.Math.Atan2(_dif.Y, _dif.X) - MathHelper.PiOver2;
            if(angRad < 0) angRad += MathHelper.TwoPi;
            if(angRad > 0 && angRad <= System.Math.PI)
            {
                CurrentState = State.Left;
            }
            else
            {
                CurrentState = State.Right;
            }

            base.Update(gameTime);
        }

        private void GoToRandom()
        {
            _justGotFar = true;
            var ang = ScrollableGame.Rnd.NextDouble() * MathHelper.TwoPi;
            _dif = new Vector2((float)System.Math.Cos(ang), (float)System.Math.Sin(ang));
            _dif.Normalize();
        }
    }
}
