/*
 * Draws progress toward a target. ShowTarget sets the number and clears the bar and star.
 * ShowSliderValue fills the bar with a fraction and shows the star once that fraction reaches 1.
 */
using UnityEngine;

public class ObjectiveBar
{
    #region
    private UISprite barSprite;
    private UISprite starSprite;
    private UILabel targetLabel;
    #endregion

    public ObjectiveBar(GameObject go)
    {
        barSprite = go.GetChild<UISprite>("Bar");
        starSprite = go.GetChild<UISprite>("Star");
        targetLabel = go.GetChild<UILabel>("TargetLabel");
    }

    public void ShowSliderValue(float value)
    {
        barSprite.fillAmount = value;
        starSprite.gameObject.SetActive(value >= 1f);
    }

    public void ShowTarget(int target)
    {
        targetLabel.text = target.ToString();
        barSprite.fillAmount = 0f;
        starSprite.gameObject.SetActive(false);
    }
}
