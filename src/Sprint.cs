using UnityEngine;

// 加速鞋
public class Sprint : TriggerObject
{

    protected override void OnHit()
    {
        // The buff is added before DestroySelf, so the pickup still counts.
        RunnerController.instance.buffList.AddBuff<SprintBuff>();

        // 销毁自己
        DestroySelf();
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }
}
