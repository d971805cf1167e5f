/*
 * Four directions, with values 0 to 3 in declared order.
 */
namespace Archery
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
}
