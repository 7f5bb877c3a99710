/// <summary>
/// 商店界面展示数据类型
/// </summary>
public enum ShopShowTypes
{
    /// <summary>
    /// 道具界面
    /// </summary>
    ItemPage,

    /// <summary>
    /// 充值界面
    /// </summary>
    RechargePage,
}
