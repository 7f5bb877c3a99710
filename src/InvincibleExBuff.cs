/*
 * Fixed two-second invincibility that blinks the plane's skin off and on for its whole length.
 */
using UnityEngine;
using System.Collections; 

/// <summary>
/// 无敌特效(时长2秒)
/// </summary>
public class InvincibleExBuff :BaseBuff
{
    float twinkleTime = 0;
    int TwinkleCount = 10;

    protected override void OnBegin()
    {
        SoundManager.instance.PlayOnce(SoundTypes.AddInvincible);
        duration = 2;

        // With 2 seconds and 10 blinks, each hide or show step lasts 2 / 10 / 2 = 0.1 s, so the
        // ten cycles fill the duration.
        twinkleTime = duration / TwinkleCount / 2;
        StartCoroutine(Twinkle());
    }

    IEnumerator Twinkle()
    {
        for( int i=0;i<TwinkleCount;++i)
        {
            RunnerController.instance.plane.HideSkin();
            yield return new WaitForSeconds(twinkleTime);
            RunnerController.instance.plane.ShowSkin();
            yield return new WaitForSeconds(twinkleTime);
        }
        yield return null;
    }

    protected override void OnEnd()
    {
        // Leaves the skin visible even after an early end; Cancel stops the blink coroutine right
        // after this.
        RunnerController.instance.plane.ShowSkin();
    }
};
