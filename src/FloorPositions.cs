/// <summary>
/// 地板高度
/// </summary>
public enum FloorPositions
{
    /// <summary>
    /// 正常地面
    /// </summary>
    Bottom = 0,

    /// <summary>
    /// 平台中间高度
    /// </summary>
    Middle = 1,

    /// <summary>
    /// 平台顶部高度
    /// </summary>
    Top = 2,
}
