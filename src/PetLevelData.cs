/*
 * Keys each pet level row by the pair of pet entry and level. At Init it merges the row's two
 * modify entries into a list without repeats. The static GetData builds that pair and reads the
 * table held by DataManager.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class PetLevelDataEntry : IClientDataEntry<KeyValuePair<int, int> >
{
    public int entry;
    public int level;
    public int needFeedValue;
    public int modifyEntry1;
    public int modifyEntry2;
    List<int> modifyStateList = new List<int>();
    public List<int> ModifyStateList
    {
        get
        {
            return modifyStateList;
        }
    }

    public KeyValuePair<int, int> GetEntry()
    {
        return new KeyValuePair<int, int>(entry, level);
    }

    public void Init()
    {
        // Clearing first lets Init run again without piling up; equal modify entries, e.g. 4 and
        // 4, leave a single 4.
        modifyStateList.Clear();
        if (!modifyStateList.Contains(modifyEntry1))
            modifyStateList.Add(modifyEntry1);
        if (!modifyStateList.Contains(modifyEntry2))
            modifyStateList.Add(modifyEntry2);
    }
}

public class PetLevelData : ClientData<KeyValuePair<int, int>, PetLevelDataEntry>
{
    static public PetLevelDataEntry GetData(int petEntry, int level)
    {
        KeyValuePair<int, int> entry = new KeyValuePair<int, int>(petEntry, level);
        return DataManager.instance.petLevelData.GetData(entry);
    }
}
