/// <summary>
/// The store channel set on Home; Umeng gets its name.
/// </summary>
public enum AppChannel
{
    GooglePlay
}
