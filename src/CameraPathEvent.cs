/*
 * Drives the object animated by this object's camera path animator: the object starts hidden, is
 * shown (and optionally replayed) when the path starts, and is optionally hidden again when the
 * path finishes.
 */
using UnityEngine;

public class CameraPathEvent : MonoBehaviour 
{
    public bool ResetAnimateObject_Start;
    /// <summary>
    /// Defaults to true, so the animated object disappears at path end unless this is cleared in
    /// the inspector.
    /// </summary>
    public bool HideAnimateObject_Finish = true;

    private CameraPathBezierAnimator cameraPathBezierAnimator;
    private Animation                animateObject;
    
    private void Awake()
    {
        cameraPathBezierAnimator = this.gameObject.GetComponent<CameraPathBezierAnimator>();
        if (cameraPathBezierAnimator != null)
        {
            animateObject = cameraPathBezierAnimator.animationTarget.GetComponent<Animation>();

        }

        cameraPathBezierAnimator.AnimationFinished  +=  FinishCameraPath;
        cameraPathBezierAnimator.AnimationStarted   +=  StartCameraPath;

        if (animateObject != null)
        {
            // Hidden in Awake so it only appears once the path starts playing.
            animateObject.gameObject.SetActive(false);
        }
    }

    private void FinishCameraPath()
    {
        if (HideAnimateObject_Finish && animateObject != null)
        {
            animateObject.gameObject.SetActive(false);
        }
    }

    private void StartCameraPath()
    {
        if (animateObject != null)
        {
            animateObject.gameObject.SetActive(true);
        }

        if (ResetAnimateObject_Start && animateObject != null)
        {
            animateObject.Play();   
        }
    }
}
