/*
 * Shows a pop-up for a gained item. The constructor binds one sprite and two tweens into static
 * fields, so every instance and every Play call drive the object built last. Play swaps the
 * sprite, restarts both tweens from their start and hides the object a second later. Play never
 * activates the object; only Show does.
 */
using UnityEngine;
using System.Collections;

public class BuffGiftTips
{
    #region
    private static UISprite nameSprite;
    private static GameObject buffObj;

    private static TweenTransform tweenTransform;
    private static TweenScale tweenScale;
    #endregion

    public BuffGiftTips(GameObject go)
    {
        buffObj = go;
        nameSprite = go.GetChild<UISprite>("NameSprite");
        tweenTransform = nameSprite.transform.GetComponent<TweenTransform>();
        tweenScale = nameSprite.transform.GetComponent<TweenScale>();
    }

    public void Show()
    {
        buffObj.SetActive(true);
    }

    public void Hide()
    {
        buffObj.SetActive(false);
    }

    private static IEnumerator HideTips()
    {
        yield return new WaitForSeconds(1f);
        buffObj.SetActive(false);
    }

    public static void Play(ItemID itemID)
    {
        // The sprite is picked by the item ID's text, so each item needs a sprite of exactly that
        // name.
        nameSprite.spriteName = itemID.ToString();
        nameSprite.MakePixelPerfect();
        tweenTransform.enabled = true;
        tweenScale.enabled = true;
        tweenScale.from = new Vector3(0.5f,0.5f,0.5f);
        tweenScale.to = Vector3.one;
        tweenTransform.ResetToBeginning();
        tweenScale.ResetToBeginning();
        GUIManager.instance.StartCoroutine(HideTips());
    }
}
