/*
 * Pool record for one prefab: the prefab to clone, the instances handed out in usedSpawnObjects
 * and the returned ones waiting in unusedSpawnObjects.
 */
using System.Collections.Generic;

// 场景物体的缓存数据
public class SpawnCache
{
    // 场景物体预设
    public SpawnObject prefab;

    // 已经使用的场景物体
    public List<SpawnObject> usedSpawnObjects { get; set; }

    // 未使用的场景物体
    public List<SpawnObject> unusedSpawnObjects { get; set; }

    public SpawnCache(SpawnObject prefab)
    {
        this.prefab = prefab;
        usedSpawnObjects = new List<SpawnObject>();
        unusedSpawnObjects = new List<SpawnObject>();
    }
}
