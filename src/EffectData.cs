/*
 * Looks up effect prefabs by integer entry through the shared keyed-table loader.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectDataEntry : IClientDataEntry<int>
{
    public int entry;
    public GameObject prefab;
    public int GetEntry()
    {
        return entry;
    }
    public void Init()
    {
    }
}

public class EffectData : ClientData<int, EffectDataEntry>
{
}
