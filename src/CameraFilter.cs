/*
 * Exposes the most recently awakened instance statically; its blur and stop calls do nothing.
 */
using UnityEngine;

public class CameraFilter : MonoBehaviour
{
    public static CameraFilter instance = null;
    private void Awake()
    {
        instance = this;
    }

    public void DoBlurFocus()
    {
    }

    public void Stop()
    {
    }
}
