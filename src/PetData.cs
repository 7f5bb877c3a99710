/*
 * Per-pet rows keyed by entry: level, hatch value and achievement requirements, a modify entry
 * reference, and the pet and egg prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class PetDataEntry : IClientDataEntry<int>
{
    public int entry;
    public int needLevel;
    public int needHatchValue;
    public int needAchievement;
    public int modifyEntry;
    public GameObject petPrefab;
    public GameObject eggPrefab;

    public int GetEntry()
    {
        return entry;
    }

    public void Init()
    {
    }
}

public class PetData : ClientData<int, PetDataEntry>
{
}
