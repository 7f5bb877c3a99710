using UnityEngine;

/// <summary>
/// 货币类型
/// </summary>
public enum MoneyTypes
{
    /// <summary>
    /// 占位
    /// </summary>
    None = 0,

    /// <summary>
    /// 金币类型
    /// </summary>
    Gold = 2,

    /// <summary>
    /// 钻石类型
    /// </summary>
    Diamond = 3,
}
