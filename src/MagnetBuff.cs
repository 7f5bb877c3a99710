/*
 * Magnet buff that switches on the runner's absorb collider object for a length taken from the
 * MagnetTime state, with an on-screen countdown.
 */
using UnityEngine;

/// <summary>
/// 磁铁特效和功能
/// </summary>
public  class MagnetBuff:BaseBuff
{
    protected override void OnBegin()
    {
        GameMain.HandlerGameEvent(GameEvent.ShowBuffTime);
        SoundManager.instance.PlayOnce(SoundTypes.AddMagent);
       
        duration =  DataManager.instance.RunningGamer.GetState(ModifyStateType.MagnetTime);
        BuffTimeTips.InitTime(ItemID.Magnet, duration);

	    effectID = GlobalDefine.MagnetBuffEffect;	    

        // Stays active until OnEnd turns it off, including when DelBuff zeroes the countdown
        // early.
        RunnerController.instance.AbsorbCollider.gameObject.SetActive(true);
        
    }

    protected override void OnEnd()
    {
        GameMain.HandlerGameEvent(GameEvent.HideBuffTime);
        RunnerController.instance.AbsorbCollider.gameObject.SetActive(false);
        // Passes the MagnetTime state value, read again here, rather than the time left.
        DataManager.instance.RunningGamer.AddMagnetTime(DataManager.instance.RunningGamer.GetState(ModifyStateType.MagnetTime));
    }

    protected  override void UpdateTime()
    {
        BuffTimeTips.UpdateTime(duration);
    }
};
