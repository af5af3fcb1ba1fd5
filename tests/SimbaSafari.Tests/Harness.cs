/*
 * Starts the real game with one frame run and fakes player input for the tests. Helpers find the
 * game's single ScreenManager and InputService, push updates with a chosen elapsed time, and hand
 * a screen the input service after its mouse or keyboard states are set by hand. Every GameTime
 * has zero total time and only the given elapsed time.
 */
using System;
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// A GL context belongs to the thread that made it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimbaSafari.Tests
{
    /// <summary>
    /// Starts the real game and drives its screens as a player's input would.
    /// </summary>
    internal static class Harness
    {
        public static GameStateManagementGame Start()
        {
            var game = new GameStateManagementGame();
            game.RunOneFrame();
            return game;
        }

        public static ScreenManager Manager(Game game)
        {
            return game.Components.OfType<ScreenManager>().Single();
        }

        public static InputService Input(Game game)
        {
            return game.Services.GetService<InputService>();
        }

        public static T Top<T>(Game game) where T : GameScreen
        {
            // Casts the last screen in the list, so a different type on top throws an invalid cast
            // instead of giving null.
            return (T) Manager(game).GetScreens().Last();
        }

        public static void Advance(Game game, double ms)
        {
            Manager(game).Update(Time(ms));
        }

        public static void Handle(Game game, GameScreen screen, double ms)
        {
            screen.HandleInput(Time(ms), Input(game));
        }

        public static void Click(Game game, GameScreen screen, Vector2 point)
        {
            var input = Input(game);
            // With the last state pressed and the current one released, the left button reads as
            // just released at the point.
            input.LastMouseState = Mouse(point, ButtonState.Pressed);
            input.CurrentMouseState = Mouse(point, ButtonState.Released);
            Handle(game, screen, 16);
            // Copies the released state back so that a later Handle does not see the same press
            // again.
            input.LastMouseState = input.CurrentMouseState;
        }

        private static MouseState Mouse(Vector2 point, ButtonState left)
        {
            return new MouseState((int) point.X, (int) point.Y, 0, left, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        private static GameTime Time(double ms)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms));
        }
    }
}
