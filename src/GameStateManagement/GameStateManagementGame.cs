/*
 * Creates the 1280x720 window with the mouse visible, puts the loaded SaveGame into the services,
 * and applies its mute setting to music. It then starts the screen manager on the main menu.
 * ShowMainMenu returns to the menu through a loading screen that first exits every other screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using SimbaSafari;
using SimbaSafari.Screens;
using XNA8DFramework;

namespace GameStateManagement
{
    /// <summary>
    /// The game: a 1280x720 window whose screen manager starts on the main menu with its intro.
    /// </summary>
    public class GameStateManagementGame : ScrollableGame
    {
        public GameStateManagementGame()
        {
            // The GraphicsDeviceManager registers itself in the game's services when constructed,
            // so the instance need not be kept; ScreenManager looks it up there.
            new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
            IsMouseVisible = true;
            Content.RootDirectory = "Content";
            var save = SaveGame.Load();
            Services.AddService(typeof(SaveGame), save);
            MediaPlayer.IsMuted = save.IsMuted;
            var screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new MainMenuScreen(true));
        }

        public static void ShowMainMenu(ScreenManager screenManager)
        {
            LoadingScreen.Load(screenManager, false, true, new MainMenuScreen(false));
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
