// Stands in for the NGUI plug-in: widgets, panels, buttons, taps, tweens, event delegates, ByteReader.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
    /// <summary>
    /// Does nothing in this stub. NGUI resizes the widget to the pixel size of its sprite or
    /// texture.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Pressed = 2 }
    public State state;
    /// <summary>
    /// Only records the state and ignores immediate. NGUI's version also changes the button's tint
    /// to that state's colour.
    /// </summary>
    public void SetState(State state, bool immediate) { this.state = state; }
}

public class UIButton : UIButtonColor { }

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public static VoidDelegate onClick;
    static bool tapping;

    // No UI layout exists, so only a tap being dispatched counts as over the UI.
    public static bool Raycast(Vector3 screenPos) { return tapping; }

    public static void Tap(GameObject go)
    {
        tapping = true;
        try
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            if (onClick != null) onClick(go);
        }
        finally { tapping = false; }
    }
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    /// <summary>
    /// Holds only a code callback. NGUI's EventDelegate can also name a target and method, which it
    /// serializes. Here a deserialized delegate has no callback and does nothing.
    /// </summary>
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate d = list[i];
            if (d != null)
            {
                d.Execute();
                if (i >= list.Count) break;
                if (list[i] != d) continue;
            }
            ++i;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return mCallback == null;
        if (obj is Callback) return Equals(mCallback, obj);
        EventDelegate d = obj as EventDelegate;
        return d != null && Equals(mCallback, d.mCallback);
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    List<EventDelegate> mTemp;

    /// <summary>
    /// Plays once, linearly and with no delay. NGUI's tweener also applies its style (once, loop,
    /// ping-pong), start delay and animation curve.
    /// </summary>
    void Update()
    {
        mFactor += (duration > 0f ? 1f / duration : 1000f) * Time.unscaledDeltaTime;
        if (duration == 0f || mFactor > 1f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            // Delegates run from a copy; those not removed meanwhile stay registered, as in NGUI.
            mTemp = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(mTemp);
            foreach (EventDelegate d in mTemp) AddOnFinished(d);
            mTemp = null;
        }
        else Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate del) { if (del != null && !onFinished.Contains(del)) onFinished.Add(del); }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
        if (mTemp != null) mTemp.Remove(del);
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(mFactor, false);
    }

    void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool fin) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool fin) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool fin) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float f, bool fin)
    {
        float a = Mathf.Lerp(from, to, f);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { w.alpha = a; return; }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = a;
    }
}

public class TweenTransform : UITweener
{
    public Transform from, to;

    protected override void OnUpdate(float f, bool fin)
    {
        if (from == null || to == null) return;
        Vector3 pos = Vector3.Lerp(from.position, to.position, f);
        Quaternion rot = Quaternion.Slerp(from.rotation, to.rotation, f);
        Vector3 scale = Vector3.Lerp(from.localScale, to.localScale, f);
        transform.position = pos;
        transform.rotation = rot;
        transform.localScale = scale;
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform t = go.GetComponent<TweenTransform>();
        if (t == null) t = go.AddComponent<TweenTransform>();
        t.from = from;
        t.to = to;
        t.duration = duration;
        t.enabled = true;
        t.ResetToBeginning();
        return t;
    }
}

public class ByteReader
{
    readonly string mText;

    public ByteReader(TextAsset asset) { mText = asset != null ? asset.text : ""; }

    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (string raw in (mText ?? "").TrimStart('\uFEFF').Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0 || eq == line.Length - 1) continue;
            dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}
