/*
 * Maps integer skybox entries to materials through the shared keyed-table loader.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyBoxDataEntry : IClientDataEntry<int>
{
    public int entry;
    public Material mat;

    public int GetEntry()
    {
        return entry;
    }

    public void Init()
    {

    }
}

public class SkyBoxData : ClientData<int, SkyBoxDataEntry>
{

}
