/*
 * Slows the run to SlowRunSpeed for a fixed 30 seconds, then resets speed, with no countdown
 * display.
 */
using UnityEngine;

/// <summary>
/// 减速特效和功能
/// </summary>
public class SlowBuff :BaseBuff
{
    protected override void OnBegin()
    {
	    duration = 30;

        DataManager.instance.ModifySpeed(GlobalDefine.SlowRunSpeed);


    }

    protected override void OnEnd()
    {
        DataManager.instance.ResetSpeed();
    }
};
