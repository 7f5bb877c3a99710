/*
 * Invincibility buff whose length comes from the running gamer's InvincibleTime state, with the
 * on-screen countdown updated every frame.
 */
using UnityEngine;

/// <summary>
/// 无敌特效
/// </summary>
public class InvincibleBuff : BaseBuff
{
    protected override void OnBegin()
    {
        GameMain.HandlerGameEvent(GameEvent.ShowBuffTime);
        SoundManager.instance.PlayOnce(SoundTypes.AddInvincible);        
        duration = DataManager.instance.RunningGamer.GetState(ModifyStateType.InvincibleTime);
        BuffTimeTips.InitTime(ItemID.Invincible, duration);
	    // Set here because Play calls initEffect only after OnBegin returns.
	    effectID = GlobalDefine.InvincibleBuffEffect;
    }


    protected override void OnEnd()
    {
        GameMain.HandlerGameEvent(GameEvent.HideBuffTime);
        // Reads the InvincibleTime state again here rather than using the remaining duration.
        DataManager.instance.RunningGamer.AddInvincibleTime(DataManager.instance.RunningGamer.GetState(ModifyStateType.InvincibleTime));
    }

    protected override void UpdateTime()
    {
        BuffTimeTips.UpdateTime(duration);
    }
};
