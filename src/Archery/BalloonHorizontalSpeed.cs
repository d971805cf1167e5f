/*
 * Three horizontal balloon speed settings, declared slowest first.
 */
namespace Archery
{
    public enum BalloonHorizontalSpeed
    {
        Slow,
        Medium,
        Fast
    }
}
