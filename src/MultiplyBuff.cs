/*
 * Multiplier buff that tells every current platform to show its multiply effect at the start and
 * to hide it at the end, with a countdown taken from the MultiplyTime state.
 */
using UnityEngine;

/// <summary>
/// 加倍特效和功能
/// </summary>
public class MultiplyBuff : BaseBuff
{
    protected override void OnBegin()
    {
        GameMain.HandlerGameEvent(GameEvent.ShowBuffTime);
        SoundManager.instance.PlayOnce(SoundTypes.AddMultiply);
        duration = DataManager.instance.RunningGamer.GetState(ModifyStateType.MultiplyTime);
        BuffTimeTips.InitTime(ItemID.Multiply, duration);
	    effectID = GlobalDefine.MultiplyBuffEffect;

        foreach(var platform in PlatformManager.CurPlatformManager.GetCurPlatforms())
        {
            // BroadcastMessage reaches the platform and all its children. DontRequireReceiver
            // stops objects without a ShowMultiplyEffect method from raising an error.
            platform.gameObject.BroadcastMessage("ShowMultiplyEffect", SendMessageOptions.DontRequireReceiver);            
        }

    }

    protected override void OnEnd()
    {
        GameMain.HandlerGameEvent(GameEvent.HideBuffTime);
        // The platform list is fetched again, so only platforms current at the end receive
        // HideMultiplyEffect.
        foreach (var platform in PlatformManager.CurPlatformManager.GetCurPlatforms())
        {
            platform.gameObject.BroadcastMessage("HideMultiplyEffect", SendMessageOptions.DontRequireReceiver);
        }

    }

    protected override void UpdateTime()
    {
        BuffTimeTips.UpdateTime(duration);
    }
};
