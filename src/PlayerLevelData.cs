/*
 * Player level rows hold a life value and a modify entry, keyed by the pair of player entry and
 * level.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class PlayerLevelDataEntry : IClientDataEntry<KeyValuePair<int, int>>
{
    public int entry;
    public int level;
    public int life;
    public int modifyEntry;

    public KeyValuePair<int, int> GetEntry()
    {
        return new KeyValuePair<int, int>(entry, level);
    }

    public void Init()
    {
    }
}

public class PlayerLevelData : ClientData<KeyValuePair<int, int>, PlayerLevelDataEntry>
{
    static public PlayerLevelDataEntry GetData(int playerEntry, int level)
    {
        // The pair key is order-sensitive: player 2 at level 5 and player 5 at level 2 are
        // different rows.
        KeyValuePair<int, int> entry = new KeyValuePair<int, int>(playerEntry, level);
        return DataManager.instance.playerLevelData.GetData(entry);
    }
}
