/// <summary>
/// 充值id
/// </summary>
public enum RechargeID
{
    /// <summary>
    /// 占位
    /// </summary>
    None = 0,

    /// <summary>
    /// 购买20钻石
    /// </summary>
    Buy20Diamond = 1,

    /// <summary>
    /// 购买70钻石
    /// </summary>
    Buy70Diamond = 2,

    /// <summary>
    /// 购买140钻石
    /// </summary>
    Buy140Diamond = 3,

    /// <summary>
    /// 购买5000金币
    /// </summary>
    Buy5000Gold = 4,

    /// <summary>
    /// 购买钻石大礼包
    /// </summary>
    BuyDiamondPackage = 5,

    /// <summary>
    /// 购买道具大礼包
    /// </summary>
    BuyItemPackage = 6,

    /// <summary>
    /// 复活
    /// </summary>
    Relive = 7,

    /// <summary>
    /// 将角色升到满级
    /// </summary>
    FullLevel = 8,

    /// <summary>
    /// 角色升级到2级
    /// </summary>
    Upgrade2Level = 9,

    /// <summary>
    /// 角色升级到3级
    /// </summary>
    Upgrade3Level = 10,

    /// <summary>
    /// 角色升级到4级
    /// </summary>
    Upgrade4Level = 11,

    /// <summary>
    /// 角色升级到5级
    /// </summary>
    Upgrade5Level = 12,

    /// <summary>
    /// 解锁角色2
    /// </summary>
    UnlockPlayer2=13,

    /// <summary>
    /// 新手礼包
    /// </summary>
    BuyNovicePackage=14,
}
