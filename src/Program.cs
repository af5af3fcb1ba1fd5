/*
 * Entry point: creates the game, runs its loop until it closes, then disposes it.
 */
using GameStateManagement;

namespace SimbaSafari
{
    internal static class Program
    {
        private static void Main()
        {
            using (var game = new GameStateManagementGame())
                game.Run();
        }
    }
}
