/*
 * Drives the scene side of each game status: the show scene, the begin and launch movie scenes,
 * and the runner's stop, relive and position. A per-frame coroutine counts run distance; it starts
 * on Run and Relive and ends through StopAllCoroutines in the other handlers. PlayEndless prepares
 * the first platform and then moves the game into a movie status.
 */
using UnityEngine;
using System.Collections;

public class GameManager : IManager
{
    public GameObject coinCameraPrefab;

    public Vector3 posStart = new Vector3(0.0f, 40.0f, 0.0f);

    public static GameManager instance;

    void Start()
    {
        instance = this;

        // Unlike EndlessManager and GUIManager, each handler here is registered with an extra
        // argument of -900.
        GameMain.RegisterStatusHandler(GameStatuses.Ready, OnGameReady, -900);
        GameMain.RegisterStatusHandler(GameStatuses.Run, OnGameRun, -900);
        GameMain.RegisterStatusHandler(GameStatuses.Dead, OnGameDead, -900);
        GameMain.RegisterStatusHandler(GameStatuses.Relive, OnGameRelive, -900);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, OnGameExit, -900);
        GameMain.RegisterStatusHandler(GameStatuses.BeginMovie, OnGameBeginMovie, -900);
        GameMain.RegisterStatusHandler(GameStatuses.LaunchMovie, OnGameLaunchMovie, -900);
        GameMain.RegisterStatusHandler(GameStatuses.Success, OnGameSuccess, -900);

        InitCoinCamera();

        this.IsLoadComplete = true;
    }

    private void InitCoinCamera()
    {
        GameObject go = GameObject.Instantiate(coinCameraPrefab) as GameObject;

        go.name = coinCameraPrefab.name;

        go.transform.localRotation = Quaternion.identity;

        go.transform.localScale = Vector3.one;
    }

    void OnGameReady()
    {
        // A run left from the pause menu reaches Ready without Exit, so its distance counting stops here.
        this.StopAllCoroutines();

        ShowScene.instance.Show();

        ShowScene.instance.ShowPlayer(DataManager.instance.SelectPlayer);

        RunnerController.instance.transform.position = Vector3.zero;

        RunnerController.instance.Stop();
    }

    void OnGameRun()
    {
        if (GameMain.GameMode == GameModes.Stage)
        {
            RunnerController.instance.InitPlane();
        }

        // Distance counting starts on Run and restarts on Relive; Ready, Dead, Success and Exit stop
        // it through StopAllCoroutines.
        this.StartCoroutine(UpdatePerDistance());

        ShowScene.instance.Hide();
    }

    void OnGameRelive()
    {
        ReliveGamer();

        ShowScene.instance.Hide();
    }

    void OnGamePause()
    {
        Time.timeScale = 0.0f;

        StopAllCoroutines();

        RunnerController.instance.Stop();

        ShowScene.instance.Hide();
    }

    void OnGameDead()
    {
        this.StopAllCoroutines();

        RunnerController.instance.Stop();

        ShowScene.instance.Hide();
    }

    void OnGameSuccess()
    {
        this.StopAllCoroutines();

        RunnerController.instance.Stop();

        ShowScene.instance.Hide();
    }

    void OnGameLaunchMovie()
    {
        ShowScene.instance.Hide();

        BeginScene.instance.Hide();

        LaunchScene.instance.Show();
    }

    void OnGameBeginMovie()
    {
        ShowScene.instance.Hide();

        BeginScene.instance.Show();
    }

    void OnGameExit()
    {
        this.StopAllCoroutines();

        RunnerController.instance.Stop();

        ShowScene.instance.Hide();
    }

    void ReliveGamer()
    {
        // Invincibility is added before the runner is revived. Distance counting, which Dead
        // stopped, then starts again.
        RunnerController.instance.buffList.AddBuff<InvincibleExBuff>();

        RunnerController.instance.Relive();

        this.StartCoroutine(UpdatePerDistance());
    }

    IEnumerator UpdatePerDistance()
    {
        while (true)
        {
            // Distance grows only while a gamer record exists and the runner is moving; at speed
            // 25 and a 0.02 s frame, that adds 0.5 per frame.
            if (DataManager.instance.RunningGamer != null && RunnerController.instance.running)
            {
                DataManager.instance.RunningGamer.AddDistance(DataManager.instance.GetSpeed() * Time.deltaTime);
            }

            // Yielding 0 waits one frame, so the loop runs once per frame until StopAllCoroutines
            // ends it.
            yield return 0;
        }
    }

    public void PlayEndless()
    {
        RunnerController.instance.InitPlane();
        // Step 0 is not among the spawned steps, so nothing is dropped and step 1 is spawned,
        // ready for the Run status.
        EndlessManager.instance.CheckPlatforms(0);

        // A first game goes through the begin movie; any other goes through the launch movie.
        if (DataManager.instance.IsFirstGame())
        {
            DataManager.instance.SetPlayGame();
            GameMain.SetStatus(GameStatuses.BeginMovie);
        }
        else
        {
            GameMain.SetStatus(GameStatuses.LaunchMovie);
        }
    }

    public void PlayStage()
    {

    }
}
