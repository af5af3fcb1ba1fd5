/*
 * Shows the credits screen. On first activation it starts background music and loads the menu art,
 * an image back button and a centred multi-line credits text. Each frame it draws them faded by
 * the screen's transition alpha. The callback passed to the constructor runs when the screen
 * unloads, after the base cleanup.
 */
using System;
using Windows.Storage;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using XNA8DFramework;
using XNA8DFramework.UI;
using Microsoft.Xna.Framework.Media;

namespace SimbaSafari.Screens
{
    class CreditsMenuScreen : MenuScreen
    {
        Texture2D _fundo;
        AnimatableTexture _bgTitle;
        AnimatableTexture _bgLogo;
        Button _btnCopyright;
        AnimatableString _text;

        /// <summary>
        /// Optional callback; when it is null, Unload skips it.
        /// </summary>
        readonly Action _action;

        Song _musicaDeFundo;

        public CreditsMenuScreen(Action action)
            : base("", true)
        {
            _action = action;
        }

        public override void Activate(bool instancePreserved)
        {
            // Content is built only on a fresh activation; a preserved instance keeps the objects
            // it already holds.
            if (!instancePreserved)
            {
                _musicaDeFundo = content.Load<Song>(@"Audio\LBF_SoftKitty_Bonus");
                MediaPlayer.Play(_musicaDeFundo);

                _fundo = content.Load<Texture2D>(@"Textures\Menus\menus_bg");

                _bgLogo = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\multiscreen_game_logo"))
                {
                    Position = new Vector2(42, 49),
                };
                _bgLogo.Initialize();

                _bgTitle = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\credits_cap_txt"))
                {
                    Position = new Vector2(42, 190),
                };
                _bgTitle.Initialize();

                // backMenuEntry is the base menu's back entry; here it is an image placed at (50,
                // 538).
                backMenuEntry = new MenuImageEntry(content.Load<Texture2D>(@"Textures\Menus\multiscreen_return_btn"), new Vector2(50, 538));

                _btnCopyright = new Button(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\mainmenu_copyright_txt_8d_logo"), new Vector2(826, 500));
                _btnCopyright.Initialize();

                // Section headings start at the line start and most names are indented by four
                // spaces; MaxLineWidth 820 and Scale 0.9 are set before Initialize.
                _text =
                    new AnimatableString(ScreenManager.Game,
                        "Programmers" + Environment.NewLine +
                        "Marcos Oliveira" + Environment.NewLine +
                        "    Pedro Henrique Lima" + Environment.NewLine +
                        "Art and Animation" + Environment.NewLine +
                        "    Rafael Souza" + Environment.NewLine +
                        "Game Design" + Environment.NewLine +
                        "Bruno Carvalho" + Environment.NewLine +
                        "Felipe Andrade" + Environment.NewLine +
                        "Writer" + Environment.NewLine +
                        "    Felipe Andrade" + Environment.NewLine +
                        "Music & Sound Effects" + Environment.NewLine +
                        "Daniel Ribeiro" + Environment.NewLine +
                        "Project Management" + Environment.NewLine +
                        "    Bruno Carvalho" + Environment.NewLine +
                        "    Felipe Andrade" + Environment.NewLine +
                        "Production" + Environment.NewLine +
                        "    Bruno Carvalho", 
                        ScreenManager.Font) {MaxLineWidth = 820, Color = Color.White, Scale = 0.9f};
                _text.Initialize();
                // Centring uses the measured size after Initialize; for example, an 820×400 block
                // on a 1280×720 viewport lands at (230, 160).
                _text.Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - _text.Width,
                ScreenManager.GraphicsDevice.Viewport.Height - _text.Height) / 2;
            }
        }

        public override void Unload()
        {
            base.Unload();
            // The callback runs after base.Unload, once for each Unload call.
            if (_action != null) _action();
        }

        protected override Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            // A hit must fall inside the box that starts at the entry's Position and spans its own
            // width and height.
            return new Rectangle((int)entry.Position.X, (int)entry.Position.Y,
                                 entry.GetWidth(this), entry.GetHeight(this));
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            var color = Color.White * TransitionAlpha;
            // Half the preferred back-buffer size is the screen centre; with half the texture size
            // as its origin, the background is centred there.
            Vector2 fViewport = new Vector2(ScreenManager.Graphics.PreferredBackBufferWidth, ScreenManager.Graphics.PreferredBackBufferHeight) / 2;
            //Fundo
            spriteBatch.Draw(_fundo, fViewport, null, color, 0.0f, new Vector2(_fundo.Width, _fundo.Height) / 2, 1, SpriteEffects.None, 0);

            // Every element takes TransitionAlpha, so the whole page fades in and out with the
            // screen.
            _bgLogo.Alpha = TransitionAlpha;
            _bgTitle.Alpha = TransitionAlpha;
            _btnCopyright.Alpha = TransitionAlpha;
            _text.Alpha = TransitionAlpha;

            _bgLogo.Draw(gameTime);
            _bgTitle.Draw(gameTime);
            _btnCopyright.Draw(gameTime);
            _text.Draw(gameTime);

            // The batch is ended before base.Draw, so base drawing runs outside it.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
