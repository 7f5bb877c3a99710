/// <summary>
/// 输入方向
/// </summary>
public enum InputDirections
{
    /// <summary>
    /// 没有方向
    /// </summary>
    Null = 0,

    /// <summary>
    /// 向左
    /// </summary>
    Left = 1,

    /// <summary>
    /// 向右
    /// </summary>
    Right = 2,

    /// <summary>
    /// 向前
    /// </summary>
    Up = 3,

    /// <summary>
    /// 向下
    /// </summary>
    Down = 4,
}
