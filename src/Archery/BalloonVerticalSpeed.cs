/*
 * Three vertical balloon speed settings, declared slowest first.
 */
namespace Archery
{
    public enum BalloonVerticalSpeed
    {
        Slow,
        Medium,
        Fast
    }
}
