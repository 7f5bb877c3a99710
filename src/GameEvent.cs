using UnityEngine;


/// <summary>
/// 游戏事件枚举
/// </summary>
public enum GameEvent
{
    /// <summary>
    /// 减少生命
    /// </summary>
    ReduceLife=1,

    /// <summary>
    /// 死亡
    /// </summary>
    Dead=2,

    /// <summary>
    /// 加金币
    /// </summary>
    AddGold=3,

    /// <summary>
    /// 跑动距离
    /// </summary>
    AddDistance = 4,

    /// <summary>
    /// 货币修正
    /// </summary>
    ChangeMoney = 5,

    /// <summary>
    /// 道具改变
    /// </summary>
    ChangeItem = 6,

    /// <summary>
    /// 添加宝箱
    /// </summary>
    AddTreasure = 7,

    /// <summary>
    /// 添加角色
    /// </summary>
    AddPlayer = 8,

    /// <summary>
    /// 升级角色
    /// </summary>
    UpgradePlayer = 9,

    /// <summary>
    /// Values here run from 1 to 20 with no gaps. None is 0, so default(GameEvent) matches no
    /// event.
    /// </summary>
    TipsDistance = 10,

    /// <summary>
    /// 孵化宠物
    /// </summary>
    HatchPet=11,
    /// <summary>
    /// 喂养宠物
    /// </summary>
    FeedPet=12,
    /// <summary>
    /// 宠物状态改变
    /// </summary>
    PetStatusChange = 13,
    /// <summary>
    /// 激活添加宠物
    /// </summary>
    ActivePet=14,

    /// <summary>
    /// boss出现
    /// </summary>
    SpawnBoss=15,

    /// <summary>
    /// 检查目标是否完成
    /// </summary>
    CheckObjective=16,

    /// <summary>
    /// 显示BUFF时间
    /// </summary>
    ShowBuffTime = 17,

    /// <summary>
    /// 隐藏BUFF时间
    /// </summary>
    HideBuffTime = 18,

    /// <summary>
    /// 检查星星数目
    /// </summary>
    CheckStar = 19,

    /// <summary>
    /// 付款
    /// </summary>
    BuyPackage = 20,
}
