/*
 * Names the four sides of a rectangle an element can align to.
 */
namespace Interfaces
{
    public enum BaseAlignment
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
