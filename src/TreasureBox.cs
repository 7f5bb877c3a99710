/*
 * A collectible that, on hit, plays a sound, adds one treasure and deactivates itself; it is
 * reactivated when opened again.
 */
using UnityEngine;

public class TreasureBox : TriggerObject
{
    protected override void OnHit()
    {
        SoundManager.instance.PlayOnce(SoundTypes.HitTreasure);
        DataManager.instance.RunningGamer.AddTreasureNum(1);
        DestroySelf();
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }
}
