// Stands in for the Camera Path plug-in: a path through its child control points and an animator moving a target along it.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathBezier : MonoBehaviour
{
    public Transform target;

    // Position and direction at fraction k (0..1) of the polyline through the children's world positions.
    internal bool Sample(float k, out Vector3 pos, out Vector3 dir)
    {
        List<Vector3> p = new List<Vector3>();
        for (int i = 0; i < transform.childCount; i++) p.Add(transform.GetChild(i).position);
        pos = transform.position;
        dir = Vector3.zero;
        if (p.Count == 0) return false;
        pos = p[0];
        float len = 0f;
        for (int i = 0; i + 1 < p.Count; i++) len += Vector3.Distance(p[i], p[i + 1]);
        float d = Mathf.Clamp01(k) * len;
        for (int i = 0; i + 1 < p.Count; i++)
        {
            float s = Vector3.Distance(p[i], p[i + 1]);
            if (s <= 0f) continue;
            dir = (p[i + 1] - p[i]) / s;
            pos = Vector3.Lerp(p[i], p[i + 1], d / s);
            if (d <= s) break;
            d -= s;
        }
        return true;
    }
}

public class CameraPathBezierAnimator : MonoBehaviour
{
    public delegate void AnimationStartedEventHandler();
    public delegate void AnimationFinishedEventHandler();
    public event AnimationStartedEventHandler AnimationStarted;
    public event AnimationFinishedEventHandler AnimationFinished;

    public Transform animationTarget;
    public float pathTime = 10f;

    float mTime;
    bool mPlaying;

    public void Play()
    {
        mTime = 0f;
        mPlaying = true;
        if (AnimationStarted != null) AnimationStarted();
        Apply();
    }

    public void Stop() { mPlaying = false; }

    void Update()
    {
        if (!mPlaying) return;
        mTime += Time.deltaTime;
        bool end = mTime >= pathTime - 1e-4f;
        Apply();
        if (!end) return;
        mPlaying = false;
        if (AnimationFinished != null) AnimationFinished();
    }

    void Apply()
    {
        CameraPathBezier path = GetComponent<CameraPathBezier>();
        Vector3 pos, dir;
        if (animationTarget == null || path == null) return;
        if (!path.Sample(pathTime > 0f ? mTime / pathTime : 1f, out pos, out dir)) return;
        animationTarget.position = pos;
        if (path.target != null) animationTarget.LookAt(path.target);
        else if (dir != Vector3.zero) animationTarget.rotation = Quaternion.LookRotation(dir);
    }
}
