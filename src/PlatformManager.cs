/*
 * Keeps a small moving window of spawned platforms, one per step, plus the lane splines of the
 * current platform. Subclasses supply the step list and the platform entry for each step.
 * CheckPlatforms spawns the step after the newest one, moves the shared platform collider onto it
 * and recycles older steps through SpawnManager. InPlatform makes a spawned step current and loads
 * its roads into the spline table. Start must run first, since it creates the collections.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public abstract class PlatformManager : IManager
{
    protected List<int> stepList;
    
    /// <summary>
    /// Spawned steps in spawn order; the last entry is the newest platform.
    /// </summary>
    List<int> curSteps = new List<int>();

    /// <summary>
    /// Scratch list, filled and emptied within one CheckPlatforms call.
    /// </summary>
    List<int> delSteps = new List<int>();

    SortedDictionary<int, Platform> platformDic;

    Dictionary<LanePositions, CurvySpline> splineDic;
    
    GameObject platformCollider;

    private int Step { get; set; }

    public static PlatformManager CurPlatformManager = null;

    public abstract void LoadSteps();

    protected abstract int GetStepPlatform(int step);

    protected void DestroyPlatforms()
    {
        delSteps.Clear();
        curSteps.Clear();
        splineDic.Clear();

        // Keys are copied first because DeletePlatform removes from the dictionary, which may not
        // change while it is enumerated.
        List<int> steps = platformDic.Keys.ToList();

        foreach (int step in steps)
        {
            DeletePlatform(step);
        }

        platformDic.Clear();
	}

    public CurvySpline GetSpline(LanePositions lane)
    {
        CurvySpline spline = null;
        splineDic.TryGetValue(lane, out spline);

        return spline;
    }

    protected void Start()
    {
        stepList = new List<int>();

        splineDic = new Dictionary<LanePositions, CurvySpline>();

        platformDic = new SortedDictionary<int, Platform>();

        this.IsLoadComplete = true;
    }

    public List<Platform> GetCurPlatforms()
    {
        return platformDic.Values.ToList();
    }

    public void SwitchNextSpline()
    {
        int newStep = Step + 1;

        // Steps wrap: with 10 steps, leaving step 10 enters step 1.
        if (newStep > stepList.Count()) 
        {
            newStep = 1;
        }

        InPlatform(newStep);
    }

    protected void SpawnPlatform(int step)
    {
        int platformEntry = GetStepPlatform(step);
        
        // Entry 0 means the step has no platform, so the step is skipped.
        if (platformEntry == 0)
        {
            Debug.LogError(string.Format("platform {0} is not exist!", platformEntry));
            return;
        }

        var data = DataManager.instance.platformData.GetData(platformEntry);

        Platform newPlatform = SpawnManager.instance.Spawn(SpawnTypes.Platform, data.platformName,  null, Vector3.zero, Quaternion.identity, Vector3.one) as Platform;

        if (newPlatform == null)
        {
            Debug.LogError(string.Format("platform {0} is not exist!", platformEntry));
            return;
        }

        if (!platformDic.ContainsKey(step))
        {            
            platformDic.Add(step, newPlatform);
        }

        curSteps.Add(step);
    }

    public void InFirstPlatform()
    {
        InPlatform(stepList.First());
    }

    public void SpawnNewPlatforms()
    {
        CheckPlatforms(Step);
    }

    public void InPlatform(int step)
    {
        // Step and the cleared spline table are set before the lookup, so an unspawned step leaves
        // the runner with no lane splines.
        Step = step;

        splineDic.Clear();

        Platform platform = null;

        if (!platformDic.TryGetValue(step, out platform)) return;

        foreach (Road road in platform.roadList)
        {
            // Add rejects a repeated key, so each road of a platform needs its own lane.
            splineDic.Add(road.lanePosition, road.spline);
        }

        RunnerController.instance.ResetSpline();

        platform.InitSceneConfig();
    }

    private void DeletePlatform(int step)
    {
        Platform platform = null;

        if (!platformDic.TryGetValue(step, out platform)) return;

        platformDic.Remove(step);

        SpawnManager.instance.Recover(platform);
    }

    public void CheckPlatforms(int step)
    {
        // Steps before the given one are queued for removal. A step not in the list gives index
        // -1, so the loop stops at once and nothing is removed, as with step 0 at the start.
        int index = curSteps.IndexOf(step);

        for (int i = 0; i < curSteps.Count; i++)
        {
            if (i >= index) break;

            delSteps.Add(curSteps.ElementAt(i));
        }

        for (int i = 0; i < delSteps.Count; i++)
        {
            curSteps.Remove(delSteps[i]);
        }

        int curMaxStep = curSteps.Count > 0 ? curSteps.Last() : 0;
        int platformMaxStep = stepList.Last();

        for (ushort i = 1; i <= GlobalDefine.PlatformSpawnCount; i++)
        {
            int spawnStep = i + curMaxStep;

            // Wraps past the last step: if the list ends at 10 and the newest step is 10, step 11
            // becomes 1.
            if (spawnStep > platformMaxStep) spawnStep -= platformMaxStep;

            SpawnPlatform(spawnStep);
        }

        SetPlatformCollider();

        // Old platforms are recovered only after the collider has moved onto the new platform, so
        // it no longer sits under any of them.
        for (int i = 0; i < delSteps.Count; i++)
        {
            DeletePlatform(delSteps[i]);
        }

        delSteps.Clear();
    }
        
    private void SetPlatformCollider()
    {
        Platform curPlatform = null;

        // The collider follows the newest step; it is created once and reused.
        if (!platformDic.TryGetValue(curSteps.Last(), out curPlatform)) return;

        Transform positionTran = curPlatform.PlatformColliderPos;

        if (platformCollider == null)
        {
            platformCollider = GameObject.Instantiate(DataManager.instance.platformColliderPrefab) as GameObject;

            platformCollider.name = "PlatformCollider";
        }

        platformCollider.transform.parent = positionTran;

        GameKitUtility.Normalize(platformCollider);
    }

    public CurvySpline CalSpline(Transform t)
    {
        CurvySpline closestSpline = null;

        float finalMinDistance = float.MaxValue;

        foreach (Platform platform in platformDic.Values)
        {
            foreach (Road road in platform.roadList)
            {
                // Every segment of every road on every spawned platform is measured. The spline
                // owning the nearest segment transform is returned, or null when there are no
                // segments.
                foreach (CurvySplineSegment splineSegment in road.spline.Segments)
                {
                    float distance = Vector3.Distance(t.position, splineSegment.transform.position);

                    if (distance >= finalMinDistance) continue;

                    finalMinDistance = distance;

                    closestSpline = splineSegment.transform.parent.GetComponent<CurvySpline>();
                }
            }
        }
        
        return closestSpline;
    }
}
