/*
 * Runs the main play screen of a scrolling world 2272 by 1920 pixels. On first activation it loads
 * music, HUD buttons, a next-level panel, two particle managers, the player, an NPC manager, one
 * randomly placed hunter and three background maps. HandleInput does all per-frame work: it reads
 * input, moves the player, centres and clamps the camera, and updates NPCs, shots and power-ups.
 * It then resolves bites on nearby NPCs and spawns blood particles. Draw renders the world through
 * the camera matrix, sorted by depth, and then the HUD in screen space. The static flags
 * ComecouJogo and PassouNivel switch between normal play and the next-level panel.
 */
using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SimbaSafari;
using XNA8DFramework;
using XNA8DFramework.Animations;
using XNA8DFramework.Particles;
using XNA8DFramework.UI;

using System.Collections.Generic;
using System.Linq;


namespace SimbaSafari.Screens {
    internal class MainGameScreen : GameScreen {
        //constantes do game
        public const int GameWidth = 2272;
        /// <summary>
        /// World size in pixels; it bounds the hunter's random spawn point and the camera clamp.
        /// </summary>
        public const int GameHeight = 1920;
        public Animator Animator;
        private Button _btnPause;
        private Button _btnRoar;
        private ParticlesManager _particlesManagerG;
        public ParticlesManager ParticlesManagerBlood;
        /// <summary>
        /// Six blood splash textures, chosen by index when a bite spawns particles.
        /// </summary>
        private Texture2D[] _bloodTexts;
        private AnimatableTexture _nextLevelPanel;
        private AnimatableString _nextLevelText;
        private Texture2D[] _fundos;

        /// <summary>
        /// Index into _fundos of the background being drawn.
        /// </summary>
        private int _mapaAtual;
        private int MapaAtual {
            get { return _mapaAtual; }
            set {
                // Wraps past the last background back to the first; with three maps, setting 3
                // stores 0. _fundos must be assigned before the first set.
                _mapaAtual = (value < _fundos.Length) ? value : 0;
            }
        }
        //static vars
        public static bool ComecouJogo { get; set; }
        /// <summary>
        /// While true, Draw shows the next-level panel instead of the pause and roar buttons.
        /// </summary>
        public static bool PassouNivel { get; set; }
        #region Declaration
        /// <summary>
        /// _npcs, _tiros and _powerUps are also handed to NpcManager and Cacador, which add to
        /// them. This screen updates, removes and draws their entries.
        /// </summary>
        private List<Npc> _npcs;
        private List<Tiro> _tiros;
        private List<PowerUp> _powerUps;
        private Player _player;
        /// <summary>
        /// Top-left corner of the view in world pixels, recomputed by UpdateCamera every frame.
        /// </summary>
        private Vector3 _camPos;
        private Matrix _viewMatrix;
        private NpcManager _npcManager;
        /// <summary>
        /// Keyboard state from the previous frame, used so Space and Z act once per press. Seeding
        /// it here keeps a key already held at start from counting as a new press.
        /// </summary>
        private KeyboardState _oldKbs;
        private Song _musicaDeFundo;
        #endregion

        //construtor
        public MainGameScreen() {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromMilliseconds(500);
            TransitionOffTime = TimeSpan.FromMilliseconds(500);
            _oldKbs = Keyboard.GetState();
        }

        /// <summary>
        /// All loading runs only when no preserved instance exists; a preserved activation only
        /// calls the base method.
        /// </summary>
        public override void Activate(bool instancePreserved) {
            if (!instancePreserved) {
                // Resetting the static flags starts a new game in play mode with the panel hidden.
                MainGameScreen.ComecouJogo = true;
                MainGameScreen.PassouNivel = false;
                _musicaDeFundo = content.Load<Song>(@"Audio\LBF_gameplay");
                MediaPlayer.Play(_musicaDeFundo);
                #region UI e Texturas
                _btnPause = new Button(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Pause\pause_btn"), new Vector2(1066, 570));
                _btnPause.Initialize();
                _btnPause.Click += BtnPauseOnClick;
                _nextLevelPanel = new AnimatableTexture(ScreenManager.Game,
                    content.Load<Texture2D>(@"Textures\bloco vermelho")) {
                        Position = new Vector2(0, 160)
                    };
                _nextLevelPanel.Initialize();
                _nextLevelText = new AnimatableString(ScreenManager.Game, "   NEXT LEVEL! \n Jump to continue!", content.Load<SpriteFont>(@"Fonts\MyriadBold48"));
                // Vector2(100) sets both components, so the text sits 100 pixels right of and
                // below the panel's corner.
                _nextLevelText.Position = _nextLevelPanel.Position + new Vector2(100);
                _nextLevelText.Color = Color.White;
                _nextLevelText.Initialize();

                _btnRoar = new Button(ScreenManager.Game, content.Load<Texture2D>(@"Textures\Hud\roar_btn"), new Vector2(10, 541));
                _btnRoar.Initialize();
                _btnRoar.Click += BtnRoarOnClick;

                Animator = new Animator(ScreenManager.Game);
                Animator.Initialize();
                _particlesManagerG = new ParticlesManager(ScreenManager.Game);
                _particlesManagerG.Initialize();

                ParticlesManagerBlood = new ParticlesManager(ScreenManager.Game);
                ParticlesManagerBlood.Initialize();
                _bloodTexts = new Texture2D[6];
                for (int i = 0; i < _bloodTexts.Count(); i++) {
                    // ToString("00") pads the number, so i = 0 loads sangue_01 and i = 5 loads
                    // sangue_06.
                    _bloodTexts[i] = content.Load<Texture2D>(@"Textures\sangue_" + (i + 1).ToString("00"));
                }
                #endregion
                #region Pessoas e Player
                // Starts at the viewport centre in world coordinates, not at the world centre.
                _player = new Player(this, content) {
                    Position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height) / 2
                };
                _player.Initialize();

                _tiros = new List<Tiro>();
                _npcs = new List<Npc>();
                _powerUps = new List<PowerUp>();

                Texture2D[] plantasTex = {content.Load<Texture2D>(@"Textures\mapa_planta_02_1x"), content.Load<Texture2D>("Textures\\mapa_planta_03_1x") };
                Texture2D[] moitasPersonTex = { content.Load<Texture2D>(@"Textures\Enemies\vitima_01_fuga"), content.Load<Texture2D>(@"Textures\Enemies\vitima_02_fuga") };
                Texture2D bodyHunterTex = content.Load<Texture2D>(@"Textures\test_hunt_01");
                Texture2D headHunterTex = content.Load<Texture2D>(@"Textures\test_hunt_03");
                Texture2D balaTex = content.Load<Texture2D>(@"Textures\bala");
                Texture2D[] mortosTex = { content.Load<Texture2D>(@"Textures\Enemies\vitima_01_morte"), content.Load<Texture2D>(@"Textures\Enemies\vitima_02_morte") };
                Texture2D[] powerUpTex = { content.Load<Texture2D>(@"Textures\powerup1"), content.Load<Texture2D>(@"Textures\powerup2"), content.Load<Texture2D>(@"Textures\powerup3") };
                // Receives the same list objects, so NPCs and power-ups it creates are updated and
                // drawn by this screen.
                _npcManager = new NpcManager(this, _npcs, _powerUps, plantasTex, moitasPersonTex, mortosTex, powerUpTex, _player);
                _npcManager.Initialize();

                // The hunter gets _tiros and the player, so the shots it fires land in the list
                // HandleInput checks against the player.
                Cacador cacador = new Cacador(ScreenManager.Game, bodyHunterTex, bodyHunterTex, headHunterTex, _player, _tiros, balaTex);
                cacador.Initialize();
                // Origin is set after Initialize, presumably because Width and Height are only
                // known then.
                cacador.Origin = new Vector2(cacador.Width * 0.66f, cacador.Height * 0.73f); 
                
                #endregion
                cacador.Position = new Vector2(ScrollableGame.Rnd.Next(GameWidth), ScrollableGame.Rnd.Next(GameHeight));
                _npcs.Add(cacador);
                #region Mapa e Câmera
                _camPos = Vector3.Zero;
                _viewMatrix = Matrix.Identity;
                _fundos = new Texture2D[] {
                    content.Load<Texture2D>(@"Textures\mapa_fundo1"),
                    content.Load<Texture2D>(@"Textures\mapa_fundo2"),
                    content.Load<Texture2D>(@"Textures\mapa_fundo3")
                };
                MapaAtual = 0;
                #endregion

                // Needs _player, so it runs after the player is created.
                UpdateCamera();
            }
            base.Activate(instancePreserved);
        }

        private void BtnRoarOnClick(object sender, EventArgs eventArgs) {
            _player.Roar();
        }
        private void BtnPauseOnClick(object sender, EventArgs eventArgs) {
            ScreenManager.AddScreen(new PauseMenuScreen());
        }
        #region Métodos

        /// <summary>
        /// Compares squared lengths to avoid a square root, measuring from each NPC's Position plus
        /// Origin. The query is lazy, so callers that remove NPCs copy it with ToList first.
        /// </summary>
        public IEnumerable<Npc> GetNpcOnRadius(Vector2 position, float radius) {
            return _npcs.Where(i => (i.Position + i.Origin - position).LengthSquared() < radius * radius);
        }
        private void UpdateCamera()
        {
            // Half the viewport size, used to centre the camera on the player and to size the
            // clamp range.
            var offset = new Vector3(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height, 0) / 2;
            _camPos = new Vector3(_player.Position.X, _player.Position.Y, 0) - offset;
            if (_player.State == State.Roar) {
                var randVector = Vector3.Zero;
                // NextDouble is in [0, 1), so each shake component is in (-10, 10]; 0.25 gives 10
                // - 5 = 5.
                randVector.X = 10 - (float)ScrollableGame.Rnd.NextDouble() * 10 * 2;
                randVector.Y = 10 - (float)ScrollableGame.Rnd.NextDouble() * 10 * 2;
                _camPos += randVector;
            }

            // Keeps the view inside the world, with an upper limit of world size minus viewport
            // size. With an 800x480 viewport that limit is (1472, 1440). The roar shake is added
            // before clamping, so it is cut off at the map edges.
            _camPos = Vector3.Clamp(_camPos, Vector3.Zero, new Vector3(GameWidth, GameHeight, 0) - offset * 2);
            // A translation by the negative camera position maps world coordinates to screen
            // coordinates in the first draw batch.
            _viewMatrix = Matrix.CreateTranslation(-_camPos);
        }
        #endregion

        //métodos
        public override void HandleInput(GameTime gameTime, InputService input) {
            // The buttons, animator and particles update every frame, both in play and while the
            // panel is up.
            _btnPause.Update(gameTime);
            _btnRoar.Update(gameTime);
            Animator.Update(gameTime);
            _particlesManagerG.Update(gameTime);
            ParticlesManagerBlood.Update(gameTime);
            // Thumbstick input is scaled to at most 5 pixels per step, and Y is negated because
            // the stick reports up as positive while screen Y grows downward.
            var inputVector = input.CurrentGamePadState.ThumbSticks.Left * 5;
            inputVector.Y *= -1;

            KeyboardState kbs = Keyboard.GetState();

            if (ComecouJogo == true) {
                // Each arrow key adds 5 on its axis on top of the stick, so full stick right plus
                // the Right key gives 10.
                if (kbs.IsKeyDown(Keys.Left))
                    inputVector.X -= 5;

                if (kbs.IsKeyDown(Keys.Right))
                    inputVector.X += 5;

                if (kbs.IsKeyDown(Keys.Up))
                    inputVector.Y -= 5;

                if (kbs.IsKeyDown(Keys.Down))
                    inputVector.Y += 5;


                // Velocity is replaced every frame, so the player stops as soon as no input is
                // held.
                _player.Velocity = inputVector;
                // Gamepad buttons trigger on every frame they are held, while the keys trigger
                // only on the frame they go down.
                if (input.CurrentGamePadState.Buttons.A == ButtonState.Pressed
                    || (kbs.IsKeyDown(Keys.Space) && _oldKbs.IsKeyUp(Keys.Space)))
                    _player.Jump();

                if (input.CurrentGamePadState.Buttons.Y == ButtonState.Pressed
                    || (kbs.IsKeyDown(Keys.Z) && _oldKbs.IsKeyUp(Keys.Z)))
                    _player.Roar();

                _player.Update(gameTime);
            }else {
                // Remove the next level panel when the player:
                if (input.CurrentGamePadState.Buttons.A == ButtonState.Pressed
                    || (kbs.IsKeyDown(Keys.Space) && _oldKbs.IsKeyUp(Keys.Space)))
                    RemoveNextLevelPanel();

                if (input.CurrentGamePadState.Buttons.Y == ButtonState.Pressed
                    || (kbs.IsKeyDown(Keys.Z) && _oldKbs.IsKeyUp(Keys.Z)))
                    RemoveNextLevelPanel();
            }


            // The camera, NPCs, shots, power-ups and bites keep running even while the next-level
            // panel is shown.
            UpdateCamera();
            foreach (var i in _npcs) {
                i.Update(gameTime);
            }
            var pos = _player.Position + _player.Origin;
            // Iterates backwards so RemoveAt does not shift entries that have not been visited
            // yet. A shot that hits the player is removed and deals damage.
            for (int i = _tiros.Count - 1; i >= 0; i--) {
                _tiros[i].Update(gameTime);
                if (_tiros[i].Encostou(pos)) {
                    _tiros.RemoveAt(i);
                    _player.TomarTiro();
                }
                else if (_tiros[i].Remove) {
                    _tiros.RemoveAt(i);
                }
            }
            for (int i = _powerUps.Count - 1; i >= 0; i--) {
                _powerUps[i].Update(gameTime);
                if (_powerUps[i].Remove)
                    _powerUps.RemoveAt(i);
            }

            // A hit happens only within 70 pixels, but the eating below uses a wider radius.
            var comiveis = GetNpcOnRadius(_player.Position + _player.Origin, 70).ToList();
            if (comiveis.Count > 0) {
                int pontosGanhos = 0;
                // The bite radius grows 5 pixels per combo; 4 combos give 130.
                var lambidas = GetNpcOnRadius(_player.Position + _player.Origin, 110 + _player.Combos*5).ToList();
                // The bite's particle shows an edible NPC; one that survives the bite keeps its
                // frames running.
                var comida = lambidas.FirstOrDefault(n => n.CanBeEaten) ?? lambidas[0];
                if (comida.CanBeEaten) comida.AnimRight.Enabled = false;
                var particle = _particlesManagerG.CreateParticle(comida.AnimRight.Clone());
                particle.DrawableTex.Position = _player.Position + _player.Origin * 0.7f;
                // The bite particle fades to alpha 0 over 500 ms.
                particle.DurationAlpha = TimeSpan.FromMilliseconds(500);
                particle.ParticleAlpha = 0;
                // Each edible NPC in range is removed and scores one point. Each inedible one
                // calls TomarDanoTouch once, so two in range cost two hits.
                for (int i = lambidas.Count -1; i >= 0; i--) {
                    if (lambidas[i].CanBeEaten) {
                        pontosGanhos++;
                        _npcs.Remove(lambidas[i]);
                    }
                    else _player.TomarDanoTouch();
                }
                // The bite particle is kept only when something was eaten; otherwise it is
                // discarded through RemoveParticle.
                if (pontosGanhos > 0) {
                    _particlesManagerG.AddParticle(particle);
                    _player.AnimLambida();
                    // 20 rounds of j from 0 to 4 spawn 100 blood particles per successful bite,
                    // all from just below the player's origin.
                    for (int i = 0; i < 20; i++) {
                        for (int j = 0; j < _bloodTexts.Count()-1; j++) {
                            var bloodParticle = ParticlesManagerBlood.CreateParticle(_bloodTexts[j],
                                _player.Position + _player.Origin + new Vector2(0, 10));
                            bloodParticle.DrawableTex.Alpha = 1;
                            bloodParticle.DrawableTex.Scale = 0;
                            bloodParticle.ParticleDistance = 50;
                            bloodParticle.ParticleGravity = new Vector2(0, 0.1f);
                            // Random.Next excludes its upper bound, so each spread component is an
                            // integer from -50 to 49.
                            bloodParticle.ParticleSpread = new Vector2(ScrollableGame.Rnd.Next(-50, 50),
                                ScrollableGame.Rnd.Next(-50, 50));
                            // Final scale lies between 0.1 and just under 0.8.
                            bloodParticle.ParticleScale = 0.1f + (float)ScrollableGame.Rnd.NextDouble() * 0.7f;
                            bloodParticle.DurationWaitAlpha = TimeSpan.Zero;
                            bloodParticle.DurationAlpha = TimeSpan.FromSeconds( 1.8);
                            bloodParticle.DurationScale = TimeSpan.FromSeconds(0);
                            bloodParticle.ParticleAlpha = 0;
                            // Rotation is drawn from [0, 5π).
                            bloodParticle.ParticleAngle = (float)(ScrollableGame.Rnd.NextDouble() * Math.PI * 5);
                            bloodParticle.Initialize();
                            ParticlesManagerBlood.AddParticle(bloodParticle);
                        }
                    }
                }
                else {
                    _particlesManagerG.RemoveParticle(particle);
                }
                // The lambda captures pontosGanhos after the loop has finished, so ComerPessoa
                // receives the final count when the 200-long VoidAnimation ends. It is called even
                // when the count is 0.
                var anim = new VoidAnimation(200);
                anim.EventoTerminouAnim += (sender, e) => _player.ComerPessoa(pontosGanhos);
                Animator.AddAnimation(anim, true);
            }
            _npcManager.Update(gameTime);
            // Stored last, so every edge check this frame compares against the previous frame.
            _oldKbs = kbs;
            base.HandleInput(gameTime, input);
        }
        /// <summary>
        /// Hiding the panel, advancing to the next background (wrapping after the third) and
        /// returning to play mode happen together.
        /// </summary>
        private void RemoveNextLevelPanel() {
            MainGameScreen.PassouNivel = false;
            MapaAtual += 1;
            ActivateCountdown();
        }
        private void ActivateCountdown() {
            MainGameScreen.ComecouJogo = true;
        }
        public Vector2 GetPosition() {
            return _npcManager.GetPosition();
        }
        /// <summary>
        /// Draws in two batches: world objects through _viewMatrix, then HUD elements in screen
        /// coordinates.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, _viewMatrix);

                    // The background is drawn at the world origin, so its size sets what the
                    // camera clamp can show.
                    spriteBatch.Draw(_fundos[MapaAtual], Vector2.Zero, Color.White);
                    foreach (PowerUp powerUp in _powerUps) {
                        powerUp.Draw(gameTime);
                    }
                    _particlesManagerG.Draw(gameTime);
                    //desenhar pessoas, jogador e moitas em ordem
                    var npcsAndPlayer = new List<IDrawable8D>();
                    npcsAndPlayer.AddRange(_npcs);
                    npcsAndPlayer.AddRange(_npcManager.MoitasTex);
                    npcsAndPlayer.Add(_player);
                    // Sorting by the Y of each object's origin makes objects lower on screen draw
                    // over those behind them.
                    foreach (var i in npcsAndPlayer.OrderBy(d => d.Position.Y + d.Origin.Y)) {
                        i.Draw(gameTime);
                    }
                    //desenhar projeteis
                    foreach (var i in _tiros) {
                        i.Draw(gameTime);
                    }
                    ParticlesManagerBlood.Draw(gameTime);
            spriteBatch.End();
            // Called between the batches and given the view matrix, so it draws world-aligned
            // content outside the SpriteBatch calls above.
            _player.DrawFire(_viewMatrix);

            spriteBatch.Begin();
            _player.DrawHud(gameTime);
            // The pause and roar buttons are drawn only while the next-level panel is hidden.
            if (!MainGameScreen.PassouNivel) {
                _btnPause.Draw(gameTime);
                _btnRoar.Draw(gameTime);
            } else {
                _nextLevelPanel.Draw(gameTime);
                _nextLevelText.Draw(gameTime);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
