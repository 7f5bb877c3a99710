/*
 * Maps integer runner entries to prefabs through the shared keyed-table loader.
 */
using System;
using UnityEngine;

[Serializable]
public class RunnerDataEntry : IClientDataEntry<int>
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

public class RunnerData : ClientData<int, RunnerDataEntry>
{

}
