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
    class HistoryMenuScreen : MenuScreen
    {
        Texture2D _fundo;
        AnimatableTexture _bgTitle;
        AnimatableTexture _bgLogo;
        Button _btnCopyright;
        AnimatableString _text;

        public HistoryMenuScreen() : base("", true)
        {

        }

        public override void Activate(bool instancePreserved)
        {
            // Objects are created only on a fresh activation; a preserved instance reuses what it
            // already holds.
            if(!instancePreserved)
            {
                _fundo = content.Load<Texture2D>(@"Textures\Menus\menus_bg");

                _bgLogo = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\multiscreen_game_logo"));
                // Position is set after construction but before Initialize.
                _bgLogo.Position = new Vector2(42, 49);
                _bgLogo.Initialize();
                _bgTitle = new AnimatableTexture(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\history_cap_txt"));
                _bgTitle.Position = new Vector2(42, 190);
                _bgTitle.Initialize();

                backMenuEntry = new MenuImageEntry(content.Load<Texture2D>(@"Textures\Menus\multiscreen_return_btn"), new Vector2(50, 538));

                _btnCopyright = new Button(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Menus\mainmenu_copyright_txt_8d_logo"), new Vector2(826, 500));
                _btnCopyright.Initialize();

                // The body string is shown as given; MaxLineWidth 820 wraps it, and the width and
                // color are set before Initialize.
                _text = new AnimatableString(ScreenManager.Game, "enwjdowe owqn on nonwqodnwqudbb b  bbdklb q bqlk bdb ib bdlkdbqwlaj jbwqkl b  kjb wkljbdqdbawb klb  b lk bq wblqwkb blbb qlkdb nrilwqnqn  n iqwnwkjdnakljnqw nqo ioijwoiewqoinwkjn k n kjn qwkn kqnj  jbnqwkdjn kjn kjqn dkqwnj qwkdnjqw nq knjqwknwq n  n qwdn wqlkdn qwl jnqkl nq lknwqkl jkn k jn kqwjn kqwnj qkl nqwl jqwlj kl j kl kjbw lkbdqlk jbqkl jbkl jb",
                                                                  ScreenManager.Font);
                _text.MaxLineWidth = 820;
                _text.Color = Color.White;
                _text.Initialize();
                // Centring needs the measured Width and Height, so it follows Initialize; for
                // example, an 820×300 block on a 1280×720 viewport sits at (230, 210).
                _text.Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - _text.Width,
                                             ScreenManager.GraphicsDevice.Viewport.Height - _text.Height) / 2;
            }
        }

        protected override Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            // Hit testing uses the entry's own box, starting at its top-left Position.
            return new Rectangle((int)entry.Position.X, (int)entry.Position.Y,
                                 entry.GetWidth(this), entry.GetHeight(this));
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            var color = Color.White*TransitionAlpha;
            // The background centre is placed at half the preferred back-buffer size.
            Vector2 fViewport = new Vector2(ScreenManager.Graphics.PreferredBackBufferWidth, ScreenManager.Graphics.PreferredBackBufferHeight) / 2;
            //Fundo
            spriteBatch.Draw(_fundo, fViewport, null, color, 0.0f, new Vector2(_fundo.Width, _fundo.Height) / 2, 1, SpriteEffects.None, 0);
            
            // Each element takes TransitionAlpha, so the page fades in step with the screen.
            _bgLogo.Alpha = TransitionAlpha;
            _bgTitle.Alpha = TransitionAlpha;
            _btnCopyright.Alpha = TransitionAlpha;
            _text.Alpha = TransitionAlpha;

            _bgLogo.Draw(gameTime);
            _bgTitle.Draw(gameTime);
            _btnCopyright.Draw(gameTime);
            _text.Draw(gameTime);

            // The batch is ended before base.Draw runs.
            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
