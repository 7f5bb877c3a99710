/// <summary>
/// 客户端数据条目接口
/// </summary>
public interface IClientDataEntry<K>
{
    /// <summary>
    /// 初始化
    /// </summary>
    void Init();

    /// <summary>
    /// 获取一个条目
    /// </summary>
    /// <returns></returns>
    K GetEntry();
}
