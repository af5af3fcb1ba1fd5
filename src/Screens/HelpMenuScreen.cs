using System;
using System.Linq;
using Windows.Storage;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using XNA8DFramework;
using XNA8DFramework.UI;

namespace SimbaSafari.Screens
{
    class HelpMenuScreen : MenuScreen
    {
        Texture2D _fundo;
        AnimatableTexture _bgTitle;
        AnimatableTexture _bgLogo;
        Button _btnCopyright;
        AnimatableString _text;

        public HelpMenuScreen()
            : base("", true)
        {
        }

        public override void Activate(bool instancePreserved)
        {
            // Nothing is rebuilt for a preserved instance, which keeps its loaded objects.
            if (!instancePreserved)
            {
                _fundo = content.Load<Texture2D>(@"Textures\Menus\menus_bg");

                // The logo and title share x = 42, with the title 141 pixels below the logo.
                _bgLogo = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\multiscreen_game_logo"))
                {
                    Position = new Vector2(42, 49),
                };
                _bgLogo.Initialize();
                _bgTitle = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\help_cap_txt"))
                {
                    Position = new Vector2(42, 190),
                };
                _bgTitle.Initialize();

                backMenuEntry = new MenuImageEntry(content.Load<Texture2D>(@"Textures\Menus\multiscreen_return_btn"), new Vector2(50, 538));

                _btnCopyright = new Button(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\mainmenu_copyright_txt_8d_logo"), new Vector2(826, 500));
                _btnCopyright.Initialize();

                // Blank lines between paragraphs are lines holding a single space; MaxLineWidth
                // 820 makes the text wrap, and no Scale is set here.
                _text =
                    new AnimatableString(ScreenManager.Game,
                                         "Nara is a kitty that escaped his home just because he wanted to play. You will use the mouse (or controller) to make Nara chase down and play with the humans spread on the scenery. This is the only way to keep you energy bar full." + Environment.NewLine + " " + Environment.NewLine +
                                         "Nara is a very agile cat and so he is able to jump down and tackle his playmates. Due to his \"savage\" nature, he can also use a poweful roar that will momentatlly paralyze all the ones nearby. There are some Power Ups spread out that will help you keep on playing more." + Environment.NewLine + " " + Environment.NewLine +
                                         "And beware of the evil hunter that appears from time to time to try and stop Nara to keep having fun!",
                                         ScreenManager.Font) { MaxLineWidth = 820, Color = Color.White };
                _text.Initialize();
                // Position is computed after Initialize from the text's Width and Height, centring
                // it as (viewport - size) / 2 on each axis.
                _text.Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - _text.Width,
                ScreenManager.GraphicsDevice.Viewport.Height - _text.Height) / 2;

            }
        }

        protected override Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            // The hit box starts at the entry's Position and spans the entry's own width and
            // height.
            return new Rectangle((int)entry.Position.X, (int)entry.Position.Y,
                                 entry.GetWidth(this), entry.GetHeight(this));


        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            var color = Color.White*TransitionAlpha;
            // Half the preferred back-buffer size is the screen centre; with half the texture size
            // as its origin, the background is centred there.
            Vector2 fViewport = new Vector2(ScreenManager.Graphics.PreferredBackBufferWidth, ScreenManager.Graphics.PreferredBackBufferHeight) / 2;
            //Fundo
            spriteBatch.Draw(_fundo, fViewport, null, color, 0.0f, new Vector2(_fundo.Width, _fundo.Height) / 2, 1, SpriteEffects.None, 0);

            // Every element is drawn with TransitionAlpha, so the page fades with the screen
            // transition.
            _bgLogo.Alpha = TransitionAlpha;
            _bgTitle.Alpha = TransitionAlpha;
            _btnCopyright.Alpha = TransitionAlpha;
            _text.Alpha = TransitionAlpha;

            _bgLogo.Draw(gameTime);
            _bgTitle.Draw(gameTime);
            _btnCopyright.Draw(gameTime);
            _text.Draw(gameTime);

            // End closes this batch before base.Draw runs.
            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
