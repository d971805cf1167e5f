/*
 * Two rotation senses, with ClockWise at value 0.
 */
namespace Archery
{
    public enum RotateDirection
    {
        ClockWise,
        AntiClockWise
    }
}
