/*
 * Inspector list pairing a prefab with a count, held as plain serializable data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RandomSpawnArgs 
{
    public GameObject prefab;
    public int count;
}

public class RandomSpawnTriggers : MonoBehaviour 
{
    public List<RandomSpawnArgs> spawnList = new List<RandomSpawnArgs>();
}
