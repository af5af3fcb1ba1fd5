/*
 * Shows a story screen. It plays the cutscene track over a darkened background with the text
 * HISTORY and a skip button. Clicking the button, or letting 22 seconds of game time pass, hands
 * over to MainGameScreen through LoadingScreen.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNA8DFramework.UI;

namespace SimbaSafari.Screens
{
    internal class NarracaoMenuScreen : MenuScreen
    {
        private Song _musicaDeFundo;
        private Button _btnSkip;
        /// <summary>
        /// Game time accumulated in HandleInput; it drives the automatic skip.
        /// </summary>
        private TimeSpan _timer;

        public NarracaoMenuScreen()
            : base("", false) //we don't draw the title here, we just draw a black background
        {
            _timer = TimeSpan.Zero;
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // Replaces the menu theme. Looping stays on from MediaPlayer.IsRepeating being set
                // elsewhere.
                _musicaDeFundo = content.Load<Song>(@"Audio\LBF_cutscene");
                MediaPlayer.Play(_musicaDeFundo); // tocando musica de fundo

                _btnSkip = new Button(ScreenManager.Game,
                                      content.Load<Texture2D>(@"Textures\Menus\mainmenu_game_btn_10x"),
                                      new Vector2(700, 500));

                _btnSkip.Initialize();
                _btnSkip.Click += _btnSkip_Click;
            }
            base.Activate(instancePreserved);
        }

        private void _btnSkip_Click(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, true, new MainGameScreen());
        }


        public override void HandleInput(GameTime gameTime, InputService input)
        {
            // ElapsedGameTime is summed, so the limit counts game time, not wall-clock time.
            _timer += gameTime.ElapsedGameTime;
            // At 60 frames per second this is reached after 1320 frames; it then takes the same
            // path as a click on skip.
            if (_timer.TotalSeconds >= 22)
            {
                _btnSkip_Click(this, EventArgs.Empty);
            }


            _btnSkip.Update(gameTime);

            base.HandleInput(gameTime, input);
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the screens below to 80% at full transition, so the backdrop fades in with
            // the screen.
            ScreenManager.FadeBackBufferToBlack(0.8f*TransitionAlpha);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.DrawString(ScreenManager.Font, "HISTORY", new Vector2(200, 300), Color.White);
            _btnSkip.Draw(gameTime);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
