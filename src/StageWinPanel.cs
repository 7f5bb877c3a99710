/*
 * Result view for a won stage. OnStart caches the stage, gold and score labels and up to three
 * star objects, keyed 1 to 3. OnShow shows DataManager's SelectStage and calls UpdateScore before
 * reading the running gamer's gold and score. It then turns on each star whose number is at most
 * the stage's objectiveCurStar. OK and Close both hide the view and set the status to Exit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 游戏胜利panel
/// </summary>
public class StageWinPanel : IView
{
    private UILabel stageLabel;
    private UILabel goldLabel;
    private UILabel scoreLabel;

    /// <summary>
    /// Keyed by the star's 1-based number from its name, star1 to star3; missing stars are left
    /// out.
    /// </summary>
    private Dictionary<int, GameObject> starDic = new Dictionary<int, GameObject>();

    public StageWinPanel()
    {
    }

    protected override void OnStart()
    {
        GameObject go = GUIManager.instance.GetUIPrefab("StageWinPanel");

        if (go == null)
        {
            return;
        }

        stageLabel = GameKitUtility.GetChild<UILabel>(go, "StageLabel");

        Transform starParent = go.transform.FindChild("Stars");

        if (starParent != null)
        {
            for (int i = 1; i <= 3; ++i)
            {
                Transform tran = starParent.FindChild("star" + i);

                if (tran == null)
                {
                    continue;
                }

                starDic.Add(i, tran.gameObject);
            }
        }

        goldLabel = GameKitUtility.GetChild<UILabel>(go, "GoldLabel");
        scoreLabel = GameKitUtility.GetChild<UILabel>(go, "ScoreLabel");

    }

    protected override void OnShow()
    {
        stageLabel.text = DataManager.instance.SelectStage.ToString();

        // Gold and score come from the current run's gamer; UpdateScore sets the score first.
        DataManager.instance.UpdateScore();
        goldLabel.text = DataManager.instance.RunningGamer.GetGold().ToString();
        scoreLabel.text = DataManager.instance.RunningGamer.GetScore().ToString();
        
        ShowStars();
    }

    private void ShowStars()
    {
        Stage stage = DataManager.instance.GetStage(DataManager.instance.SelectStage);

        // With no Stage record, the stars keep the state they had before.
        if (stage == null)
        {
            return;
        }

        foreach (KeyValuePair<int, GameObject> pair in starDic)
        {
            // With objectiveCurStar 2, star1 and star2 show and star3 hides; with 0, all three
            // hide.
            pair.Value.SetActive(stage.objectiveCurStar >= pair.Key);
        }
    }

    protected override void OnHide()
    {

    }

    protected override void OnClick(GameObject sender)
    {
        if (sender.name.Equals("OkBtn"))
        {
            OnClickOkBtn();
        }
        else if (sender.name.Equals("CloseBtn"))
        {
            OnClickCloseBtn();
        }
    }

    private void OnClickOkBtn()
    {
        GUIManager.instance.HideView("StageWinPanel");
        GameMain.SetStatus(GameStatuses.Exit);
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("StageWinPanel");
        GameMain.SetStatus(GameStatuses.Exit);
    }
}
