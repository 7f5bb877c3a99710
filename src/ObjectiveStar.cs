/*
 * Animates a star in and out. Show activates it and tweens it between the come-in transforms. A
 * coroutine run on GUIManager retargets the same tween to the come-out transforms two seconds
 * later. Hide deactivates the star and disables the tween.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveStar
{
    #region
    private GameObject              star;
    private TweenTransform          tween;
    private Transform               comeInFrom;
    private Transform               comeInTo;
    private Transform               comeOutFrom;
    private Transform               comeOutTo;
    #endregion

    public ObjectiveStar(GameObject go,Transform inFrom,Transform inTo,Transform outFrom,Transform outTo)
    {
        star                = go;
        tween               = go.GetComponent<TweenTransform>();
        comeInFrom          = inFrom;
        comeInTo            = inTo;
        comeOutFrom         = outFrom;
        comeOutTo           = outTo;   
    }

    private void ComeIn()
    {
        tween.enabled = true;
        tween.from = comeInFrom;
        tween.to = comeInTo;
        // ResetToBeginning restarts the tween from the new start point even if it has run before.
        tween.ResetToBeginning();
        GUIManager.instance.StartCoroutine(ComeOut());
    }

    /// <summary>
    /// This reuses the one tween, so after the delay the come-out motion replaces the come-in
    /// motion.
    /// </summary>
    private IEnumerator ComeOut()
    {
        yield return new WaitForSeconds(2f);
        tween.enabled = true;
        tween.from = comeOutFrom;
        tween.to = comeOutTo;
        tween.ResetToBeginning();
    }

    public void Show()
    {
        star.SetActive(true);
        ComeIn();
    }

    public void Hide()
    {
        star.SetActive(false);
        tween.enabled = false;
    }
}
