/// <summary>
/// 成就类型
/// </summary>
public enum ObjectiveType
{
    /// <summary>
    /// 收集金币n个
    /// </summary>
    CollectCoin = 0,

    /// <summary>
    /// 跑n米
    /// </summary>
    RunDistance = 1,

    /// <summary>
    /// 收集能量n个
    /// </summary>
    CollectPower = 2,

    /// <summary>
    /// 获得无敌状态n秒
    /// </summary>
    AddInvincibleTime = 3,

    /// <summary>
    /// 获得无敌状态跑n米
    /// </summary>
    AddInvincibleDistance = 4,

    /// <summary>
    /// 获得磁铁状态n秒
    /// </summary>
    AddMagnetTime = 5,

    /// <summary>
    /// 获得能量状态跑n米
    /// </summary>
    AddMagnetDistance = 6,
}
