using System;

/// <summary>
/// 管理类型
/// </summary>
public enum SpawnTypes
{
    /// <summary>
    /// chunk 触发出现待管理物体
    /// </summary>
    Trigger = 0,

    /// <summary>
    /// 环境物体
    /// </summary>
    Environment = 1,

    /// <summary>
    /// 平台物体（包括收集物体）
    /// </summary>
    Platform = 2,
}
