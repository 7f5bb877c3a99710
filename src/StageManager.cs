/*
 * Platform manager for stage mode. It registers handlers for six game statuses, and each handler
 * does nothing outside GameModes.Stage. Run activates the selected stage, checks platforms and
 * starts the runner. Dead and Success stop coroutines and the runner. Exit and Ready tear the
 * platforms down, and Relive revives the runner. GetStepPlatform picks the platform for each step
 * loaded by LoadSteps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StageManager : PlatformManager
{
    public static StageManager instance;

    // Use this for initialization
    void Start()
    {
        instance = this;

        // 为游戏状态添加平台管理器处理事件
        GameMain.RegisterStatusHandler(GameStatuses.Run, OnGameRun, -1000);
        GameMain.RegisterStatusHandler(GameStatuses.Ready, OnGameReady);
        GameMain.RegisterStatusHandler(GameStatuses.Relive, OnGameRelive);
        GameMain.RegisterStatusHandler(GameStatuses.Dead, OnGameDead);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, OnGameExit, 1000);
        GameMain.RegisterStatusHandler(GameStatuses.Success, OnGameSuccess, 1000);

        // base.Start runs after instance is set and the handlers are registered.
        base.Start();
    }

    // 读取游戏步数
    public override void LoadSteps()
    {
        stepList = StagePlatformData.GetStageSteps(DataManager.instance.SelectStage);
    }

    // 得到指定步数的平台
    protected override int GetStepPlatform(int step)
    {
        StagePlatformDataEntry stagePlatformData = DataManager.instance.stagePlatformData.GetData(new KeyValuePair<int, int>(DataManager.instance.SelectStage, step));

        // After the guide, a random platform is taken from the step's normal list, and an empty
        // list gives ElementAtOrDefault's 0. During the guide, the first guide platform in the
        // step's list is used. If there is none, the guide is marked passed and the list's first
        // entry is returned, which needs a non-empty list.
        if (DataManager.instance.IsPassGuide())
        {
            List<int> normalPlatforms = StagePlatformData.GetNormalPlatforms(DataManager.instance.SelectStage, step);
            int randIndex = UnityEngine.Random.Range(0, normalPlatforms.Count);
            return normalPlatforms.ElementAtOrDefault(randIndex);
        }
        else
        {
            // 找到guide平台出现
            foreach (var pid in stagePlatformData.PlatformList)
            {
                if (PlatformData.IsGuide(pid))
                {
                    return pid;
                }
            }

            DataManager.instance.PassGuide();
        }


        // 返回平台列表中的第一个平台
        return stagePlatformData.PlatformList.First();
    }

    // 游戏退出
    void OnGameExit()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

        // 销毁平台，停止协程
        StopAllCoroutines();
        DestroyPlatforms();
        GameMain.SetStatus(GameStatuses.Ready);
    }

    // 游戏失败
    void OnGameDead()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

        // 停止协程，停止跑动
        StopAllCoroutines();
        RunnerController.instance.Stop();
    }

    // 游戏成功
    void OnGameSuccess()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

        // 停止协程，停止跑动
        StopAllCoroutines();
        RunnerController.instance.Stop();
    }

    // 游戏开始
    void OnGameRun()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

		DataManager.instance.ActiveStage(DataManager.instance.SelectStage);

        CheckPlatforms(0);

		RunnerController.instance.ShowCamera();
		RunnerController.instance.Begin();

	    InFirstPlatform();
    }

    // 游戏准备
    void OnGameReady()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

        // 销毁平台，停止协程
        StopAllCoroutines();
        DestroyPlatforms();
    }

    // 游戏复活
    void OnGameRelive()
    {
        if (GameMain.GameMode != GameModes.Stage)
        {
            return;
        }

        RunnerController.instance.Relive();
    }
}
