/*
 * Removes the runner's SlowBuff when hit.
 */
using UnityEngine;

// 关闭减速触发点
public class SlowOffTrigger : TriggerObject
{

    protected override void OnHit()
    {
        RunnerController.instance.buffList.DelBuff<SlowBuff>();
    }
}
