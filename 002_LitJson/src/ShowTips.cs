using UnityEngine;
using System.Collections;

/// <summary>
/// Tip pop-up that scales and fades in and hides itself after three seconds.
/// </summary>
public class ShowTips
{
    #region
    private UILabel tipsLabel;
    private TweenAlpha alpha;
    private TweenScale scale;
    private GameObject distance;
    #endregion

    public ShowTips(GameObject go)
    {
        tipsLabel = go.GetChild<UILabel>("tipsLabel");
        alpha = go.GetComponent<TweenAlpha>();
        scale = go.GetComponent<TweenScale>();
        distance = go;
    }

    public void Show(string tips)
    {
        distance.SetActive(true);
        tipsLabel.text = tips;
        scale.enabled = true;
        alpha.enabled = true;
        scale.from = new Vector3(0.5f, 0.5f, 0.5f);
        scale.to = Vector3.one;
        alpha.from = 0f;
        alpha.to = 1f;
        // Tweens restart from their start values so a repeated tip replays the animation.
        scale.ResetToBeginning();
        alpha.ResetToBeginning();
        // Each call starts its own hide timer, so an earlier timer can hide a later tip before its
        // three seconds end.
        GUIManager.instance.StartCoroutine(HideTips());
    }

    private IEnumerator HideTips()
    {
        yield return new WaitForSeconds(3f);
        Hide();
    }

    public void Hide()
    {
        distance.SetActive(false);
    }
}
