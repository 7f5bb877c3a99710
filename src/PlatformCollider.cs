/*
 * When hit, asks the current PlatformManager to spawn the next platforms.
 */
using UnityEngine;

// 平台碰撞触发器
public class PlatformCollider : TriggerObject
{
    // 被碰撞
    protected override void OnHit()
    {
        PlatformManager.CurPlatformManager.SpawnNewPlatforms();
    }
}
