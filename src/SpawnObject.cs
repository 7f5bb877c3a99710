/*
 * Base for spawnable objects, with hooks for spawn and recovery and a stored spawn type.
 */
using UnityEngine;

public abstract class SpawnObject : MonoBehaviour
{
    public SpawnTypes SpawnType { get; set; }

    public abstract void OnSpawn();

    public abstract void OnRecover();
}
