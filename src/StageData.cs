/*
 * Stage rows keyed by stage number: required stars, three star thresholds, an objective type and
 * its description text.
 */
using System;
using UnityEngine;

[Serializable]
public class StageDataEntry : IClientDataEntry<int> {
	public int stage;
	public int requireStar;
	public float star_1_arg;
	public float star_2_arg;
	public float star_3_arg;
	
	public ObjectiveType objectiveType;
	public String objectiveDesc;

	public int GetEntry()
	{
		return stage;
	}

	public void Init()
	{
	}
}

public class StageData : ClientData<int, StageDataEntry>
{
}
