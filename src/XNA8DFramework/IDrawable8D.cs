using Microsoft.Xna.Framework;

namespace XNA8DFramework
{
    /// <summary>
    /// Something the game draws in depth order, sorted by Position.Y + Origin.Y.
    /// </summary>
    public interface IDrawable8D
    {
        Vector2 Position { get; }
        Vector2 Origin { get; }
        void Draw(GameTime gameTime);
    }
}
