/*
 * Describes shop goods keyed by entry: the currency type and amount a purchase costs, and which
 * item it grants and how many.
 */
using System;
using UnityEngine;

[Serializable]
public class GoodsDataEntry : IClientDataEntry<int>
{
    public int entry;
    public MoneyTypes needMoneyType;
    public int needMoneyValue;

    public ItemID buyItemID;
    public int buyItemCount;

    public int GetEntry()
    {
        return entry;
    }

    public void Init()
    {
    }
}

public class GoodsData : ClientData<int, GoodsDataEntry>
{
}
