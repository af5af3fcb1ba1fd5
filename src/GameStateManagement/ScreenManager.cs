/*
 * Runs every screen as one drawable game component. Update reads input once, then walks a copy of
 * the screen list from the top. The first screen that is fading in or active gets HandleInput and
 * takes focus, and any such non-popup screen marks all screens below as covered. Draw goes bottom
 * up, so upper screens paint over lower ones. Screens added before LoadContent are activated
 * there, and later ones in AddScreen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// Holds the stack of screens: updates them top down, gives input to the topmost active one
    /// and draws those not hidden bottom up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        private readonly List<GameScreen> _screens = new List<GameScreen>();
        /// <summary>
        /// A working copy for one Update pass, so screens added or removed during the pass do not
        /// disturb the loop. RemoveScreen also drops a screen from here so it is not updated after
        /// removal.
        /// </summary>
        private readonly List<GameScreen> _screensToUpdate = new List<GameScreen>();
        private readonly InputService _input = new InputService();
        private Texture2D _blankTexture;
        /// <summary>
        /// Set at the end of LoadContent. Until then, SpriteBatch and Font do not exist, and
        /// Activate and Unload are held back.
        /// </summary>
        private bool _isInitialized;

        public SpriteBatch SpriteBatch { get; private set; }
        public SpriteFont Font { get; private set; }
        public GraphicsDeviceManager Graphics { get; }

        public ScreenManager(Game game) : base(game)
        {
            game.Services.AddService(typeof(InputService), _input);
            // Reads back the GraphicsDeviceManager registered in the game's services. The cast
            // gives null for any other IGraphicsDeviceService.
            Graphics = game.Services.GetService<IGraphicsDeviceService>() as GraphicsDeviceManager;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Game.Services.AddService(typeof(SpriteBatch), SpriteBatch);
            Font = Game.Content.Load<SpriteFont>(@"Fonts\menufont");
            _blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            // A single white pixel, which FadeBackBufferToBlack stretches over the viewport and
            // tints black.
            _blankTexture.SetData(new[] { Color.White });
            _isInitialized = true;
            foreach (var screen in _screens)
                screen.Activate(false);
        }

        public override void Update(GameTime gameTime)
        {
            _input.Update();
            _screensToUpdate.Clear();
            _screensToUpdate.AddRange(_screens);
            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;
            while (_screensToUpdate.Count > 0)
            {
                // Taking from the end handles the topmost screen first, because AddScreen appends.
                var screen = _screensToUpdate[_screensToUpdate.Count - 1];
                _screensToUpdate.RemoveAt(_screensToUpdate.Count - 1);
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                // Focus and covering are decided after the screen's own Update, from its new
                // state. A screen fading off or hidden takes neither.
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(gameTime, _input);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (var screen in _screens)
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;
            // Each screen gets its own ContentManager rooted at Content, so unloading one screen
            // leaves the other screens' assets loaded.
            screen.content = new ContentManager(Game.Services, "Content");
            if (_isInitialized)
                screen.Activate(false);
            _screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (_isInitialized)
                screen.Unload();
            _screens.Remove(screen);
            _screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            // Returns a copy, so callers such as LoadingScreen.Load can exit screens while
            // iterating over it.
            return _screens.ToArray();
        }

        // Darkens everything drawn so far; alpha 1 is fully black.
        public void FadeBackBufferToBlack(float alpha)
        {
            SpriteBatch.Begin();
            SpriteBatch.Draw(_blankTexture, GraphicsDevice.Viewport.Bounds, Color.Black * alpha);
            SpriteBatch.End();
        }
    }
}
