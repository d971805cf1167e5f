/// <summary>
/// Indexes DialogController.baseDialogs, so the order here is the order of that array.
/// </summary>
public enum DialogType
{
    LEVEL_END,
    LEVEL_RESCUE,
    LEVEL_GUIDE,
    LEVEL_COIN_SHORTAGE,
    LEVEL_DAILY_END,
    PAUSE,
    PURCHASE_COIN,
    NO_ADS
}
