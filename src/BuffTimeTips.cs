/*
 * Shows a buff's remaining time on a bar and label. All fields are static, so the constructor must
 * run before InitTime and UpdateTime.
 */
using UnityEngine;

public class BuffTimeTips
{
    #region
    private static UISprite barSprite;
    private static UILabel timeLabel;
    private static UILabel nameLabel;
    private static GameObject buffObj;
    private static float maxDuration; 
    #endregion

    public BuffTimeTips(GameObject go)
    {
        buffObj = go;
        barSprite = go.GetChild<UISprite>("BarSprite");
        timeLabel = go.GetChild<UILabel>("TimeLabel");
        nameLabel = go.GetChild<UILabel>("NameLabel");
    }

    public static void InitTime(ItemID itemID,float duration)
    {
        maxDuration = duration;
        nameLabel.text = DataManager.instance.GetLocalization("Item_Name_" + itemID);
    }

    public static void UpdateTime(float duration)
    {
        // The bar fills with the elapsed share: with maxDuration 10 and 4 left, fill is 0.6 and
        // the label reads 4s, since the cast truncates 3.9 to 3.
        barSprite.fillAmount = (maxDuration - duration) / maxDuration;
        timeLabel.text = ((int)duration) + "s";
    }

    public void Show()
    {
        buffObj.SetActive(true);

    }

    public void Hide()
    {
        buffObj.SetActive(false);
    }
}
