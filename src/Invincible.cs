/*
 * Pickup that adds InvincibleBuff, which Obstacle checks to skip damage, then hides itself until
 * reopened.
 */
using UnityEngine;

// 大力符
public class Invincible : TriggerObject
{

    protected override void OnHit()
    {
        RunnerController.instance.buffList.AddBuff<InvincibleBuff>();

        // 销毁自己
        DestroySelf();
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }
}
