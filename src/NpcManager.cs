/*
 * Populates the map for the main game screen. Initialize places twelve bushes from random plant
 * textures, each with a bottom-centre origin, then runs one Update with an empty GameTime to fill
 * the map with humans. Each Update tops the shared NPC list back up to ten Human instances, each
 * spawned behind a random bush. It also counts down 10 s between power-ups dropped at random map
 * spots into the shared power-up list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SimbaSafari.Screens;
using XNA8DFramework;

namespace SimbaSafari
{
    /// <summary>
    /// Scatters the bushes, keeps ten humans on the map (spawned at bushes) and drops a power-up
    /// every 10 s.
    /// </summary>
    internal class NpcManager
    {
        private readonly MainGameScreen _screen;
        private readonly List<Npc> _npcs;
        private readonly List<PowerUp> _powerUps;
        private readonly Texture2D[] _plantasTex;
        private readonly Texture2D[] _moitasPersonTex;
        private readonly Texture2D[] _mortosTex;
        private readonly Texture2D[] _powerUpTex;
        private readonly Player _player;
        private double _proximoPowerUp = 10000;

        public NpcManager(MainGameScreen screen, List<Npc> npcs, List<PowerUp> powerUps, Texture2D[] plantasTex,
            Texture2D[] moitasPersonTex, Texture2D[] mortosTex, Texture2D[] powerUpTex, Player player)
        {
            _screen = screen;
            _npcs = npcs;
            _powerUps = powerUps;
            _plantasTex = plantasTex;
            _moitasPersonTex = moitasPersonTex;
            _mortosTex = mortosTex;
            _powerUpTex = powerUpTex;
            _player = player;
        }

        public List<AnimatableTexture> MoitasTex { get; } = new List<AnimatableTexture>();

        /// <summary>
        /// Picks a random top-left inside the map for a sprite of the given size, with Y at least
        /// 300. For example, a 1000 px tall map and a 100 px tall sprite give Y in 300..899.
        /// Random.Next needs a non-negative bound, so the map must be larger than the sprite.
        /// </summary>
        private static Vector2 NoMapa(int width, int height)
        {
            return new Vector2(ScrollableGame.Rnd.Next(MainGameScreen.GameWidth - width),
                300 + ScrollableGame.Rnd.Next(MainGameScreen.GameHeight - 300 - height));
        }

        public void Initialize()
        {
            for (int i = 0; i < 12; i++)
            {
                var tex = _plantasTex[ScrollableGame.Rnd.Next(_plantasTex.Length)];
                var moita = new AnimatableTexture(_screen.ScreenManager.Game, tex, NoMapa(tex.Width, tex.Height));
                moita.Initialize();
                // GetPosition adds this bottom-centre origin to the bush's position to find where
                // a human spawns.
                moita.Origin = new Vector2(moita.Width / 2f, moita.Height);
                MoitasTex.Add(moita);
            }
            // This runs after the bushes exist because spawning humans picks a bush. A new
            // GameTime has zero elapsed time, so the power-up timer is left unchanged.
            Update(new GameTime());
        }

        public void Update(GameTime gameTime)
        {
            // Only Human entries are counted, so other NPCs such as hunters do not take any of the
            // ten places.
            while (_npcs.OfType<Human>().Count() < 10)
            {
                // The same index picks the live and the dead texture, so _mortosTex must line up
                // with _moitasPersonTex and be at least as long.
                int i = ScrollableGame.Rnd.Next(_moitasPersonTex.Length);
                var human = new Human(_screen, _moitasPersonTex[i], _mortosTex[i], _player, 4, 1) { Position = GetPosition() };
                human.Initialize();
                _npcs.Add(human);
            }
            _proximoPowerUp -= gameTime.ElapsedGameTime.TotalMilliseconds;
            // At most one power-up drops per Update even after a long frame, because the timer is
            // reset rather than carried over.
            if (_proximoPowerUp <= 0)
            {
                _proximoPowerUp = 10000;
                var tex = _powerUpTex[ScrollableGame.Rnd.Next(_powerUpTex.Length)];
                var powerUp = new PowerUp(_screen.ScreenManager.Game, tex, NoMapa(tex.Width, tex.Height), _player);
                powerUp.Initialize();
                _powerUps.Add(powerUp);
            }
        }

        /// <summary>A spawn point just behind a random bush: a human's top-left there hides its feet.</summary>
        public Vector2 GetPosition()
        {
            var moita = MoitasTex[ScrollableGame.Rnd.Next(MoitasTex.Count)];
            // For example, a bush at (400, 500) with origin (50, 100) gives (420, 470).
            return moita.Position + moita.Origin - new Vector2(30, 130);
        }
    }
}
