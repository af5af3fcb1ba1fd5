/*
 * xUnit tests of the framework pieces, each in a game started by Harness. They cover the main menu
 * buttons' slide-in, clicks gated on Enabled and Visible, help-text wrapping, particle drift, fade
 * and removal, and drawing a rotated texture about its pivot. Field reads private instance fields
 * by reflection, so renaming such a field breaks these tests at run time rather than at build.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SimbaSafari.Screens;
using XNA8DFramework;
using XNA8DFramework.Particles;
using XNA8DFramework.UI;
using Xunit;

namespace SimbaSafari.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// With no instance field of that name, GetField returns null and the read throws.
        /// </summary>
        private static T Field<T>(object o, string name) =>
            (T) o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void MainMenuButtonsSlideInToTheirRightEdge()
        {
            using var game = Harness.Start();
            var menu = Harness.Top<MainMenuScreen>(game);
            var buttons = new[] { "_btnNewGame", "_btnHelp", "_btnCreditos" }.Select(n => Field<Button>(menu, n)).ToList();
            // Before any update, all three buttons start at x 1280 or beyond.
            Assert.All(buttons, b => Assert.True(b.Position.X >= 1280));
            // After 7600 ms, the first button has settled with its right edge at 1068 while the
            // second is still to the right of that; 1400 ms more settles all three.
            Harness.Handle(game, menu, 7600);
            Assert.Equal(1068, buttons[0].Position.X + buttons[0].Width, 2);
            Assert.True(buttons[1].Position.X + buttons[1].Width > 1068);
            Harness.Handle(game, menu, 1400);
            Assert.All(buttons, b => Assert.Equal(1068, b.Position.X + b.Width, 2));
        }

        [Fact]
        public void ButtonClicksOnlyWhileEnabledAndVisible()
        {
            using var game = Harness.Start();
            var menu = Harness.Top<MainMenuScreen>(game);
            Harness.Handle(game, menu, 9000);
            var help = Field<Button>(menu, "_btnHelp");
            var centre = help.Position + new Vector2(help.Width, help.Height) / 2;
            // Disabled, and then enabled but hidden, the button ignores a click on its centre, so
            // the menu stays the only screen.
            help.Enabled = false;
            Harness.Click(game, menu, centre);
            help.Enabled = true;
            help.Visible = false;
            Harness.Click(game, menu, centre);
            Assert.Single(Harness.Manager(game).GetScreens());
            help.Visible = true;
            // Enabled and visible again, the same click opens the help screen on top.
            Harness.Click(game, menu, centre);
            Assert.IsType<HelpMenuScreen>(Harness.Top<GameScreen>(game));
        }

        [Fact]
        public void HelpTextWrapsAt820()
        {
            using var game = Harness.Start();
            var help = new HelpMenuScreen();
            Harness.Manager(game).AddScreen(help);
            var text = Field<AnimatableString>(help, "_text");
            // The wrapped block must fit within 820 px yet be wider than 600 px, and must be
            // taller than six lines of the manager's font.
            Assert.InRange(text.Width, 600, 820);
            Assert.True(text.Height > 6 * Harness.Manager(game).Font.LineSpacing);
        }

        [Fact]
        public void BiteParticlesDriftFallFadeAndAreDropped()
        {
            using var game = Harness.Start();
            var tex = game.Content.Load<Texture2D>(@"Textures\sangue_01");
            var manager = new ParticlesManager(game);
            var count = () => Field<IList>(manager, "_particles").Count;
            void Step(double ms) => manager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms)));
            // Like the eaten person: placed after creation and added without Initialize.
            var eaten = manager.CreateParticle(new AnimatableTexture(game, tex));
            eaten.DrawableTex.Position = new Vector2(300);
            eaten.DurationAlpha = TimeSpan.FromMilliseconds(500);
            // Removing a particle that was never added changes nothing; adding it then takes
            // Position (300, 300) as its start.
            manager.RemoveParticle(eaten);
            manager.AddParticle(eaten);
            // A drop of a bite's blood.
            var drop = manager.CreateParticle(tex, new Vector2(100));
            // Scale starts at 0; with DurationScale left at zero, the first update sets it to 0.5.
            drop.DrawableTex.Scale = 0;
            drop.ParticleDistance = 50;
            drop.ParticleGravity = new Vector2(0, 0.1f);
            drop.ParticleSpread = new Vector2(30, 0);
            drop.ParticleScale = 0.5f;
            drop.DurationAlpha = TimeSpan.FromSeconds(1.8);
            manager.AddParticle(drop);
            // At 250 of 500 ms, the eaten particle's alpha is halfway from 1 to 0, and with no
            // spread or gravity it stays put.
            Step(250);
            Assert.Equal(new Vector2(300), eaten.DrawableTex.Position);
            Assert.Equal(0.5f, eaten.DrawableTex.Alpha, 3);
            // At 900 ms, the eaten particle's 500 ms life is over and it is dropped; the drop,
            // with 1800 ms of life, remains.
            Step(650);
            Assert.Equal(1, count());
            // Half its life: half the drift, two updates of fall, full scale at once.
            Assert.Equal(125, drop.DrawableTex.Position.X, 3);
            // Y is 100 plus 0.1 and then 0.2 of fall: 100.3.
            Assert.InRange(drop.DrawableTex.Position.Y, 100.29f, 100.31f);
            Assert.Equal(0.5f, drop.DrawableTex.Scale);
            // At 1800 ms the drop's life ends too, leaving no particles.
            Step(900);
            Assert.Equal(0, count());
        }

        [Fact]
        public void RotatedTiroTurnsAboutPositionPlusOrigin()
        {
            using var game = Harness.Start();
            var tiro = new Tiro(game, game.Content.Load<Texture2D>(@"Textures\bala"), new Vector2(20), new Vector2(0, 10));
            tiro.Initialize();
            var pivot = (tiro.Position + tiro.Origin).ToPoint();
            var gd = game.GraphicsDevice;
            var target = new RenderTarget2D(gd, 64, 64);
            gd.SetRenderTarget(target);
            gd.Clear(Color.Transparent);
            var batch = Harness.Manager(game).SpriteBatch;
            // Draw needs a begun batch, so the test brackets it with Begin and End.
            batch.Begin();
            tiro.Draw(new GameTime());
            batch.End();
            gd.SetRenderTarget(null);
            var pixels = new Color[64 * 64];
            target.GetData(pixels);
            Color At(int x, int y) => pixels[y * 64 + x];
            // The 24x8 bullet, turned a quarter about its pivot, is tall and narrow there.
            Assert.NotEqual(Color.Transparent, At(pivot.X, pivot.Y + 10));
            // A point 8 px right of the pivot stays empty, though a bullet lying flat would cover
            // it.
            Assert.Equal(Color.Transparent, At(pivot.X + 8, pivot.Y));
        }
    }
}
