/*
 * A spawnable group of trigger objects. The triggers under it are collected once in Awake, and
 * spawning or recovering the group calls OnOpen or OnClose on each of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerSpawn : SpawnObject
{
    List<TriggerObject> triggerList = new List<TriggerObject>();

    private void Awake()
    {
        // Without an argument, GetComponentsInChildren skips inactive objects, so triggers that
        // are already inactive at Awake never get OnOpen or OnClose.
        TriggerObject[] triggers = GetComponentsInChildren<TriggerObject>();
        foreach (TriggerObject item in triggers)
        {
            triggerList.Add(item);
        }
    }

    public override void OnSpawn()
    {
        foreach (TriggerObject item in triggerList)
        {
            item.OnOpen();
        }
    }

    public override void OnRecover()
    {
        foreach (TriggerObject item in triggerList)
        {
            item.OnClose();
        }
    }
}
