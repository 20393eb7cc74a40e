/*
 * Four movement directions; Left is pinned to 0, the rest follow as 1 to 3.
 */
namespace Isometric
{
    public enum MoveDirection
    {
        Left = 0,
        Right,
        Top,
        Bottom
    }
}
