/*
 * Provides the shared body of map characters: one frame animation faced right, whose position is
 * the character's position, flipped horizontally when facing left. Origin is the bottom centre of
 * a frame, so Position + Origin is the feet point that distances are measured from. Paralisar
 * starts a 2 s countdown that Update ticks down, and subclasses read Paralisado to skip their own
 * movement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNA8DFramework;

namespace SimbaSafari
{
    /// <summary>
    /// A character of the map drawn from one frame sheet, mirrored when it faces left; a roar
    /// paralyses it for a moment.
    /// </summary>
    internal class Npc : DrawableGameComponent, IDrawable8D
    {
        public enum State { Left, Right }

        /// <summary>
        /// Milliseconds of paralysis left. It keeps falling below zero between roars, which simply
        /// reads as not paralysed.
        /// </summary>
        private double _paralisia;

        public Npc(Game game, Texture2D animRightTex, int xFrames, int yFrames, Player player) : base(game)
        {
            AnimRight = new AnimacaoFrames(game, animRightTex, xFrames, yFrames);
            Player = player;
            // Width and Height come from AnimRight, so it has to be built first, as the line above
            // does.
            Origin = new Vector2(Width / 2f, Height);
        }

        public AnimacaoFrames AnimRight { get; }
        public Player Player { get; }
        public bool CanBeEaten { get; set; }
        public State CurrentState { get; set; }
        public Vector2 Origin { get; set; }
        public int Width => AnimRight.Width;
        public int Height => AnimRight.Height;

        public Vector2 Position
        {
            get { return AnimRight.Position; }
            set { AnimRight.Position = value; }
        }

        /// <summary>True while a roar holds it: it neither moves nor shoots.</summary>
        public bool Paralisado => _paralisia > 0;

        public void Paralisar()
        {
            _paralisia = 2000;
        }

        public override void Initialize()
        {
            AnimRight.Initialize();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Counted down before the animation step, and the animation keeps playing while
            // paralysed.
            _paralisia -= gameTime.ElapsedGameTime.TotalMilliseconds;
            AnimRight.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            AnimRight.Effects = CurrentState == State.Left ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            AnimRight.Draw(gameTime);
        }
    }
}
