/*
 * Stores a semicolon-separated platform list for each stage and step, parses it into integers at
 * Init, and keys each row by the (stage, step) pair. Static helpers read DataManager's table:
 * GetStageSteps collects and sorts one stage's steps, and GetNormalPlatforms returns a step's
 * platforms without the guide ones.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class StagePlatformDataEntry : IClientDataEntry<KeyValuePair<int, int> >
{
	public int stage;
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

	public KeyValuePair<int, int> GetEntry()
	{
		return new KeyValuePair<int, int>(stage, step);
	}

	public void Init()
	{
		platformList.Clear();
		if(string.IsNullOrEmpty(platforms))
			return;
		
		var platformStrings = platforms.Split(new char[]{';'});
		if(platformStrings == null)
			return;
		
		foreach(var platform in platformStrings)
		{
			platformList.Add(int.Parse(platform));
		}
	}
}

public class StagePlatformData : ClientData<KeyValuePair<int, int>, StagePlatformDataEntry>
{
	static public List<int> GetStageSteps(int stage)
	{
		var data = DataManager.instance.stagePlatformData;
		List<int> steps = new List<int>();
		// Scans every row because the dictionary is keyed by the pair, so one stage's steps can't
		// be fetched directly; e.g. rows (1,3), (2,1), (1,2) give [2, 3] for stage 1.
		foreach (var item in data.GetAll())
		{
			if (item.stage != stage)
				continue;
			steps.Add(item.step);
		}
		steps.Sort();
		return steps;
	}

	static public List<int> GetNormalPlatforms(int stage, int step)
	{
		List<int> list = new List<int>();
		var data = DataManager.instance.stagePlatformData.GetData(new KeyValuePair<int, int>(stage,step));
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
