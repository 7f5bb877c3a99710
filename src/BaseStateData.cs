/*
 * Maps each modify-state type to one base float value, using the state type itself as the lookup
 * key.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseStateDataEntry : IClientDataEntry<ModifyStateType>
{
    public ModifyStateType stateType;
    public float stateValue = 0;

    public ModifyStateType GetEntry()
    {
        return stateType;
    }

    public void Init()
    {
    }
}

public class BaseStateData : ClientData<ModifyStateType, BaseStateDataEntry>
{
}
