/*
 * MotionMovie variant that flies a separate camera along a Bezier path during the move.
 * BeginMovePath aims the path at the runner, animates lookCamera and swaps it in for the runner
 * camera. EndMovePath stops the path and restores the runner camera before the base ending runs.
 */
using UnityEngine;

public class MotionMovieWithCamera : MotionMovie
{
    public Camera lookCamera;
    public CameraPathBezierAnimator cameraPath;
    private CameraPathBezier cameraPathBezier;
    
    private void Awake()
    {
        cameraPathBezier = cameraPath.gameObject.GetComponent<CameraPathBezier>();
    }
    /// <summary>
    /// 操控动画
    /// </summary>
    public override void BeginMovePath()
    {
        base.BeginMovePath();
        cameraPathBezier.target = RunnerController.instance.transform;

        cameraPath.animationTarget = lookCamera.transform;
        cameraPath.Play();
        lookCamera.enabled = true;
        RunnerController.instance.HideCamera();
    }

    public override void EndMovePath()
    {
        cameraPath.Stop();
        lookCamera.enabled = false;
        cameraPathBezier.target = null;
        RunnerController.instance.ShowCamera();
        base.EndMovePath();
    }
}
