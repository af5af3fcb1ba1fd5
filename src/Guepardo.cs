/*
 * Declares two enums: four movement directions and six action states.
 */
namespace SimbaSafari
{
    internal enum Direction
    {
        Up, Down, Right, Left
    }

    public enum State
    {
        Stop,
        Roar,
        Jumping,
        Running,
        Hugging,
        Hit
    }
}
