/*
 * Game-over menu with two text entries. One returns to the main menu; the other loads a new
 * MainGameScreen through the loading screen. It starts its own music and dims what lies beneath it
 * while shown.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace SimbaSafari.Screens
{
    class GameOverMenuScreen : MenuScreen
    {
        Song _musicaDeFundo;

        public GameOverMenuScreen() : base("GAME OVER", false)
        {
            TransitionOnTime = TimeSpan.FromMilliseconds(500);
            TransitionOffTime = TimeSpan.FromMilliseconds(500);
        }

        public override void Activate(bool instancePreserved)
        {
            // Entries are added only on a fresh activation, so a preserved instance gains no
            // duplicates; base.Activate runs in both cases.
            if(!instancePreserved)
            {
                _musicaDeFundo = content.Load<Song>(@"Audio\LBF_gameover");
                MediaPlayer.Play(_musicaDeFundo);

                var okButton = new MenuTextEntry("OK");
                okButton.Selected += OkMenuItemOnSelected;
                MenuEntries.Add(okButton);

                var playAgainButton = new MenuTextEntry("Jogar novamente");
                playAgainButton.Selected += PlayAgainMenuItemOnSelected;
                MenuEntries.Add(playAgainButton);
            }
            base.Activate(instancePreserved);
        }

        void PlayAgainMenuItemOnSelected(object sender, EventArgs eventArgs)
        {
            LoadingScreen.Load(ScreenManager, true, true, new MainGameScreen());
        }

        void OkMenuItemOnSelected(object sender, EventArgs eventArgs)
        {
            GameStateManagementGame.ShowMainMenu(ScreenManager);
        }

        public override void Draw(GameTime gameTime)
        {
            // When fully shown (alpha 1) this darkens the back buffer by half; during transitions
            // the dimming scales down with alpha.
            ScreenManager.FadeBackBufferToBlack(0.5f*TransitionAlpha);

            base.Draw(gameTime);
        }
    }
}
