/*
 * Intro sequence. Show enables the scene camera, plays the camera path and places the runner at
 * runnerPos. When the camera path ends, the runner's camera takes over and the runner path plays;
 * when that ends, both paths stop and the status becomes Run.
 */
using UnityEngine;

public class StartScene : MonoBehaviour 
{
    public static StartScene instance;

    public Transform runnerPos;

    public Camera             lookCamera;
    public CameraPathBezierAnimator  cameraPath;
    public CameraPathBezierAnimator  runnerPath;
    
    private void Awake()
    {
        instance = this;
        cameraPath.AnimationFinished += FinishCameraPath;
        runnerPath.AnimationFinished += FinishRunnerPath;
    }

    public void Show()
    {
        lookCamera.enabled = true;
        cameraPath.Play();
        RunnerController.instance.transform.position = runnerPos.position;
        RunnerController.instance.transform.rotation = runnerPos.rotation;
    }

    private void FinishCameraPath()
    {
        lookCamera.enabled = false;
        RunnerController.instance.ShowCamera();
        runnerPath.Play(); 
    }

    private void FinishRunnerPath()
    {
        cameraPath.Stop();
        runnerPath.Stop();
        GameMain.SetStatus(GameStatuses.Run);
    }
}
