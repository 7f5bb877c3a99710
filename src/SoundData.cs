/*
 * Maps each sound type to one audio clip; a sound type listed twice keeps only its first clip.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundDataEntry : IClientDataEntry<SoundTypes>
{
    public SoundTypes entry;
    public AudioClip audioClip;

    public SoundTypes GetEntry()
    {
        return entry;
    }

    public void Init()
    {
    }
}

public class SoundData : ClientData<SoundTypes, SoundDataEntry>
{
}
