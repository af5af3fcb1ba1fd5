using System;
using Microsoft.Xna.Framework;

namespace XNA8DFramework
{
    /// <summary>
    /// Base game of the framework; holds the one random source that the whole game shares.
    /// </summary>
    public class ScrollableGame : Game
    {
        public static Random Rnd = new Random();
    }
}
