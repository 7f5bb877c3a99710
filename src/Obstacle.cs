/*
 * Base obstacle. When hit, it always plays the hit sound. Unless InvincibleBuff or
 * InvincibleExBuff is active, it takes one life, shows the blood overlay and hides itself. It
 * hides at once, or after a two-second knock-back tween when IsShake is set. OnOpen returns it to
 * the local position recorded in Awake.
 */
using UnityEngine;

// 障碍物
public class Obstacle : TriggerObject
{
    // 用于标记是否震动
    public bool IsShake = false;

    // 物件的初始位置
    protected Vector3 initPos = Vector3.zero;

    void Awake()
    {
        // 障碍物自动回复判断依据
        initPos = transform.localPosition;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    // 和障碍物碰撞了
    protected override void OnHit()
    {
        SoundManager.instance.PlayOnce(SoundTypes.HitObstacle);

        // 如果有无敌效果，则不再碰撞
        if (RunnerController.instance.buffList.IsAffect<InvincibleBuff>())
        {
            return;
        }

        // 如果有无敌卡效果，则不再碰撞
        if (RunnerController.instance.buffList.IsAffect<InvincibleExBuff>())
        {
            return;
        }

        DataManager.instance.RunningGamer.ReduceLife(1);

        // 显示受伤效果
        GamingPanel.ShowBlood();

        // 判断是否震动
        if (IsShake == true)
        {
            // Moves 60 up and 200 forward in local units; hiding waits for ShakeFinished.
            LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x, transform.localPosition.y + 60f, transform.localPosition.z + 200), 2.0f).setOnComplete(ShakeFinished);
        }
        else
        {
            // 销毁内部物体
            DestroySelf();
        }
    }

    // 震动结束
    void ShakeFinished()
    {
        // 销毁内部物体
        DestroySelf();
    }

    // 重载
    public override void OnOpen()
    {
        // 恢复初始位置
        transform.localPosition = initPos;

        ReloadSelf();
    }
}
