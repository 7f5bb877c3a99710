/*
 * Keys each item row by its ItemID and records the money type and value associated with that item.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDataEntry : IClientDataEntry<ItemID>
{
    public ItemID itemID;
    public MoneyTypes moneyType;
    public int moneyValue;

    public ItemID GetEntry()
    {
        return itemID;
    }

    public void Init()
    {
    }
}

public class ItemData : ClientData<ItemID, ItemDataEntry>
{
}
