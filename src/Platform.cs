/*
 * A spawnable track platform. In Awake it indexes its roads, collider anchor, scenery parent and
 * one trigger parent per lane, all under its LinkRoot child. On spawn it asks SpawnManager to
 * create each listed environment and trigger object with its stored name, position, rotation and
 * scale under the matching parent, and keeps track of them. On recover it returns them all to
 * SpawnManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable record of one spawn: the object name plus the position, rotation and scale passed
/// to SpawnManager.
/// </summary>
[System.Serializable]
public class SpawnBaseTransform
{
    public string        name;
    public Vector3       pos;
    public Quaternion    rotation;
    public Vector3       scale;
}

[System.Serializable]
public class SpawnTriggerTransform : SpawnBaseTransform
{
    /// <summary>
    /// Selects which lane's trigger parent receives the spawned object.
    /// </summary>
    public LanePositions lane;
}

public class Platform : SpawnObject
{
    public int Step { get; set; }
    public List<Road> roadList { get; set; }
    public Transform PlatformColliderPos { get; set; }

    private Transform    linkRoot;
    private Transform    environmentParent;
    private Dictionary<LanePositions, Transform> triggerParents = new Dictionary<LanePositions, Transform>();

    public List<SpawnBaseTransform>    EnvironmentTransforms = new List<SpawnBaseTransform>();
    public List<SpawnTriggerTransform> TriggerTransforms     = new List<SpawnTriggerTransform>();

    private List<SpawnObject> spawnObjectList = new List<SpawnObject>();

    private void Awake()
    {
        // Created before LoadRoads, which fills it.
        roadList = new List<Road>();

        // Every loader below reads from LinkRoot, so Awake needs this child to exist.
        linkRoot = transform.FindChild("LinkRoot");

        LoadRoads();
        LoadCollider();
        LoadEnvironments();
        LoadTriggers();
    }

    private void LoadRoads()
    {
        Transform roots = linkRoot.FindChild("Roads");
        if (roots == null) return;

        Road[] array = roots.GetComponentsInChildren<Road>();
        foreach (var road in array)
        {
            roadList.Add(road);
            // The back-reference lets each road reach its owning platform.
            road.platform = this;
        }
    }

    private void LoadCollider()
    {
        PlatformColliderPos = linkRoot.FindChild("PlatformCollider");
    }

    private void LoadEnvironments()
    {
        environmentParent = linkRoot.FindChild("Scene");
    }

    private void LoadTriggers()
    {
        // Each lane's parent is the child of Triggers whose name equals the enum value's name.
        foreach (LanePositions lane in System.Enum.GetValues(typeof(LanePositions)))
        {
            Transform triggerParent = linkRoot.FindChild("Triggers");
            Transform laneTriggerParent = triggerParent.FindChild(lane.ToString());
            triggerParents.Add(lane, laneTriggerParent);
        }
    }

    public override void OnSpawn()
    {
        //生成环境物体
        for (int i = 0; i < EnvironmentTransforms.Count; i++)
        {
            SpawnBaseTransform baseTf = EnvironmentTransforms[i];

            SpawnObject so = SpawnManager.instance.Spawn(SpawnTypes.Environment, baseTf.name, 
                environmentParent,
                baseTf.pos, 
                baseTf.rotation, 
                baseTf.scale);
            // A spawn that returns null is skipped and not tracked, so it is not passed to Recover
            // later.
            if (so == null) continue;

            spawnObjectList.Add(so);
        }

        //生成功能物体
        for (int i = 0; i < TriggerTransforms.Count; i++)
        {
            SpawnTriggerTransform triggerTf = TriggerTransforms[i];
            Transform parent = null;
            // Triggers whose lane has no registered parent are skipped.
            if ( !triggerParents.TryGetValue(triggerTf.lane, out parent)) continue;
            SpawnObject so = SpawnManager.instance.Spawn(SpawnTypes.Trigger, 
                triggerTf.name,
                parent, 
                triggerTf.pos, 
                triggerTf.rotation, 
                triggerTf.scale);
            if (so == null) continue;

            spawnObjectList.Add(so);
        }
    }

    public override void OnRecover()
    {
        //回收所有生成物体，以便重用
        for (int i = 0; i < spawnObjectList.Count; i++)
        {
            SpawnManager.instance.Recover(spawnObjectList[i]);
        }
        // Cleared so the next OnSpawn starts an empty list and objects are not recovered twice.
        spawnObjectList.Clear();
    }

    public void InitSceneConfig()
    {
        SceneConfig sceneConfig = this.gameObject.GetComponent<SceneConfig>();
        if (sceneConfig != null) sceneConfig.InitConfig();
    }
}
