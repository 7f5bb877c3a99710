/*
 * A spawnable environment piece whose spawn and recover hooks do nothing.
 */
using UnityEngine;

public class EnvironmentSpawn : SpawnObject
{
    public override void OnSpawn()
    {
        
    }

    public override void OnRecover()
    {

    }
}
