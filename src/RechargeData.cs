/*
 * Recharge rows are keyed by the integer value of their RechargeID, and each holds an amount and a
 * recharge entry. FindRechargeID scans all rows for a matching recharge entry.
 */
using System;
using UnityEngine;

[Serializable]
public class RechargeDataEntry : IClientDataEntry<int>
{
    public RechargeID entry;
    public int rmb;
    public int rechargeEntry;
    public string rechargeName;

    public int RMB
    {
        get
        {
            return rmb;
        }
    }

    public int GetEntry()
    {
        return (int)entry;
    }

    public void Init()
    {
    }
}

public class RechargeData : ClientData<int, RechargeDataEntry>
{
    public RechargeID FindRechargeID(int rechargeEntry)
    {
        foreach (var item in GetAll())
        {
            if (item.rechargeEntry == rechargeEntry)
                return item.entry;
        }
        // Rows are visited in dictionary order, so if several share a recharge entry the match is
        // unspecified.
        return RechargeID.None;
    }
}
