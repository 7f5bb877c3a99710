/*
 * Names each platform by entry and flags guide platforms; IsGuide reports that flag and treats an
 * unknown platform as not a guide.
 */
using System;
using UnityEngine;

[Serializable]
public class PlatformDataEntry : IClientDataEntry<int>
{
	public int entry;
	public string platformName;
    public bool guide;

    public int GetEntry()
	{
		return entry;
	}

	public void Init()
	{
	}
}

public class PlatformData : ClientData<int, PlatformDataEntry>
{
    static public bool IsGuide(int platform)
    {
        var data = DataManager.instance.platformData.GetData(platform);
        if (data == null)
            return false;
        else
            return data.guide;
    }
}
