/*
 * Keyed rows that pair a modify-state type with a calculation type and a float value, looked up by
 * integer entry.
 */
using System;
using UnityEngine;

[Serializable]
public class ModifyStateDataEntry : IClientDataEntry<int>
{
	public int entry;
	public ModifyStateType stateType;
	public ModifyCalType calType;
	public float stateValue;

	public int GetEntry()
	{
		return entry;
	}

	public void Init()
	{
	}
}

public class ModifyStateData : ClientData<int, ModifyStateDataEntry>
{
}
