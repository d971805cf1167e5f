namespace Archery
{
    /// <summary>
    /// Six rotate speeds: three forward, then the same three reversed.
    /// </summary>
    public enum RotateSpeed
    {
        Slow,
        Medium,
        Fast,
        Slow_Reverse,
        Medium_Reverse,
        Fast_Reverse
    }
}
