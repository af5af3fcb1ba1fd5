/*
 * Implements the player character as a small state machine over six animation sheets. Jump, Roar,
 * AnimLambida and the damage calls each set a timed State. Update counts the timer down and, once
 * it runs out, falls back to Stop or Running from Velocity, then moves, clamps to the map, sets
 * the facing and drains energy. Eating adds combo-weighted points and energy, and at ten eaten
 * flags the level as passed on MainGameScreen. Energy reaching zero pushes a game over screen
 * once.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SimbaSafari.Screens;
using XNA8DFramework;

namespace SimbaSafari
{
    /// <summary>
    /// The cat: moves by Velocity, jumps, roars, eats, gets hurt, and keeps the energy, points,
    /// combos and the level's count of people eaten.
    /// </summary>
    internal class Player : DrawableGameComponent, IDrawable8D
    {
        /// <summary>
        /// The number of people to eat before PassouNivel is raised for the level.
        /// </summary>
        private const int Quota = 10;
        private const double RoarMs = 800;
        private readonly MainGameScreen _screen;
        private readonly SpriteBatch _spriteBatch;
        // One 4x4 sheet per State, in State's order; the row drawn is the Direction.
        private readonly AnimacaoFrames[] _anims;
        private readonly Texture2D _fogo;
        private readonly Texture2D _energyBar;
        private readonly SpriteFont _font;
        private Direction _direction = Direction.Down;
        // Time left of a timed state (Jumping, Roar, Hugging, Hit); at zero it follows Velocity.
        private double _timer;
        private int _pontos;
        private int _comidos;
        /// <summary>
        /// Ensures the game over screen is pushed only once, even though energy keeps draining at
        /// zero.
        /// </summary>
        private bool _gameOver;

        public Player(MainGameScreen screen, ContentManager content) : base(screen.ScreenManager.Game)
        {
            _screen = screen;
            _spriteBatch = screen.ScreenManager.SpriteBatch;
            // Loaded through the screen's ContentManager, so these textures are freed when that
            // screen unloads.
            _anims = new[] { "stop", "roar", "jumping", "running", "hugging", "hit" }
                .Select(n => new AnimacaoFrames(Game, content.Load<Texture2D>(@"Textures\Player\" + n), 4, 4)).ToArray();
            _fogo = content.Load<Texture2D>(@"Textures\Player\fogo");
            _energyBar = content.Load<Texture2D>(@"Textures\Hud\energy_bar");
            _font = content.Load<SpriteFont>(@"Fonts\MyriadBold48");
            // Width and Height read the stop sheet, and this Origin is the bottom centre of its
            // frame, the feet point.
            Origin = new Vector2(Width / 2f, Height);
            Energia = 100;
        }

        public Vector2 Position { get; set; }
        public Vector2 Origin { get; set; }
        public Vector2 Velocity { get; set; }
        public State State { get; private set; }
        public int Combos { get; private set; }
        public float Energia { get; private set; }
        public int Width => _anims[0].Width;
        public int Height => _anims[0].Height;

        public override void Initialize()
        {
            foreach (var anim in _anims)
                anim.Initialize();
            base.Initialize();
        }

        private void Timed(State state, double ms)
        {
            State = state;
            _timer = ms;
        }

        public void Jump()
        {
            // A timed state in progress blocks the jump, so a jump cannot cut short a roar, lick
            // or hit.
            if (_timer <= 0)
                Timed(State.Jumping, 400);
        }

        public void Roar()
        {
            // The roar button still takes clicks under the NEXT LEVEL panel.
            if (_timer > 0 || !MainGameScreen.ComecouJogo)
                return;
            Timed(State.Roar, RoarMs);
            // Paralyses whatever GetNpcOnRadius returns for a 300 px radius around the player's
            // feet point.
            foreach (var npc in _screen.GetNpcOnRadius(Position + Origin, 300))
                npc.Paralisar();
        }

        public void AnimLambida()
        {
            // Unlike Jump and Roar, this can interrupt any timed state except Hit, so a lick can
            // cut a jump or a roar short.
            if (State != State.Hit)
                Timed(State.Hugging, 300);
        }

        public void ComerPessoa(int n)
        {
            // A call with zero eaten breaks the combo chain.
            if (n == 0)
            {
                Combos = 0;
                return;
            }
            Combos += n;
            // Points grow with the running combo. For example, eating 2 with a combo of 3 gives
            // Combos 5 and 100*2*5 = 1000 points.
            _pontos += 100 * n * Combos;
            GanharEnergia(10 * n);
            _comidos += n;
            // Any excess over the quota is lost because the count resets to zero. For example, 9
            // eaten plus 3 starts the next level at 0.
            if (_comidos >= Quota)
            {
                _comidos = 0;
                MainGameScreen.PassouNivel = true;
                MainGameScreen.ComecouJogo = false;
            }
        }

        public void TomarTiro()
        {
            Dano(15);
        }

        public void TomarDanoTouch()
        {
            Dano(10);
        }

        private void Dano(float n)
        {
            // While in Hit the player takes no damage, so damage lands at most once per 600 ms.
            if (State == State.Hit)
                return;
            GanharEnergia(-n);
            Combos = 0;
            Timed(State.Hit, 600);
        }

        public void GanharEnergia(float n)
        {
            // Energy stays within 0..100. For example, eating at 95 with a gain of 10 gives 100.
            Energia = MathHelper.Clamp(Energia + n, 0, 100);
            if (Energia <= 0 && !_gameOver)
            {
                _gameOver = true;
                // The game over screen is added on top of the current screens.
                _screen.ScreenManager.AddScreen(new GameOverMenuScreen());
            }
        }

        public override void Update(GameTime gameTime)
        {
            double ms = gameTime.ElapsedGameTime.TotalMilliseconds;
            // When idle the timer keeps falling below zero, which only means no timed state is
            // running.
            _timer -= ms;
            if (_timer <= 0)
                State = Velocity == Vector2.Zero ? State.Stop : State.Running;
            // Jumping doubles the step. Velocity is applied once per update and is not scaled by
            // elapsed time.
            Position += Velocity * (State == State.Jumping ? 2 : 1);
            // On the map, feet at Y 300 or below.
            Position = Vector2.Clamp(Position, new Vector2(0, 300 - Origin.Y),
                new Vector2(MainGameScreen.GameWidth - Width, MainGameScreen.GameHeight - Height));
            // Horizontal movement wins ties, so a velocity of (2, -2) faces Right. A zero velocity
            // keeps the last facing.
            if (Velocity != Vector2.Zero)
                _direction = Math.Abs(Velocity.X) >= Math.Abs(Velocity.Y)
                    ? (Velocity.X > 0 ? Direction.Right : Direction.Left)
                    : (Velocity.Y > 0 ? Direction.Down : Direction.Up);
            var anim = _anims[(int)State];
            anim.Row = (int)_direction;
            anim.Update(gameTime);
            // Energy drains at 2 per second at all times. For example, a 16 ms frame costs 0.032.
            GanharEnergia(-2 * (float)ms / 1000);
        }

        public override void Draw(GameTime gameTime)
        {
            var anim = _anims[(int)State];
            anim.Position = Position;
            anim.Draw(gameTime);
        }

        public void DrawFire(Matrix view)
        {
            if (State != State.Roar)
                return;
            // The flame grows to the roar's radius (300 px) and fades, turning around the player.
            float t = 1 - (float)(_timer / RoarMs);
            // Opens its own batch with additive blending and the given view matrix, so it has to
            // be called while no other batch is open.
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, null, null, null, view);
            // t runs from 0 to 1 over the roar, giving alpha 1-t, rotation of one full turn and
            // scale 2t. Halfway through, the flame is half transparent, half a turn round and at
            // normal size.
            _spriteBatch.Draw(_fogo, Position + Origin / 2, null, Color.White * (1 - t), t * MathHelper.TwoPi,
                new Vector2(_fogo.Width, _fogo.Height) / 2, 2 * t, SpriteEffects.None, 0);
            _spriteBatch.End();
        }

        /// <summary>
        /// Draws into a batch the caller has already begun. The energy bar is cropped to Energia
        /// percent of its width, so 50 energy on a 200 px bar shows 100 px.
        /// </summary>
        public void DrawHud(GameTime gameTime)
        {
            _spriteBatch.Draw(_energyBar, new Vector2(20, 20), new Rectangle(0, 0, (int)(_energyBar.Width * Energia / 100), _energyBar.Height), Color.White);
            _spriteBatch.DrawString(_font, "Points " + _pontos, new Vector2(20, 60), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            _spriteBatch.DrawString(_font, "Combo x" + Combos, new Vector2(20, 100), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
        }
    }
}
