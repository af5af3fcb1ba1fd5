/*
 * Drives the hunter enemy. Each Update first runs the Npc step, which ticks paralysis and the
 * animation, and then does nothing more while paralysed. Otherwise the hunter faces the player,
 * walks toward the player's feet point at 1.5 px a step until it is within 150 px, and appends a
 * Tiro to the caller's shared shot list every 2.5 s while within 800 px. Draw uses the left sheet
 * or the base right sheet, then draws the head on top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNA8DFramework;

namespace SimbaSafari
{
    /// <summary>
    /// The hunter: cannot be eaten, walks toward the player and shoots at it every few seconds
    /// from within 800 px.
    /// </summary>
    internal class Cacador : Npc
    {
        private readonly AnimatableTexture _animLeft;
        private readonly AnimatableTexture _head;
        private readonly List<Tiro> _tiros;
        private readonly Texture2D _bala;
        /// <summary>
        /// Milliseconds until the next shot may fire. It starts at 2000, so the first shot comes
        /// sooner than the 2500 used after each shot.
        /// </summary>
        private double _recarga = 2000;

        public Cacador(Game game, Texture2D animRight, Texture2D animLeft, Texture2D head, Player player, List<Tiro> tiros, Texture2D bala)
            : base(game, animRight, 1, 1, player)
        {
            _animLeft = new AnimatableTexture(game, animLeft);
            _head = new AnimatableTexture(game, head);
            _tiros = tiros;
            _bala = bala;
        }

        public override void Initialize()
        {
            _animLeft.Initialize();
            _head.Initialize();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (Paralisado)
                return;
            var pivot = Position + Origin;
            var dif = Player.Position + Player.Origin - pivot;
            // Facing depends only on the sign of dif.X, and a dif.X of exactly 0 counts as Right.
            CurrentState = dif.X < 0 ? State.Left : State.Right;
            // Walks up to 150 px from the player and keeps shooting from there.
            if (dif.Length() > 150)
                Position += Vector2.Normalize(dif) * 1.5f;
            // The countdown keeps running while the player is out of range, so a hunter that comes
            // within 800 px after waiting fires at once. It does not run while paralysed, because
            // of the early return.
            _recarga -= gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_recarga <= 0 && dif.Length() <= 800)
            {
                _recarga = 2500;
                // The shot starts at the hunter's feet point, with a velocity of length 10 aimed
                // at the player's feet point as it is this frame.
                var tiro = new Tiro(Game, _bala, pivot, Vector2.Normalize(dif) * 10);
                tiro.Initialize();
                _tiros.Add(tiro);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (CurrentState == State.Left)
            {
                _animLeft.Position = Position;
                _animLeft.Draw(gameTime);
            }
            else base.Draw(gameTime);
            // Centres the head horizontally over the body and draws it after the body so it lies
            // on top. For example, a body 80 wide and a head 40 wide give an offset of 20.
            _head.Position = Position + new Vector2((Width - _head.Width) / 2f, 0);
            _head.Draw(gameTime);
        }
    }
}
