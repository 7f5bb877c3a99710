/*
 * Pickup that adds MultiplyBuff, which makes Coin credit double gold, then hides itself until
 * reopened.
 */
using UnityEngine;

// 金币翻倍
public class Multiply : TriggerObject
{

    protected override void OnHit()
    {
        RunnerController.instance.buffList.AddBuff<MultiplyBuff>();

        // 销毁自己
        DestroySelf();
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }
}
