/*
 * Pickup that adds MagnetBuff to the runner when hit and hides itself until the pool reopens it.
 */
using UnityEngine;

// 金币磁铁
public class Magnet : TriggerObject
{

    protected override void OnHit()
    {
        RunnerController.instance.buffList.AddBuff<MagnetBuff>();

        // 销毁自己
        DestroySelf();
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }
}
