/*
 * Drives the game's screens with clicks, key presses and elapsed time to check where each menu
 * leads and which song plays. Other tests check that pause freezes the game screen's animations,
 * and that mute is written to the save file and read again at the next start. Most tests start
 * from the main menu after the intro. They use Only to wait out transitions and to assert that a
 * single screen is left.
 */
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SimbaSafari.Screens;
using XNA8DFramework.Animations;
using Xunit;

namespace SimbaSafari.Tests
{
    public class ScreenTests
    {
        // Points inside the screens' buttons.
        private static readonly Vector2 NewGame = new Vector2(1060, 70), Help = new Vector2(1060, 149),
            Credits = new Vector2(1060, 228), Copyright = new Vector2(836, 510), Back = new Vector2(60, 548),
            Skip = new Vector2(710, 510), Pause = new Vector2(1076, 580), Mute = new Vector2(960, 210),
            Resume = new Vector2(857, 330);

        // Runs the intro until the main menu's buttons are in place.
        private static MainMenuScreen Menu(Game game)
        {
            Harness.Advance(game, 9000);
            return Harness.Top<MainMenuScreen>(game);
        }

        private static void Press(Game game, GameScreen screen, Keys key)
        {
            // An empty last keyboard state makes the key read as newly pressed rather than held.
            Harness.Input(game).LastKeyboardState = new KeyboardState();
            Harness.Input(game).CurrentKeyboardState = new KeyboardState(key);
            Harness.Handle(game, screen, 16);
        }

        // Lets transitions and loading finish.
        private static GameScreen Only(Game game)
        {
            // Four 600 ms updates, 2400 ms in all, run before the count is checked; a screen still
            // exiting would make Single fail.
            for (int i = 0; i < 4; i++)
                Harness.Advance(game, 600);
            return Assert.Single(Harness.Manager(game).GetScreens());
        }

        private static GameScreen Over(Game game)
        {
            // Added straight onto the manager, with no game played to its end.
            var screen = new GameOverMenuScreen();
            Harness.Manager(game).AddScreen(screen);
            return screen;
        }

        private static MainGameScreen Play(Game game)
        {
            // New game opens the story screen, and its skip button then leads to the game screen.
            Harness.Click(game, Menu(game), NewGame);
            Harness.Click(game, Harness.Top<NarracaoMenuScreen>(game), Skip);
            return Assert.IsType<MainGameScreen>(Only(game));
        }

        // The main menu's button opens a T whose back button returns to that same menu.
        private static void OpensAndBackReturns<T>(Vector2 button) where T : GameScreen
        {
            using var game = Harness.Start();
            var menu = Menu(game);
            Harness.Click(game, menu, button);
            // A full frame, update and draw, goes by before the back button is clicked on the
            // screen that the click opened.
            game.RunOneFrame();
            Harness.Click(game, Harness.Top<T>(game), Back);
            // Same instance, so the menu was covered and uncovered rather than replaced.
            Assert.Same(menu, Only(game));
        }

        [Fact]
        public void HelpOpensAndItsBackButtonReturns()
        {
            OpensAndBackReturns<HelpMenuScreen>(Help);
        }

        [Fact]
        public void CreditsPlayTheirSongAndLeavingBringsTheThemeBack()
        {
            using var game = Harness.Start();
            Harness.Click(game, Menu(game), Credits);
            game.RunOneFrame();
            Assert.Equal("LBF_SoftKitty_Bonus", MediaPlayer.Queue.ActiveSong.Name);
            Harness.Click(game, Harness.Top<CreditsMenuScreen>(game), Back);
            Assert.IsType<MainMenuScreen>(Only(game));
            Assert.Equal("SIMBA_MAINTHEME", MediaPlayer.Queue.ActiveSong.Name);
        }

        [Fact]
        public void CopyrightOpensHistoryAndBackReturns()
        {
            OpensAndBackReturns<HistoryMenuScreen>(Copyright);
        }

        [Fact]
        public void TheStoryLoadsTheGameAfter22Seconds()
        {
            using var game = Harness.Start();
            Harness.Click(game, Menu(game), NewGame);
            var story = Harness.Top<NarracaoMenuScreen>(game);
            Assert.Equal("LBF_cutscene", MediaPlayer.Queue.ActiveSong.Name);
            // One input call with 22000 ms elapsed is enough for the story to move on by itself,
            // with no skip click.
            Harness.Handle(game, story, 22000);
            Assert.IsType<MainGameScreen>(Only(game));
        }

        [Fact]
        public void PauseFreezesResumesAndMuteLastsToNextStart()
        {
            // A fresh save file comes first, so the mute state checked below comes only from this
            // test's own writes.
            SaveGame.Save(new SaveGame());
            using (var game = Harness.Start())
            {
                var play = Play(game);
                Harness.Click(game, play, Pause);
                var pause = Harness.Top<PauseMenuScreen>(game);
                bool ran = false;
                // A 100 ms timer on the game screen's animator shows whether the game screen is
                // updated while paused.
                var timer = new VoidAnimation(100);
                timer.EventoTerminouAnim += (s, e) => ran = true;
                play.Animator.AddAnimation(timer);
                Harness.Advance(game, 600);
                // 600 ms passed with the pause screen on top and the timer did not end, yet the
                // game screen stays Active and is not covered.
                Assert.False(ran);
                Assert.Equal(ScreenState.Active, play.ScreenState);

                Harness.Click(game, pause, Mute);
                Assert.True(MediaPlayer.IsMuted && SaveGame.Load().IsMuted);
                Harness.Click(game, pause, Resume);
                // Resume removes the pause screen, and the updates in Only let the timer finish.
                Assert.Same(play, Only(game));
                Assert.True(ran);
            }
            // Unmutes by hand, so the assert below passes only if the new start reads the saved
            // mute state.
            MediaPlayer.IsMuted = false;
            using (var game = Harness.Start())
            {
                Assert.True(MediaPlayer.IsMuted);
                game.Services.RemoveService(typeof(SaveGame)); // the pause screen reads the file then
                Harness.Click(game, Play(game), Pause);
                Harness.Click(game, Harness.Top<PauseMenuScreen>(game), Mute);
                // A second Mute click turns it off in both places.
                Assert.False(MediaPlayer.IsMuted || SaveGame.Load().IsMuted);
            }
        }

        [Fact]
        public void GameOverPlaysAgainOrReturnsToTheMenu()
        {
            using var game = Harness.Start();
            var first = Play(game);
            var over = Over(game);
            // Down moves to the second entry, which plays again with a new game screen.
            Press(game, over, Keys.Down);
            Press(game, over, Keys.Enter);
            Assert.NotSame(first, Assert.IsType<MainGameScreen>(Only(game)));

            // Enter on a fresh game over screen picks the first entry, which goes back to the main
            // menu.
            Press(game, Over(game), Keys.Enter);
            Assert.IsType<MainMenuScreen>(Only(game));
        }

        [Fact]
        public void MenusGoBackOnlyWhenAllowedCoverAndTakeClicks()
        {
            using var game = Harness.Start();
            var menu = Menu(game);
            // The main menu stays open on Escape, while the help screen below closes on it.
            Press(game, menu, Keys.Escape);
            Assert.False(menu.IsExiting);

            Harness.Click(game, menu, Help);
            var help = Harness.Top<HelpMenuScreen>(game);
            Harness.Advance(game, 600);
            // Help covers the menu fully, so after 600 ms the menu under it is Hidden.
            Assert.Equal(ScreenState.Hidden, menu.ScreenState);
            Press(game, help, Keys.Escape);
            Assert.True(help.IsExiting);

            // A click on the second text entry, where the menu lays it out, selects it.
            var over = Over(game);
            Harness.Advance(game, 600);
            // The test takes 180 as the y of the first entry, so one font line spacing lower lands
            // on the second entry.
            Harness.Click(game, over, new Vector2(630, 180 + Harness.Manager(game).Font.LineSpacing));
            Assert.IsType<MainGameScreen>(Only(game));
        }
    }
}
