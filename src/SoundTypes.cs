/// <summary>
/// 音效类型
/// </summary>
public enum SoundTypes
{
    /// <summary>
    /// 跳跃
    /// </summary>
    ControlJump = 1,
    /// <summary>
    /// 翻滚
    /// </summary>
    ControlRoll = 2,
    /// <summary>
    /// 切换车道
    /// </summary>
    ControlSwitchLane = 3,
    /// <summary>
    /// 金币
    /// </summary>
    HitCoin = 4,
    /// <summary>
    /// 宝箱
    /// </summary>
    HitTreasure = 5,
    /// <summary>
    /// 受阻碍
    /// </summary>
    HitObstacle = 6,
    /// <summary>
    /// 添加冲刺
    /// </summary>
    AddSprint = 7,
    /// <summary>
    /// 添加无敌
    /// </summary>
    AddInvincible = 8,
    /// <summary>
    /// 添加磁铁
    /// </summary>
    AddMagent = 9,
    /// <summary>
    /// 添加加倍
    /// </summary>
    AddMultiply = 10,
    /// <summary>
    /// 扣血,死亡
    /// </summary>
    Hurt=11,

    /// <summary>
    /// 预备
    /// </summary>
    BackgroundReady = 20,
    /// <summary>
    /// 进行
    /// </summary>
    BackgroundRun = 21,
    /// <summary>
    /// 死亡
    /// </summary>
    BackgroundDead = 22,
    /// <summary>
    /// 退出
    /// </summary>
    BackgroundExit = 23,
    /// <summary>
    /// 胜利
    /// </summary>
    BackgroundWin = 24,
}
