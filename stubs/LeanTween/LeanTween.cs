// Stands in for the LeanTween plug-in: local move and local rotate-around tweens run on scaled engine frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject go;
    internal float time, passed;
    internal Action<float> apply;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Runner runner;

    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (d.go == null) { tweens.Remove(d); continue; }
                d.passed += Time.deltaTime;
                float f = d.passed < d.time - 1e-4f ? d.passed / d.time : 1f;
                d.apply(f);
                if (f < 1f) continue;
                tweens.Remove(d);
                if (d.onComplete != null) d.onComplete();
            }
        }
    }

    static LTDescr Add(GameObject go, float time, Action<float> apply)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<Runner>();
        LTDescr d = new LTDescr { go = go, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = t.localPosition;
        return Add(go, time, f => t.localPosition = f >= 1f ? to : Vector3.Lerp(from, to, f));
    }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        Transform t = go.transform;
        Quaternion from = t.localRotation;
        return Add(go, time, f => t.localRotation = from * Quaternion.AngleAxis(degrees * f, axis));
    }
}
