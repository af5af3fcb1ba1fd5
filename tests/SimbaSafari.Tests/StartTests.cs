/*
 * Checks that starting the game leaves the main menu as its only screen, with a back buffer 1280
 * pixels wide.
 */
using SimbaSafari.Screens;
using Xunit;

namespace SimbaSafari.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheMainMenuAlone()
        {
            using var game = Harness.Start();

            Assert.IsType<MainMenuScreen>(Assert.Single(Harness.Manager(game).GetScreens()));
            Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
        }
    }
}
