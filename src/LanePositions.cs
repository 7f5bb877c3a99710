/// <summary>
/// 轨道位置
/// </summary>
public enum LanePositions
{
    /// <summary>
    /// 中间
    /// </summary>
    Middle = 0,

    /// <summary>
    /// 左边
    /// </summary>
    Left = 1,

    /// <summary>
    /// 右边
    /// </summary>
    Right = 2,
}
