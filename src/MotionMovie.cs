/*
 * Moves the runner along a movie path, then returns it to normal running: at path end the
 * animation target is cleared, running resumes, and the runner is inserted into the spline found
 * for its position, if there is one.
 */
using UnityEngine;

public class MotionMovie : MonoBehaviour 
{
    public CameraPathBezierAnimator moviePath;

    public void Motion()
    {
        // Handlers from an earlier call are removed first, so each fires once per animation.
        moviePath.AnimationStarted -= BeginMovePath;
        moviePath.AnimationFinished -= EndMovePath;
        moviePath.AnimationStarted += BeginMovePath;
        moviePath.AnimationFinished += EndMovePath;

        moviePath.animationTarget = RunnerController.instance.transform;

        moviePath.Play();
    }

    /// <summary>
    /// Empty hook for subclasses, called when the movie path starts.
    /// </summary>
    public virtual void BeginMovePath()
    { 
    
    }

    public virtual void EndMovePath()
    {
        moviePath.Stop();

        moviePath.animationTarget = null;

        RunnerController.instance.running = true;

        CurvySpline spline = PlatformManager.CurPlatformManager.CalSpline(RunnerController.instance.transform);
        if (spline == null) return;
        RunnerController.instance.InsertSpline(spline);
    }
}
