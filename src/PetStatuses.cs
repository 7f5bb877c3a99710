/// <summary>
/// 宠物状态类型
/// </summary>
public enum PetStatuses
{
    /// <summary>
    /// 蛋
    /// </summary>
    Egg = 1,

    /// <summary>
    /// 动物
    /// </summary>
    Animal = 2,

    /// <summary>
    /// 出战（新建宠物的默认状态）
    /// </summary>
    Fight = 3,

}
