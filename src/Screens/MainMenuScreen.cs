/*
 * Builds the main menu and plays its intro. On first activation it loads the background, title,
 * splash logo, a mask image and four buttons, starts the looping theme, and queues all intro
 * animations in one Animator. The splash flag picks a long intro with the splash logo or a short
 * one without it. Animations and button clicks only advance from HandleInput, and Draw layers
 * background, title, buttons, mask and logo, fading most of them with the screen transition. Each
 * button pushes another screen on top of this one through the ScreenManager.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNA8DFramework;
using XNA8DFramework.Animations;
using XNA8DFramework.UI;

namespace SimbaSafari.Screens
{
    internal class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// Owns every intro animation; it is advanced in HandleInput, so the intro only moves while
        /// that method runs.
        /// </summary>
        private Animator _animator;
        private Texture2D _bgTex;
        private AnimatableTexture _bgTitle;
        private Button _btnNewGame;
        private Button _btnHelp;
        private Button _btnCreditos;
        /// <summary>
        /// Chooses between the long splash intro and the short one in AnimInicio.
        /// </summary>
        private readonly bool _showSplash;
        private Song _musicaDeFundo;
        private Button _btnCopyright;
        /// <summary>
        /// Bottom-aligned image that slides down off screen during the intro.
        /// </summary>
        private AnimatableTexture _sangueMascara;
        private AnimatableTexture _logo8DSplash;

        public MainMenuScreen(bool showSplash)
            : base("", false) //we define and draw the title in this screen
        {
            _showSplash = showSplash;

            TransitionOnTime = TimeSpan.FromMilliseconds(500);
            TransitionOffTime = TimeSpan.FromMilliseconds(500);

            // MediaPlayer is static, so looping stays on for every song played later, not only
            // this theme.
            MediaPlayer.IsRepeating = true;
        }

        public override void Activate(bool instancePreserved)
        {
            // Content and animations are built only for a new instance; a preserved instance keeps
            // its fields and its running intro.
            if (!instancePreserved)
            {
                _animator = new Animator(ScreenManager.Game); //contains all animation, so we don't update them manually
                _animator.Initialize();

                _musicaDeFundo = content.Load<Song>(@"Audio\SIMBA_MAINTHEME");
                MediaPlayer.Play(_musicaDeFundo); // tocando musica de fundo

                _bgTex = content.Load<Texture2D>(@"Textures\Menus\menus_bg");

                _bgTitle = new AnimatableTexture(ScreenManager.Game,
                                                 content.Load<Texture2D>(@"Textures\Menus\mainmenu_gamelogo_10x"));

                // Centres the title: with an 1280x720 viewport and a 400x200 texture it lands at
                // (440, 260).
                _bgTitle.Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - _bgTitle.Width,
                                                ScreenManager.GraphicsDevice.Viewport.Height - _bgTitle.Height)/2;
                _bgTitle.Initialize();

                _logo8DSplash = new AnimatableTexture(ScreenManager.Game,
                                                 content.Load<Texture2D>(@"Textures\Menus\logo_8d_intro_10x"));
                _logo8DSplash.Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - _logo8DSplash.Width,
                                                ScreenManager.GraphicsDevice.Viewport.Height - _logo8DSplash.Height) /
                                         2;
                _logo8DSplash.Initialize();

                _sangueMascara = new AnimatableTexture(ScreenManager.Game,
                                                       content.Load<Texture2D>(@"Textures\Menus\mascara_intro copia"));
                // Centred horizontally with its bottom edge on the bottom of the viewport, so the
                // slide in AnimInicio starts from there.
                _sangueMascara.Position = new Vector2((ScreenManager.GraphicsDevice.Viewport.Width - _sangueMascara.Width)
                                                      /2f,
                                                      ScreenManager.GraphicsDevice.Viewport.Height -
                                                      _sangueMascara.Height);
                _sangueMascara.Initialize();

                // The three main buttons share x = 1068 and sit 79 px apart vertically at y 60,
                // 139 and 218.
                _btnNewGame = new Button(ScreenManager.Game,
                                         content.Load<Texture2D>(@"Textures\Menus\mainmenu_game_btn_10x"),
                                         new Vector2(1068,
                                                     60));
                // Shifting left by the width makes 1068 the right edge, so buttons of different
                // widths line up on the right; a 300 px button starts at x 768.
                _btnNewGame.Position -= new Vector2(_btnNewGame.Width, 0);
                _btnNewGame.Click += btnNewGame_Click;

                _btnNewGame.Initialize();

                _btnHelp = new Button(ScreenManager.Game,
                                      content.Load<Texture2D>(@"Textures\Menus\mainmenu_help_btn_10x"),
                                      new Vector2(1068,
                                                  139));
                _btnHelp.Position -= new Vector2(_btnHelp.Width, 0);
                _btnHelp.Click += btnHelp_Click;
                _btnHelp.Initialize();

                _btnCreditos = new Button(ScreenManager.Game,
                                          content.Load<Texture2D>(@"Textures\Menus\mainmenu_credits_btn_10x"),
                                          new Vector2(1068,
                                                      218));
                _btnCreditos.Position -= new Vector2(_btnCreditos.Width, 0);
                _btnCreditos.Click += BtnCreditosClick;
                _btnCreditos.Initialize();

                // Unlike the three main buttons, this one keeps its given position as its left
                // edge and has no intro animation.
                _btnCopyright =
                    new Button(ScreenManager.Game, content.Load<Texture2D>(
                        @"Textures\Menus\mainmenu_copyright_txt_8d_logo"), new Vector2(826, 500));
                _btnCopyright.Click += _btnCopyright_Click;
                _btnCopyright.Initialize();

                // Must run after every position above is set, because the animations read those
                // positions as their resting points.
                AnimInicio();
            }
            base.Activate(instancePreserved);
        }

        /// <summary>
        /// Queues the intro. Both branches slide the mask down, fade in the title and ease in the
        /// three buttons from 1000 px to the right. They differ in the numbers passed, and only the
        /// splash branch animates the logo.
        /// </summary>
        private void AnimInicio()
        {
            if (_showSplash)
            {
                var anim =
                    new AlphaAnimation(_logo8DSplash, 0.0, 1.0, 400,
                                                         300);
                // The fade-out is created only when the fade-in ends, and the lambda reads the
                // logo's Alpha at that moment, so it starts from wherever the fade-in stopped.
                anim.EventoTerminouAnim +=
                    (sender, e) =>
                    _animator.AddAnimation(
                        new AlphaAnimation(_logo8DSplash,
                                           _logo8DSplash.Alpha, 0, 400,
                                           4000));
                _animator.AddAnimation(anim, true);
                // The target Y equals the viewport height, so the mask's top edge ends at the
                // bottom of the screen and the image is fully hidden.
                _animator.AddAnimation(new EaseVector2Animation(_sangueMascara, _sangueMascara.Position,
                                                                new Vector2(_sangueMascara.Position.X,
                                                                            ScreenManager.GraphicsDevice.Viewport.Height),
                                                                8000, 3), true);

                _animator.AddAnimation(
                    new AlphaAnimation(_bgTitle, 0.0, 1.0, 500,
                                       5800), true);
                // The last argument rises 6500, 7100, 7400 for New Game, Help and Credits, so they
                // arrive one after another. These values are well above the short branch's 1000,
                // 1600, 1900, which leaves room for the splash.
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnNewGame,
                                             _btnNewGame.Position + new Vector2(1000, 0),
                                             _btnNewGame.Position, 1000, 3,
                                             6500), true);
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnHelp, _btnHelp.Position + new Vector2(1000, 0),
                                             _btnHelp.Position, 1000, 3,
                                             7100), true);
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnCreditos, _btnCreditos.Position + new Vector2(1000, 0),
                                             _btnCreditos.Position, 1000, 3,
                                             7400), true);
            }
            else
            {
                // Hidden rather than left unanimated, because Draw still draws the logo every
                // frame.
                _logo8DSplash.Visible = false;

                // Same slide as the splash branch, but with 2500 in place of 8000.
                _animator.AddAnimation(new EaseVector2Animation(_sangueMascara, _sangueMascara.Position,
                                                                new Vector2(_sangueMascara.Position.X,
                                                                            ScreenManager.GraphicsDevice.Viewport.Height),
                                                                2500, 3), true);
                _animator.AddAnimation(
                    new AlphaAnimation(_bgTitle, 0.0, 1.0, 500,
                                       300), true);
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnNewGame,
                                             _btnNewGame.Position + new Vector2(1000, 0),
                                             _btnNewGame.Position, 1000, 3,
                                             1000), true);
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnHelp, _btnHelp.Position + new Vector2(1000, 0),
                                             _btnHelp.Position, 1000, 3,
                                             1600), true);
                _animator.AddAnimation(
                    new EaseVector2Animation(_btnCreditos, _btnCreditos.Position + new Vector2(1000, 0),
                                             _btnCreditos.Position, 1000, 3,
                                             1900), true);
            }
        }

        /// <summary>
        /// Each click handler pushes a new screen over this one instead of replacing it, so the
        /// menu remains underneath.
        /// </summary>
        private void _btnCopyright_Click(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new HistoryMenuScreen());
        }

        private void BtnCreditosClick(object sender, EventArgs e)
        {
            // The callback replays this menu's theme and is handed to the credits screen to
            // invoke.
            ScreenManager.AddScreen(new CreditsMenuScreen(() => MediaPlayer.Play(_musicaDeFundo)));
        }

        private void btnNewGame_Click(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new NarracaoMenuScreen());
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new HelpMenuScreen());
        }

        /// <summary>
        /// Updates run here so clicks and the intro are handled together. The animator goes first,
        /// so buttons are checked at this frame's animated positions.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputService input)
        {
            base.HandleInput(gameTime, input);
            _animator.Update(gameTime);
            _btnNewGame.Update(gameTime);
            _btnHelp.Update(gameTime);
            _btnCreditos.Update(gameTime);
            _btnCopyright.Update(gameTime);
        }

        // Draws the menu.
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // The background fades with the screen transition through its tint colour.
            Color cor = Color.White*TransitionAlpha;
            //animated background's intro
            spriteBatch.Draw(_bgTex, Vector2.Zero, cor);

            // The screen transition scales the intro fade only while drawing, so the fade keeps its
            // value.
            var tituloAlpha = _bgTitle.Alpha;
            _bgTitle.Alpha *= TransitionAlpha;
            _bgTitle.Draw(gameTime);
            _bgTitle.Alpha = tituloAlpha;

            // Buttons are animated only by position, so their Alpha can be overwritten with the
            // transition value each frame.
            _btnNewGame.Alpha = TransitionAlpha;
            _btnNewGame.Draw(gameTime);
            _btnHelp.Alpha = TransitionAlpha;
            _btnHelp.Draw(gameTime);
            _btnCreditos.Alpha = TransitionAlpha;
            _btnCreditos.Draw(gameTime);
            _btnCopyright.Alpha = TransitionAlpha;
            _btnCopyright.Draw(gameTime);

            // Drawn last so they cover the rest, and not scaled by TransitionAlpha, so they keep
            // their own animated alpha.
            _sangueMascara.Draw(gameTime);
            _logo8DSplash.Draw(gameTime);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
