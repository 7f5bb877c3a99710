/*
 * Per-character rows keyed by entry: quality, purchase currency and price, two recharge id
 * references, a modify entry, and the live and dead prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerDataEntry : IClientDataEntry<int>
{
    public int entry;
    public int quality;
    public MoneyTypes moneyType;
    public int moneyValue;
    public int unlockRechargeID;
    public int equalRechargeID;
    public int modifyEntry;
    public GameObject prefab;
    public GameObject deadPrefab;

    public int GetEntry()
    {
        return entry;
    }

    public void Init()
    {
    }
}

public class PlayerData : ClientData<int, PlayerDataEntry>
{
}
