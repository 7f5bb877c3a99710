/*
 * Pool for one SpawnType, keyed by prefab name. AddSpawnObject reuses a returned instance or
 * clones the prefab, marks it used, activates it and calls OnSpawn. DelSpawnObject moves it back
 * to unused under root, calls OnRecover and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SpawnPool
{
    // 父级
    public Transform root { get; set; }

    // 场景物体缓存
    Dictionary<string, SpawnCache> spawnObjectDic = new Dictionary<string, SpawnCache>();

    // 添加缓存物体初始模型
    public void AddSpawnCache(SpawnObject prefab)
    {
        SpawnCache cache = new SpawnCache(prefab);

        // 检查名称是否已存在
        if (spawnObjectDic.ContainsKey(prefab.name))
        {
            // Duplicate names are rejected, and the first prefab is kept.
            Debug.LogError(prefab.name + " is exist!");
            return;
        }

        spawnObjectDic.Add(prefab.name, cache);
    }

    // 添加场景物体
    public SpawnObject AddSpawnObject(string objectName)
    {
        // 查找缓存物
        SpawnCache cache = null;
        if (!spawnObjectDic.TryGetValue(objectName, out cache))
        {
            return null;
        }

        // 查找场景物体
        SpawnObject spawnObject = null;

        // 优先从已缓冲的复用区查找
        if (cache.unusedSpawnObjects.Count > 0)
        {
            // Returned instances are added at the end and taken from the front, so the
            // longest-idle one is reused first.
            spawnObject = cache.unusedSpawnObjects.ElementAt(0);
            cache.unusedSpawnObjects.RemoveAt(0);
        }
        // 如果未缓冲过出现的物体，则实例化
        else
        {
            spawnObject = Object.Instantiate(cache.prefab) as SpawnObject;
            // The clone is renamed to the prefab name because DelSpawnObject finds its cache by
            // name, and Unity's default clone name adds a (Clone) suffix.
            spawnObject.name = cache.prefab.name;
        }

        cache.usedSpawnObjects.Add(spawnObject);

        // 激活场景物体
        spawnObject.gameObject.SetActive(true);

        // 执行创建回调
        spawnObject.OnSpawn();

        return spawnObject;
    }

    // 删除场景物体
    public void DelSpawnObject(SpawnObject spawnObject)
    {
        // 查找缓存物
        SpawnCache cache = null;
        if (!spawnObjectDic.TryGetValue(spawnObject.name, out cache))
        {
            return;
        }

        // 将场景物体移动到缓存物下
        if (cache.usedSpawnObjects.Contains(spawnObject))
        {
            // Only instances still marked used go back to unused, so recovering the same object
            // twice doesn't list it twice; OnRecover and deactivation still run.
            int index = cache.usedSpawnObjects.IndexOf(spawnObject);
            cache.usedSpawnObjects.RemoveAt(index);
            cache.unusedSpawnObjects.Add(spawnObject);
            // 将物体移动到root下
            spawnObject.transform.parent = root;
        }

        // 执行回收回调
        spawnObject.OnRecover();

        // 隐藏场景物体
        spawnObject.gameObject.SetActive(false);
    }
}
