namespace Archery
{
    /// <summary>
    /// A mover or rotator that can be started and stopped.
    /// </summary>
    public interface IMovement
    {
        void EnableMovement();

        void StopMovement();
    }
}
