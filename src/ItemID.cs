/// <summary>
/// 道具id枚举
/// </summary>
public enum ItemID
{
    /// <summary>
    /// 未装备
    /// </summary>
    None = 0,
    /// <summary>
    /// 冲刺
    /// </summary>
    Sprint = 1,
    /// <summary>
    /// 吸铁石
    /// </summary>
    Magnet = 2,
    /// <summary>
    /// 加倍
    /// </summary>
    Multiply = 3,
    /// <summary>
    /// 无敌
    /// </summary>
    Invincible = 4,

    /// <summary>
    /// 孵化宠物
    /// </summary>
    Hatch = 5,
    /// <summary>
    /// 喂养宠物
    /// </summary>
    Feed = 6
}
