/*
 * Crisis-time sprint with the same speed change and effect as SprintBuff, but with no countdown
 * display.
 */
using UnityEngine;
/// <summary>
/// 加速特效和功能(危机时刻)
/// </summary>
public class SprintExBuff : BaseBuff
{
    /// <summary>
    /// Leaves duration untouched, so it runs for the value set before Play, such as the one passed
    /// to BuffList.AddBuff&lt;T&gt;(float).
    /// </summary>
    protected override void OnBegin()
    {
        SoundManager.instance.PlayOnce(SoundTypes.AddSprint);
        DataManager.instance.ModifySpeed(GlobalDefine.SprintAddSpeed);
        effectID = GlobalDefine.SprintBuffEffect;
        
    }

    protected override void OnEnd()
    {
        DataManager.instance.ResetSpeed();
        CameraFilter.instance.Stop();
    }
};
