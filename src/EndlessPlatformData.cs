/*
 * Stores, for each endless-mode step, a semicolon-separated list of platform ids that Init parses
 * into integers. Static helpers over the table held by DataManager return the sorted steps, a
 * random platform for a step, and a step's platforms with guide platforms removed.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class EndlessPlatformDataEntry : IClientDataEntry<int>
{
    public int step;
    public string platforms;
    List<int> platformList = new List<int>();
    public List<int> PlatformList
    {
        get
        {
            return platformList;
        }
    }

    public int GetEntry()
    {
        return step;
    }

    /// <summary>
    /// Rebuilds the list on each Init; e.g. "3;7;7" yields 3, 7, 7 with duplicates kept, while an
    /// empty or non-numeric part makes int.Parse throw.
    /// </summary>
    public void Init()
    {
        platformList.Clear();
        if (string.IsNullOrEmpty(platforms))
            return;

        var platformStrings = platforms.Split(new char[] { ';' });
        if (platformStrings == null)
            return;

        foreach (var platform in platformStrings)
        {
            platformList.Add(int.Parse(platform));
        }
    }
}

public class EndlessPlatformData : ClientData<int, EndlessPlatformDataEntry>
{
    static public List<int> GetEndlessSteps()
    {
        var data = DataManager.instance.endlessPlatformData;
        List<int> steps = new List<int>();
        foreach (var item in data.GetAll())
        {
            steps.Add(item.step);
        }
        steps.Sort();
        return steps;
    }

    static public int RandomPlatform(int step)
    {
        var data = DataManager.instance.endlessPlatformData.GetData(step);
        if (data == null)
        {
            // An unknown step yields platform 0.
            return 0;
        }

        // Range with int bounds excludes the maximum, so idx is a valid index; for an empty list
        // Range returns 0 and ElementAt throws.
        int idx = UnityEngine.Random.Range(0, data.PlatformList.Count);
        return data.PlatformList.ElementAt(idx);
    }

    static public List<int> GetNormalPlatforms(int step)
    {
        List<int> list = new List<int>();
        var data = DataManager.instance.endlessPlatformData.GetData(step);
        if (data != null)
        {
            foreach (var item in data.PlatformList)
            {
                if (PlatformData.IsGuide(item))
                    continue;
                list.Add(item);
            }
        }
        return list;
    }
}
