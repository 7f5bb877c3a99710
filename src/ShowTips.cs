/*
 * Pops up a text tip. Show sets the text, replays a scale-up and fade-in from their starts, and
 * schedules Hide three seconds later on GUIManager's coroutine runner. The pending coroutine is
 * kept in hideTips between calls.
 */
using UnityEngine;
using System.Collections;

public class ShowTips
{
    #region
    private UILabel tipsLabel;
    private TweenAlpha alpha;
    private TweenScale scale;
    private GameObject tipsObject;
    private IEnumerator hideTips;
    #endregion

    public ShowTips(GameObject go)
    {
        tipsLabel = go.GetChild<UILabel>("tipsLabel");
        alpha = go.GetComponent<TweenAlpha>();
        scale = go.GetComponent<TweenScale>();
        tipsObject = go;
    }

    public void Show(string tips)
    {
        tipsObject.SetActive(true);
        tipsLabel.text = tips;
        scale.enabled = true;
        alpha.enabled = true;
        // Every Show restarts from half size and full transparency, so a tip that replaces another
        // replays the whole animation.
        scale.from = new Vector3(0.5f, 0.5f, 0.5f);
        scale.to = Vector3.one;
        alpha.from = 0f;
        alpha.to = 1f;
        scale.ResetToBeginning();
        alpha.ResetToBeginning();
        // An earlier tip's hide timer is stopped, so each tip shows its full three seconds.
        if (hideTips != null)
        {
            GUIManager.instance.StopCoroutine(hideTips);
        }
        hideTips = HideTips();
        GUIManager.instance.StartCoroutine(hideTips);
    }

    private IEnumerator HideTips()
    {
        yield return new WaitForSeconds(3f);
        Hide();
    }

    public void Hide()
    {
        tipsObject.SetActive(false);
    }
}
