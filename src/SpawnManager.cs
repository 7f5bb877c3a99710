/*
 * Front end for object pooling. Start groups the prefabs in SpawnObjectList by SpawnType into one
 * SpawnPool each, with a root GameObject per type under this manager. Spawn takes an instance by
 * type and name and places it under a parent with the given local transform. Recover returns an
 * instance to its type's pool. instance is set in Awake, so other components can reach it from
 * their own Start.
 */
using UnityEngine;
using System.Collections.Generic;

// 场景物体管理器
public class SpawnManager : IManager
{

    public static SpawnManager instance;

    // 针对不同类型的场景物体划分为不同缓冲池
    Dictionary<SpawnTypes, SpawnPool> SpawnPoolsDic = new Dictionary<SpawnTypes, SpawnPool>();

    // 场景物体缓存
    public List<SpawnObject> SpawnObjectList = new List<SpawnObject>();

    // 道具缓存
    public List<string> SpawnPowerupList = new List<string>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < SpawnObjectList.Count; ++i)
        {
            SpawnObject spawnObject = SpawnObjectList[i];

            SpawnPool spawnPool = null;

            // 检查SpawnType
            CheckSpawnType(spawnObject);

            // 查找缓冲池
            if (!SpawnPoolsDic.TryGetValue(spawnObject.SpawnType, out spawnPool))
            {
                // The first prefab of each type creates that type's pool and root; for example,
                // trigger prefabs get a root named Trigger.
                spawnPool = new SpawnPool();
                SpawnPoolsDic.Add(spawnObject.SpawnType, spawnPool);
                GameObject root = new GameObject();
                root.name = spawnObject.SpawnType.ToString();
                root.transform.parent = this.transform;
                spawnPool.root = root.transform;
            }

            // 增加场景物体
            spawnPool.AddSpawnCache(spawnObject);
        }

        IsLoadComplete = true;
    }

    // 检查物体类型
    void CheckSpawnType(SpawnObject spawnObject)
    {
        // The type comes from the prefab's class; a class that matches none of the three keeps its
        // configured SpawnType.
        if (spawnObject is TriggerSpawn)
        {
            spawnObject.SpawnType = SpawnTypes.Trigger;
        }
        else if (spawnObject is EnvironmentSpawn)
        {
            spawnObject.SpawnType = SpawnTypes.Environment;
        }
        else if (spawnObject is Platform)
        {
            spawnObject.SpawnType = SpawnTypes.Platform;
        }
    }

    // 创建场景物体
    public SpawnObject Spawn(SpawnTypes spawnType, string objectName, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        // 找到分类的缓冲池
        SpawnPool spawnPool = null;
        if (!SpawnPoolsDic.TryGetValue(spawnType, out spawnPool))
        {
            // No pool for the type means no prefab of that type was listed, so the caller gets
            // null.
            return null;
        }

        // 从缓冲池中取平台
        SpawnObject spawnObject = spawnPool.AddSpawnObject(objectName);

        if (spawnObject == null)
        {
            // An unknown name also returns null, with a warning.
            Debug.LogWarning("Spawn Failed !! " + objectName);
            return null;
        }

        // 检查SpawnType
        CheckSpawnType(spawnObject);

        // 设定变换参数
        spawnObject.transform.parent = parent;
        spawnObject.transform.localPosition = position;
        spawnObject.transform.localRotation = rotation;
        spawnObject.transform.localScale = scale;

        return spawnObject;
    }

    // 场景物体回收
    public void Recover(SpawnObject spawnObject)
    {
        // Null is accepted, so callers can pass a spawn that never happened, as Powerup does.
        if (spawnObject == null)
        {
            return;
        }

        // 找到对应的缓冲池
        SpawnPool spawnPool = null;
        if (!SpawnPoolsDic.TryGetValue(spawnObject.SpawnType, out spawnPool))
        {
            return;
        }

        // 删除物体
        spawnPool.DelSpawnObject(spawnObject);
    }
}
