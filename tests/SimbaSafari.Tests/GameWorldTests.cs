/*
 * xUnit tests that run the real main game screen and drive it through Harness updates and gamepad
 * input. They cover movement and camera clamping, jumping, roaring, where humans stand and flee,
 * eating and combos, the hunter's shots, power-ups, energy drain to game over, passing levels and
 * the player's timed states. The constructor seeds the shared random source, loads the game screen
 * through the loading screen and reads its private fields by reflection. It then moves the bushes,
 * empties the NPC and bullet lists and places the player; each test puts back the NPCs it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SimbaSafari.Screens;
using XNA8DFramework;
using Xunit;

namespace SimbaSafari.Tests
{
    public class GameWorldTests : IDisposable
    {
        private GameStateManagementGame _game;
        private MainGameScreen _screen;
        private Player _p;
        private List<Npc> _npcs;
        private Cacador _hunter;

        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        // A running game: player at (1100, 900), no hunter, the bushes (so the humans) far off.
        public GameWorldTests()
        {
            // Seed 1 makes the random layout repeat on every run; it is set before the game starts
            // so the layout uses it from the outset.
            ScrollableGame.Rnd = new Random(1);
            _game = Harness.Start();
            LoadingScreen.Load(Harness.Manager(_game), false, true, new MainGameScreen());
            // Time advances in 1000 ms steps until the loading screen has put the game screen last
            // in the screen list.
            while (!(Harness.Manager(_game).GetScreens().Last() is MainGameScreen))
                Harness.Advance(_game, 1000);
            _screen = Harness.Top<MainGameScreen>(_game);
            _p = Field<Player>(_screen, "_player");
            _npcs = Field<List<Npc>>(_screen, "_npcs");
            // The single hunter is kept aside so that tests can put it back after the list is
            // cleared.
            _hunter = _npcs.OfType<Cacador>().Single();
            foreach (var moita in Field<NpcManager>(_screen, "_npcManager").MoitasTex)
                moita.Position = new Vector2(2000, 1700);
            _npcs.Clear();
            Tiros.Clear();
            Handle();
            _p.Position = new Vector2(1100, 900);
        }

        public void Dispose() => _game.Dispose();

        /// <summary>
        /// Each call is one update of ms; a large ms is one big step, not many small ones, which
        /// matters for anything counted per update.
        /// </summary>
        private void Handle(double ms = 16, int times = 1)
        {
            for (int i = 0; i < times; i++)
                Harness.Handle(_game, _screen, ms);
        }

        private void Pad(float x, params Buttons[] b) =>
            Harness.Input(_game).CurrentGamePadState = new GamePadState(new Vector2(x, 0), Vector2.Zero, 0, 0, b);
        private Vector2 Pivot => _p.Position + _p.Origin;
        private Vector3 Cam => Field<Vector3>(_screen, "_camPos");
        private List<Tiro> Tiros => Field<List<Tiro>>(_screen, "_tiros");
        /// <summary>
        /// Places the NPC so that its pivot sits at the player's pivot plus (x, y).
        /// </summary>
        private void Place(Npc npc, float x, float y) => npc.Position = Pivot + new Vector2(x, y) - npc.Origin;

        [Fact]
        public void Move()
        {
            Pad(1);
            Handle();
            Assert.Equal(new Vector3(465, 540, 0), Cam); // centred on the player, moved 5 px
            _p.Position = new Vector2(-50, 0);
            Handle();
            // Moved to (-50, 0), the player is held inside the map: X comes back to 0 and the
            // pivot's Y to 300.
            Assert.Equal(new Vector2(0, 300), new Vector2(_p.Position.X, Pivot.Y));
            _p.Position = new Vector2(5000);
            Handle();
            // At (5000, 5000), the player is held at the map's far corner less 120 and 100, and
            // the camera stops at (992, 1200).
            Assert.Equal(new Vector2(2272 - 120, 1920 - 100), _p.Position);
            Assert.Equal(new Vector3(992, 1200, 0), Cam);
        }

        [Fact]
        public void Jump()
        {
            Pad(1, Buttons.A);
            Handle();
            Assert.Equal(State.Jumping, _p.State);
            // One update of the jump with the stick right carries the player 10 px, from 1100 to
            // 1110.
            Assert.Equal(1110, _p.Position.X);
        }

        [Fact]
        public void Roar()
        {
            _npcs.Add(_hunter);
            Place(_hunter, 1000, 0);
            Handle(3000); // reloaded, out of range
            // With the hunter 250 px behind and a human 200 px ahead, the test expects the roar to
            // keep both still.
            Place(_hunter, -250, 0);
            var human = _npcs.OfType<Human>().First();
            Place(human, 200, 0);
            var at = human.Position;
            Pad(0, Buttons.Y);
            Handle();
            Assert.NotEqual(new Vector3(460, 540, 0), Cam);
            Handle(1900);
            // 1900 ms later, the human has not moved and the hunter has fired nothing.
            Assert.Equal(at, human.Position);
            Assert.Empty(Tiros);
        }

        [Fact]
        public void People()
        {
            var bush = new Rectangle(2000, 1700, 240, 160);
            var h = _npcs.OfType<Human>().ToList();
            Assert.All(h, i => Assert.True(bush.Contains(i.Position + i.Origin)));
            Place(h[0], 150, 0);
            h[1].Position = new Vector2(300, 250);
            h[2].Position = new Vector2(2300, 800);
            Handle();
            // In one update, the human 150 px away flees further, the one at y 250 moves down to y
            // 300, and the one set far off returns inside the bush.
            Assert.True((h[0].Position + h[0].Origin - Pivot).Length() > 150);
            Assert.Equal(300, h[1].Position.Y);
            Assert.True(bush.Contains(h[2].Position + h[2].Origin));
        }

        [Fact]
        public void Eat()
        {
            var h = _npcs.OfType<Human>().ToList();
            Place(h[0], 50, 0);
            Place(h[1], 0, 100);
            Place(h[2], -150, 0);
            Handle();
            // The humans 50 and 100 px away are eaten, and the one 150 px away is left.
            Assert.Equal(new[] { h[2] }, h.Take(3).Intersect(_npcs));
            Assert.Equal(State.Hugging, _p.State);
            Assert.Equal(0, _p.Combos);
            Handle(200);
            // The combo reads 0 during the hug and 2 once the hug has played out over 200 ms.
            Assert.Equal(2, _p.Combos);
            Assert.NotEqual(0, Field<int>(_p, "_pontos"));
            // Only the hunter in reach: the bite hurts and ends the combo.
            _npcs.Add(_hunter);
            Place(_hunter, 40, 0);
            var energia = _p.Energia;
            Handle();
            Handle(200);
            Assert.True(_p.Energia < energia - 9);
            Assert.Equal(0, _p.Combos);
            Assert.True(_hunter.AnimRight.Enabled); // a bite leaves the hunter's frames running
        }

        [Fact]
        public void Hunter()
        {
            _npcs.Add(_hunter);
            Place(_hunter, -600, 0);
            // Starting 600 px away, the hunter closes in within 2000 ms and fires one bullet.
            Handle(2000);
            Assert.True((_hunter.Position + _hunter.Origin - Pivot).Length() < 600);
            Assert.Single(Tiros);
            var energia = _p.Energia;
            // Sixty 16 ms updates, 960 ms in all, let the bullet reach the player: it is gone and
            // energy has fallen by more than 14.
            Handle(16, 60);
            Assert.Empty(Tiros);
            Assert.True(_p.Energia < energia - 14);
            Handle(2500);
            Assert.Single(Tiros);
            _p.Position += new Vector2(0, 400); // the bullet misses and runs out
            // Eighty-five 16 ms updates, 1360 ms in all.
            Handle(16, 85);
            Assert.Empty(Tiros);
        }

        [Fact]
        public void PowerUps()
        {
            var powerUps = Field<List<PowerUp>>(_screen, "_powerUps");
            Handle(10000);
            var powerUp = Assert.Single(powerUps);
            var energia = _p.Energia;
            // Puts the player's pivot on the power-up's centre, well inside its 60 px pickup
            // range.
            _p.Position = powerUp.Position + new Vector2(powerUp.Width, powerUp.Height) / 2 - _p.Origin;
            Handle();
            Assert.Empty(powerUps);
            Assert.True(_p.Energia > energia + 15);
            Handle(10000);
            Handle(7000);
            Assert.Single(powerUps);
            Handle(1000);
            // A power-up lives 8000 ms, so the one present after the 17 s of steps is gone after
            // one more 1000 ms step.
            Assert.Empty(powerUps);
        }

        [Fact]
        public void EnergyAndGameOver()
        {
            bool BarFull()
            {
                using var rt = new RenderTarget2D(_game.GraphicsDevice, 1280, 720);
                _game.GraphicsDevice.SetRenderTarget(rt);
                _screen.Draw(new GameTime());
                _game.GraphicsDevice.SetRenderTarget(null);
                var row = new Color[286];
                // Reads one row of the drawn bar, 286 px from x 25 at y 25; a full bar has the
                // same colour at both ends.
                rt.GetData(0, new Rectangle(25, 25, 286, 1), row, 0, 286);
                return row[0] == row[285]; // bar from x 20 to 20 + 300 x energy %
            }
            Assert.True(BarFull());
            Handle(25000); // half the energy
            Assert.False(BarFull());
            // Two 30 s steps after the halfway point empty the energy and bring up the game-over
            // screen.
            Handle(30000, 2);
            Assert.Single(Harness.Manager(_game).GetScreens().OfType<GameOverMenuScreen>());
        }

        [Fact]
        public void Levels()
        {
            // Maps follow in the order 1, 2, 0, so after the last level play wraps back to the
            // first map.
            foreach (var map in new[] { 1, 2, 0 })
            {
                foreach (var human in _npcs.OfType<Human>())
                    Place(human, 0, 0);
                Handle();
                Handle(200);
                // Eating every human passes the level. The player then cannot move until A is
                // pressed, which clears the flag and loads the next map.
                Assert.True(MainGameScreen.PassouNivel);
                var at = _p.Position;
                Pad(1);
                Handle();
                Assert.Equal(at, _p.Position);
                Pad(0, Buttons.A);
                Handle();
                Pad(0);
                Assert.False(MainGameScreen.PassouNivel);
                Assert.Equal(map, Field<int>(_screen, "_mapaAtual"));
            }
        }

        [Fact]
        public void TimedStatesHitAndComboEnd()
        {
            _p.Roar();
            Handle(790);
            // The roar still holds at 790 ms and has ended, back to Stop, by 810 ms.
            Assert.Equal(State.Roar, _p.State);
            Handle(20);
            Assert.Equal(State.Stop, _p.State);
            _p.ComerPessoa(3);
            _p.TomarTiro();
            Assert.Equal(0, _p.Combos);
            var energia = _p.Energia;
            // From here until the 600 ms step, a touch, another shot and a lick leave the energy
            // as it was and the state at Hit.
            _p.TomarDanoTouch();
            _p.TomarTiro();
            _p.AnimLambida();
            Assert.Equal(State.Hit, _p.State);
            Assert.Equal(energia, _p.Energia);
            Handle(600);
            _p.TomarDanoTouch();
            // After 600 ms, a touch costs more than 9 energy.
            Assert.True(_p.Energia < energia - 9);
            _p.ComerPessoa(2);
            _p.ComerPessoa(0);
            Assert.Equal(0, _p.Combos);
        }
    }
}
