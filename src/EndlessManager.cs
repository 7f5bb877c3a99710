/*
 * Runs endless mode on top of PlatformManager. Each status handler acts only while the game mode
 * is Endless, and each one drives either the runner or the platform set. Run starts the runner and
 * enters the first step, which needs a platform already spawned for that step. Dead and Success
 * stop the coroutines and the runner. Ready and Exit stop the coroutines and tear every platform
 * down. The class also picks which platform each step uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EndlessManager : PlatformManager
{
    public static EndlessManager instance;

    void Start()
    {
        instance = this;

        GameMain.RegisterStatusHandler(GameStatuses.Run, OnGameRun);
        GameMain.RegisterStatusHandler(GameStatuses.Ready, OnGameReady);
        GameMain.RegisterStatusHandler(GameStatuses.Relive, OnGameRelive);
        GameMain.RegisterStatusHandler(GameStatuses.Dead, OnGameDead);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, OnGameExit);
        GameMain.RegisterStatusHandler(GameStatuses.Success, OnGameSuccess);
        
        // base.Start creates the empty step list and the platform and spline dictionaries, so no
        // platform call may come before it.
        base.Start();
    }

    public override void LoadSteps()
    {
        this.stepList = EndlessPlatformData.GetEndlessSteps();
    }

    protected override int GetStepPlatform(int step)
    {
        EndlessPlatformDataEntry data = DataManager.instance.endlessPlatformData.GetData(step);

        // A step without data yields 0, which SpawnPlatform treats as no platform and skips.
        if (data == null) return 0;

        // After the guide is passed, a random normal platform is chosen; Random.Range with ints
        // excludes the upper bound, so the index stays in range when the list is non-empty, and a
        // step with no normal platform gives 0.
        if (DataManager.instance.IsPassGuide())
        {
            List<int> normalPlatforms = EndlessPlatformData.GetNormalPlatforms(step);
            int randomIndex = UnityEngine.Random.Range(0, normalPlatforms.Count);
            return normalPlatforms.ElementAtOrDefault(randomIndex);
        }
        else
        {
            // Before the guide is passed, the step's first guide platform wins. A step with none
            // marks the guide passed and falls back to its first listed platform, so later steps
            // pick randomly.
            foreach (int platform in data.PlatformList)
            {
                if (PlatformData.IsGuide(platform)) return platform;
            }

            DataManager.instance.PassGuide();
            return data.PlatformList.First();
        }
    }

    void OnGameSuccess()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        this.StopAllCoroutines();

        RunnerController.instance.Stop();
    }

    void OnGameDead()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        this.StopAllCoroutines();

        RunnerController.instance.Stop();
    }

    void OnGameRelive()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        RunnerController.instance.Relive();
    }

    void OnGameRun()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        RunnerController.instance.Begin();

        this.InFirstPlatform();
    }

    void OnGameReady()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        this.StopAllCoroutines();

        this.DestroyPlatforms();
    }

    void OnGameExit()
    {
        if (GameMain.GameMode != GameModes.Endless) return;

        this.StopAllCoroutines();

        this.DestroyPlatforms();
    }
}
