/// <summary>
/// 修正状态计算类型
/// </summary>
public enum ModifyCalType
{
    /// <summary>
    /// 相加
    /// </summary>
    Add = 1,

    /// <summary>
    /// 相乘
    /// </summary>
    Mul = 2,
}
