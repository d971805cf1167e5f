/// <summary>
/// Ready is the state before a level or round has started.
/// </summary>
public enum GameStatus
{
    Ready,
    Started,
    Ended,
    Rescuing
}
