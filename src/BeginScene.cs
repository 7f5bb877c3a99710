/*
 * Plays an opening camera sequence. Show applies this scene's fog and skybox settings, activates
 * the scene and its camera, and starts the runner and camera paths. When the end path finishes,
 * the game status moves to LaunchMovie and every path animator found under this object is stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeginScene : MonoBehaviour 
{
    public static BeginScene instance;

    public Camera             lookCamera;
    public CameraPathBezierAnimator  startRunnerPath;
    public CameraPathBezierAnimator  startCameraPath;
    public CameraPathBezierAnimator  endPath;

    private List<CameraPathBezierAnimator> pathList = new List<CameraPathBezierAnimator>();

    private void Awake()
    {
        instance = this;
        endPath.AnimationFinished += OnFinishPath;

        // The list is collected once in Awake, so animators added under this object later are not
        // stopped by OnFinishPath.
        pathList = GameKitUtility.GetRecursivelyComponents<CameraPathBezierAnimator>(transform);
    }

    private void OnFinishPath()
    {
        GameMain.SetStatus(GameStatuses.LaunchMovie);
        foreach (CameraPathBezierAnimator item in pathList)
        {
            item.Stop();
        }
    }

    public void Show()
    {
        SceneConfig sceneConfig = this.gameObject.GetComponent<SceneConfig>();
        if (sceneConfig != null) sceneConfig.InitConfig();

        this.gameObject.SetActive(true);
        lookCamera.enabled = true;
        startRunnerPath.Play();
        startCameraPath.Play();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        lookCamera.enabled = false;
    }
}
