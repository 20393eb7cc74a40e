/*
 * Kinds of tween, with None first so it is the zero default value.
 */
namespace Isometric
{
    public enum TweenType
    {
        None,
        Move,
        Scale,
        Fade
    }
}
