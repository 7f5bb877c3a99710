/*
 * Adds SlowBuff to the runner when hit; SlowOffTrigger removes it.
 */
using UnityEngine;

// 开始减速触发点
public class SlowOnTrigger : TriggerObject
{
    protected override void OnHit()
    {
        RunnerController.instance.buffList.AddBuff<SlowBuff>();
    }
}
