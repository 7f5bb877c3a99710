/// <summary>
/// 成就类型
/// </summary>
public enum AchievementType
{
    /// <summary>
    /// No explicit values are set, so the members are 0 to 3 in the declared order.
    /// </summary>
    RunDistance,
    GetPlayer,
    PassStage,
    CollectTreasure,
}
