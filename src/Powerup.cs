/*
 * Spawn point that, each time it opens, may place one random powerup from SpawnPowerupList as a
 * pooled Trigger child. It returns that powerup to the pool when it closes.
 */
using UnityEngine;

// 道具
public class Powerup : TriggerObject
{
    // 获取到的物件
    SpawnObject spawnObject;

    protected override void OnHit()
    {
    }

    public override void OnOpen()
    {
        // 30%几率出现
        int roll = Random.Range(0, 100);
        // The roll is 0 to 99. If PowerupMinRadio is 30, rolls 0 to 29 spawn, a 30 in 100 chance.
        if (roll >= GlobalDefine.PowerupMinRadio)
        {
            return;
        }

        // 随机选取一个出现
        int i = Random.Range(0, SpawnManager.instance.SpawnPowerupList.Count);

        // 出现新的道具
        spawnObject = SpawnManager.instance.Spawn(SpawnTypes.Trigger, SpawnManager.instance.SpawnPowerupList[i], transform, Vector3.zero, Quaternion.identity, Vector3.one);
    }

    public override void OnClose()
    {
        // 回收物体
        SpawnManager.instance.Recover(spawnObject);
        spawnObject = null;
    }
}
