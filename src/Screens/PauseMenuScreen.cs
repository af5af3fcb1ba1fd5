/*
 * Popup pause box drawn over the game. It dims the screens below by half and offers resume, main
 * menu and a mute toggle. The toggle is two buttons at one spot, and only the one matching the
 * saved mute state is visible and enabled. Each toggle writes MediaPlayer.IsMuted, updates the
 * SaveGame and saves it. Resume exits this screen, while main menu loads a MainMenuScreen without
 * the splash.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNA8DFramework.UI;

namespace SimbaSafari.Screens
{
    internal class PauseMenuScreen : MenuScreen
    {
        private XNA8DFramework.AnimatableTexture _fundo;
        private Button _btnPlay;
        private Button _btnMenu;
        private Button _btnMute;
        private Button _btnSound;
        /// <summary>
        /// Holds the mute setting; when taken from the game's services it is the same instance
        /// other code reaching that service sees.
        /// </summary>
        private SaveGame _saveGame;

        public PauseMenuScreen()
            : base("", false) //we draw by hand in this screen, there's no need of the title 
        {
            TransitionOnTime = TimeSpan.FromMilliseconds(500);
            TransitionOffTime = TimeSpan.FromMilliseconds(500);


            // As a popup the screens below stay visible, which the half-strength fade in Draw
            // relies on.
            IsPopup = true;
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // Read from the settings file when no SaveGame service is registered.
                _saveGame = ScreenManager.Game.Services.GetService(typeof (SaveGame)) as SaveGame ?? SaveGame.Load();
                _fundo = new XNA8DFramework.AnimatableTexture(ScreenManager.Game,
                                                              content.Load<Texture2D>(
                                                                  @"Textures\Pause\pause_menu_box"),
                                                              new Vector2(0, 160));
                _fundo.Initialize();
                _btnPlay = new Button(ScreenManager.Game, content.Load<Texture2D>(
                    @"Textures\Pause\pause_menu_resume_btn"), new Vector2(847, 320));
                _btnPlay.Click += _btnPlay_Click;
                _btnPlay.Initialize();
                _btnMenu =
                    new Button(ScreenManager.Game, content.Load<Texture2D>(
                        @"Textures\Pause\pause_menu_mainmenu_btn"),
                               new Vector2(762, 380));
                _btnMenu.Click += _btnMenu_Click;

                _btnMenu.Initialize();

                _btnMute = new Button(ScreenManager.Game, content.Load<Texture2D>(
                    @"Textures\Pause\btnMute"), new Vector2(950, 200));
                _btnMute.Click += _btnMute_Click;
                _btnMute.Initialize();

                // Placed on the mute button's position, so the two buttons overlap and act as one
                // toggle.
                _btnSound = new Button(ScreenManager.Game, content.Load<Texture2D>(
                    @"Textures\Pause\btnMute2"), _btnMute.Position);
                _btnSound.Click += _btnSound_Click;
                _btnSound.Initialize();

                // Chained assignment sets Visible and Enabled together. Muted shows only the sound
                // button and unmuted shows only the mute button, so exactly one is clickable.
                _btnSound.Visible = _btnSound.Enabled = _saveGame.IsMuted;
                _btnMute.Visible = _btnMute.Enabled = !_saveGame.IsMuted;
            }

            base.Activate(instancePreserved);
        }

        private void _btnSound_Click(object sender, EventArgs e)
        {
            // The assignment first sets MediaPlayer.IsMuted to false, then copies that value into
            // the setting.
            _saveGame.IsMuted = MediaPlayer.IsMuted = false;
            // Swaps which of the two overlapping buttons is shown, using the same rule as
            // Activate.
            _btnSound.Visible = _btnSound.Enabled = _saveGame.IsMuted;
            _btnMute.Visible = _btnMute.Enabled = !_saveGame.IsMuted;
            // Saved on every toggle so the choice persists.
            SaveGame.Save(_saveGame);
        }

        private void _btnMute_Click(object sender, EventArgs e)
        {
            _saveGame.IsMuted = MediaPlayer.IsMuted = true;
            _btnSound.Visible = _btnSound.Enabled = _saveGame.IsMuted;
            _btnMute.Visible = _btnMute.Enabled = !_saveGame.IsMuted;
            SaveGame.Save(_saveGame);
        }

        private void _btnPlay_Click(object sender, EventArgs e)
        {
            // Only this popup leaves, over its 500 ms transition, returning to the screen beneath.
            ExitScreen();
        }

        private void _btnMenu_Click(object sender, EventArgs e)
        {
            //agora eu saio daqui
            LoadingScreen.Load(ScreenManager, false, true, new MainMenuScreen(false));
        }

        /// <summary>
        /// Both toggle buttons are updated each frame; their Visible and Enabled flags decide which
        /// one responds.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputService input)
        {
            _btnMenu.Update(gameTime);
            _btnPlay.Update(gameTime);
            _btnMute.Update(gameTime);
            _btnSound.Update(gameTime);
            base.HandleInput(gameTime, input);
        }

        public override void Draw(GameTime gameTime)
        {
            // At full transition the screens below are darkened by half.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha*0.5f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            _fundo.Alpha = TransitionAlpha;
            _fundo.Draw(gameTime);

            _btnMenu.Alpha = TransitionAlpha;
            _btnMenu.Draw(gameTime);

            _btnPlay.Alpha = TransitionAlpha;
            _btnPlay.Draw(gameTime);

            _btnMute.Alpha = TransitionAlpha;
            _btnMute.Draw(gameTime);

            _btnSound.Alpha = TransitionAlpha;
            _btnSound.Draw(gameTime);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
