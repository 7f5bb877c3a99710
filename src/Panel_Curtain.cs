/*
 * Letterbox bars for cutscenes. Showing the panel snaps both bars to their tween start positions,
 * and the static ComeOut replays both tweens from the beginning. The bars are looked up once in
 * OnStart and kept in static fields, so ComeOut needs no instance but does need OnStart to have
 * run.
 */
using UnityEngine;

public class CurtainBar 
{
    private TweenPosition tween;

    public CurtainBar(Transform t)
    {
        tween = t.GetComponent<TweenPosition>();
    }

    public void Show()
    {
        // The tween is disabled first so that it does not move the bar away from its start
        // position on later frames.
        tween.enabled = false;
        tween.transform.localPosition = tween.from;
    }

    public void Hide()
    {
        tween.enabled = true;
        tween.ResetToBeginning();
    }
}

public class CurtainPanel : IView
{
    private static CurtainBar topBar;
    private static CurtainBar bottomBar;

    public CurtainPanel()
    {
    }

    protected override void OnStart()
    {
        GameObject curtainPanel = GUIManager.instance.GetUIPrefab("CurtainPanel");
        if (curtainPanel == null) return;

        topBar = new CurtainBar(curtainPanel.transform.FindChild("Top"));
        bottomBar = new CurtainBar(curtainPanel.transform.FindChild("Bottom"));
    }
    protected override void OnShow()
    {
        topBar.Show();
        bottomBar.Show();
    }

    public static void ComeOut()
    {
        topBar.Hide();
        bottomBar.Hide();
    }

    protected override void OnHide()
    {
    }
    protected override void OnClick(GameObject sender)
    {
    }
}
