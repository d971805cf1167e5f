/// <summary>
/// Three bonus kinds, with values 0 to 2 in declared order.
/// </summary>
public enum BonusType
{
    Level_Coin,
    Level_Finish,
    AD_Video
}
