/*
 * Inspector-editable pairs of source and destination trigger names, held as plain serializable
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChangeSpawnArgs 
{
    public string srcTrigger;
    public string dstTrigger;
}

public class ChangeSpawnTriggers : MonoBehaviour 
{
    public List<ChangeSpawnArgs> spawnList = new List<ChangeSpawnArgs>();
}
