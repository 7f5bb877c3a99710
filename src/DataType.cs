/// <summary>
/// 角色状态
/// </summary>
public enum GameStatuses
{
    /// <summary>
    /// 预备
    /// </summary>
    Ready = 1,

    /// <summary>
    /// 奔跑
    /// </summary>
    Run = 2,

    /// <summary>
    /// 死亡
    /// </summary>
    Dead = 3,

    /// <summary>
    /// 复活
    /// </summary>
    Relive = 5,

    /// <summary>
    /// 退出
    /// </summary>
    Exit = 10,

    /// <summary>
    /// 开始动画
    /// </summary>
    BeginMovie = 11,

    /// <summary>
    /// 跳转动画
    /// </summary>
    LaunchMovie = 12,

    /// <summary>
    /// 成功
    /// </summary>
    Success = 16,
}

/// <summary>
/// 游戏模式
/// </summary>
public enum GameModes
{
    /// <summary>
    /// 无尽模式
    /// </summary>
    Endless = 0,

    /// <summary>
    /// 关卡模式
    /// </summary>
    Stage = 1,
}
