/*
 * Finish trigger that, when hit, returns the current platform manager to its first platform and
 * calls SetAddSpeed on DataManager.
 */
using UnityEngine;

// 终点触发点
public class FinishPoint : TriggerObject
{
    protected override void OnHit()
    {
        PlatformManager.CurPlatformManager.InFirstPlatform();

        DataManager.instance.SetAddSpeed();
    }
}
