/// <summary>
/// 修正状态类型
/// </summary>
public enum ModifyStateType
{
    /// <summary>
    /// Null is 0, so an unset ModifyStateType field reads as Null.
    /// </summary>
    Null = 0,

    /// <summary>
    /// 冲刺时间长度
    /// </summary>
    SprintTime = 1,

    /// <summary>
    /// 磁铁时间长度
    /// </summary>
    MagnetTime = 2,

    /// <summary>
    /// 无敌时间长度
    /// </summary>
    InvincibleTime = 3,

    /// <summary>
    /// 永久状态倍率时间长度
    /// </summary>
    MultiplyTime = 4,

    /// <summary>
    /// 高抬腿状态的躲避障碍物数目
    /// </summary>
    KeepOutCount = 5,

    /// <summary>
    /// 获得宝箱的概率
    /// </summary>
    GetTreasureRadio = 6,

    /// <summary>
    /// 奖励金币加成
    /// </summary>
    AdditionGold = 7,
    /// <summary>
    /// 分数奖励加成
    /// </summary>
    AdditionScore = 8,

    AdditionTime = 9,
    
}
