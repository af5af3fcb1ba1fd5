/*
 * Switches from one group of screens to another in two steps. Load can tell every current screen
 * to exit, then pushes a loading screen. That screen's Update waits until it has faded in and,
 * when others were told to exit, until it is the only screen left. It then removes itself and adds
 * the new screens. Draw shows a centred, fading "Loading..." only when the load was marked slow.
 */
using System;
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// Tells the other screens to exit and, once they are gone, replaces itself with the screens
    /// to load, showing "Loading..." meanwhile when the load is slow.
    /// </summary>
    public class LoadingScreen : GameScreen
    {
        private readonly bool _loadingIsSlow;
        private readonly bool _exitOtherScreens;
        private readonly GameScreen[] _screensToLoad;

        private LoadingScreen(bool loadingIsSlow, bool exitOtherScreens, GameScreen[] screensToLoad)
        {
            _loadingIsSlow = loadingIsSlow;
            _exitOtherScreens = exitOtherScreens;
            _screensToLoad = screensToLoad;
            // The half-second fade in gives exiting screens time to run their own 500 ms fade
            // before the swap is checked.
            TransitionOnTime = TimeSpan.FromMilliseconds(500);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, bool exitOtherScreens,
                                params GameScreen[] screensToLoad)
        {
            // Screens are told to exit before the loading screen is added, so the loading screen
            // is not among them.
            if (exitOtherScreens)
                foreach (var screen in screenManager.GetScreens())
                    screen.ExitScreen();
            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, exitOtherScreens, screensToLoad));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // A length of 1 means only this screen remains, so every exiting screen has finished
            // its slide and removed itself. Without exiting others, the swap happens as soon as
            // the fade in ends.
            if (ScreenState == ScreenState.Active && (!_exitOtherScreens || ScreenManager.GetScreens().Length == 1))
            {
                ScreenManager.RemoveScreen(this);
                foreach (var screen in _screensToLoad)
                    ScreenManager.AddScreen(screen);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (!_loadingIsSlow)
                return;
            const string message = "Loading...";
            var viewport = ScreenManager.GraphicsDevice.Viewport;
            var size = ScreenManager.Font.MeasureString(message);
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message,
                                                 (new Vector2(viewport.Width, viewport.Height) - size) / 2,
                                                 Color.White * TransitionAlpha);
            ScreenManager.SpriteBatch.End();
        }
    }
}
