/*
 * Names three arrow speed settings, declared slowest first.
 */
namespace Archery
{
    public enum ArrowSpeedLevel
    {
        Slow,
        Medium,
        Fast
    }
}
