// Stands in for the Curvy spline plug-in: a spline is the world-space polyline through its child control points.
using System.Collections.Generic;
using UnityEngine;

public class CurvySplineSegment : MonoBehaviour { }

public class CurvySplineBase : MonoBehaviour
{
    // Control points: children carrying CurvySplineSegment, in child order (read anew on each call).
    public List<CurvySplineSegment> Segments
    {
        get
        {
            List<CurvySplineSegment> list = new List<CurvySplineSegment>();
            for (int i = 0; i < transform.childCount; i++)
            {
                CurvySplineSegment s = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                if (s != null) list.Add(s);
            }
            return list;
        }
    }

    /// <summary>
    /// Here initialized only means at least two control points. There is no separate initialization
    /// step as in Curvy.
    /// </summary>
    public virtual bool IsInitialized { get { return Segments.Count >= 2; } }

    List<Vector3> Points()
    {
        List<Vector3> p = new List<Vector3>();
        foreach (CurvySplineSegment s in Segments) p.Add(s.transform.position);
        return p;
    }

    static float Length(List<Vector3> p)
    {
        float len = 0f;
        for (int i = 0; i + 1 < p.Count; i++) len += Vector3.Distance(p[i], p[i + 1]);
        return len;
    }

    float Length() { return Length(Points()); }

    /// <summary>
    /// Control points are joined by straight segments, and tf is a fraction of the total length.
    /// Curvy instead interpolates a curve through them, and its tf is not proportional to distance.
    /// </summary>
    Vector3 At(float tf, out Vector3 tangent)
    {
        List<Vector3> p = Points();
        tangent = transform.forward;
        if (p.Count == 0) return transform.position;
        if (p.Count == 1) return p[0];
        float d = Mathf.Clamp01(tf) * Length(p);
        for (int i = 0; ; i++)
        {
            float s = Vector3.Distance(p[i], p[i + 1]);
            if (s > 0f) tangent = (p[i + 1] - p[i]) / s;
            if (d <= s || i == p.Count - 2) return s > 0f ? Vector3.Lerp(p[i], p[i + 1], d / s) : p[i + 1];
            d -= s;
        }
    }

    public virtual Vector3 Interpolate(float tf) { Vector3 t; return At(tf, out t); }

    public virtual Vector3 GetTangent(float tf) { Vector3 t; At(tf, out t); return t; }

    public virtual float GetNearestPointTF(Vector3 point)
    {
        List<Vector3> p = Points();
        float len = Length(p), best = float.MaxValue, bestDist = 0f, acc = 0f;
        if (len <= 0f) return 0f;
        for (int i = 0; i + 1 < p.Count; i++)
        {
            Vector3 ab = p[i + 1] - p[i];
            float s = Vector3.Distance(p[i], p[i + 1]);
            float t = s > 0f ? Mathf.Clamp01(Vector3.Dot(point - p[i], ab) / (s * s)) : 0f;
            float d = (p[i] + ab * t - point).sqrMagnitude;
            if (d < best) { best = d; bestDist = acc + s * t; }
            acc += s;
        }
        return Mathf.Clamp01(bestDist / len);
    }

    // clamping is the game's CurvyClamping; its member name picks the mode.
    public virtual Vector3 MoveBy<T>(ref float tf, ref int direction, float distance, T clamping)
    {
        float len = Length();
        if (len > 0f) tf += direction * distance / len;
        string mode = clamping.ToString();
        if (mode == "Loop") tf -= Mathf.Floor(tf);
        else if (mode == "PingPong")
        {
            while (tf > 1f || tf < 0f)
            {
                tf = tf > 1f ? 2f - tf : -tf;
                direction = -direction;
            }
        }
        else tf = Mathf.Clamp01(tf);
        return Interpolate(tf);
    }
}

public class CurvySpline : CurvySplineBase { }
