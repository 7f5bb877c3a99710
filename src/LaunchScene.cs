/*
 * Runs a two-stage launch sequence. Show applies scene config, activates the scene, starts the
 * runner and camera paths and enables the scene camera. When finishPath ends, the runner's camera
 * takes over, finalPath plays and the curtain bars are released. When finalPath ends, the status
 * becomes Run, every path under this object is stopped and the scene is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaunchScene : MonoBehaviour 
{
    public static LaunchScene instance;

    public Camera             lookCamera;
    public CameraPathBezierAnimator  startRunnerPath;
    public CameraPathBezierAnimator  startCameraPath;
    public CameraPathBezierAnimator  finishPath;
    public CameraPathBezierAnimator  finalPath;

    private List<CameraPathBezierAnimator> pathList = new List<CameraPathBezierAnimator>();

    private void Awake()
    {
        instance = this;
        finishPath.AnimationFinished += OnFinishPath;
        finalPath.AnimationFinished += OnFinalPath;

        pathList = GameKitUtility.GetRecursivelyComponents<CameraPathBezierAnimator>(transform);
    }
    
    public void Show()
    {
        SceneConfig sceneConfig = this.gameObject.GetComponent<SceneConfig>();
        if (sceneConfig != null) sceneConfig.InitConfig();

        this.gameObject.SetActive(true);
        startRunnerPath.Play();
        startCameraPath.Play();
        lookCamera.enabled = true;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        lookCamera.enabled = false;
    }

    private void OnFinalPath()
    {
        GameMain.SetStatus(GameStatuses.Run);
        foreach (CameraPathBezierAnimator item in pathList)
        {
            item.Stop();
        }
        Hide();
    }

    private void OnFinishPath()
    {
        // The scene camera is turned off before ShowCamera so that only the runner camera renders
        // during finalPath.
        lookCamera.enabled = false;
        RunnerController.instance.ShowCamera();
        finalPath.Play();
        CurtainPanel.ComeOut();
    }
}
