/*
 * Sprint buff that raises speed by SprintAddSpeed for the length of the SprintTime state and shows
 * a countdown. When it ends, it resets speed and stops the camera filter.
 */
using UnityEngine;

/// <summary>
/// 加速特效和功能
/// </summary>
public class SprintBuff : BaseBuff
{
    protected override void OnBegin()
    {
        GameMain.HandlerGameEvent(GameEvent.ShowBuffTime);
        SoundManager.instance.PlayOnce(SoundTypes.AddSprint);
        duration = (float)DataManager.instance.RunningGamer.GetState(ModifyStateType.SprintTime);
        BuffTimeTips.InitTime(ItemID.Sprint, duration);   
	    DataManager.instance.ModifySpeed(GlobalDefine.SprintAddSpeed);
        effectID = GlobalDefine.SprintBuffEffect;
    }


    protected override void OnEnd()
    {
        GameMain.HandlerGameEvent(GameEvent.HideBuffTime);
        DataManager.instance.ResetSpeed();
        CameraFilter.instance.Stop();
    }

    /// <summary>
    /// Called from the base countdown every frame with the seconds left.
    /// </summary>
    protected override void UpdateTime()
    {
        BuffTimeTips.UpdateTime(duration);
    }
};
