/*
 * Shows the results of an endless run, all read from DataManager's running gamer: gold, distance,
 * score, bonus score, reward gold, and the reward item's count and icon. OnStart binds the labels
 * from the panel prefab, and OnShow fills them each time the panel appears. Every button handled
 * here hides the panel and sets the game status to Ready.
 */
using UnityEngine;

public class EndlessRecordPanel : IView
{
    #region
    private UILabel scoreLabel;
    private UILabel goldLabel;
    private UILabel distanceLabel;
    private UILabel addScoreLabel;
    private UILabel rewardGoldLabel;
    private UILabel rewardItemLabel;
    private UISprite rewardItemIcon;
    #endregion

    public EndlessRecordPanel()
	{
		
	}

	protected override void OnStart ()
    {
        GameObject recordPanel = GUIManager.instance.GetUIPrefab("EndlessRecordPanel");
        if (recordPanel == null)
        {
            return;
        }

        scoreLabel      = recordPanel.GetChild<UILabel>("ScoreLabel");
        goldLabel       = recordPanel.GetChild<UILabel>("GoldLabel");
        distanceLabel   = recordPanel.GetChild<UILabel>("DistanceLabel");
        addScoreLabel   = recordPanel.GetChild<UILabel>("ScoreAddLabel");
        rewardGoldLabel = recordPanel.GetChild<UILabel>("rewardGoldLabel");
        rewardItemLabel = recordPanel.GetChild<UILabel>("rewardItemLabel");
        rewardItemIcon  = recordPanel.GetChild<UISprite>("rewardItemIcon");

    }
	
	protected override void OnShow ()
    {
        goldLabel.text = DataManager.instance.RunningGamer.GetGold().ToString();
        distanceLabel.text = DataManager.instance.RunningGamer.GetDistance().ToString();
        scoreLabel.text = DataManager.instance.RunningGamer.GetScore().ToString();
        // The localized AddScore text is used as a format string, with the bonus score as its
        // single argument.
        addScoreLabel.text = string.Format(DataManager.instance.GetLocalization("AddScore"), DataManager.instance.RunningGamer.GetAddScore());
        rewardGoldLabel.text = "×" + DataManager.instance.RunningGamer.GetRewardGold().ToString();
        // The reward item is used without a null check. Its count follows a multiplication sign,
        // and its ItemID is appended to Item_Icon_ to pick the icon sprite.
        Item rewardItem = DataManager.instance.RunningGamer.GetRewardItem();
        rewardItemLabel.text = "×" + rewardItem.count;
        rewardItemIcon.spriteName = "Item_Icon_" + rewardItem.ItemID;
    }
	
	protected override void OnHide ()
    {
		
	}

    protected override void OnClick(GameObject sender)
    {
        if (sender.name == "Btn_Close")
        {
            OnClickCloseBtn();
        }
        else if (sender.name == "Btn_Reset")
        {
            OnClickResetBtn();
        }
        else if (sender.name == "Btn_Relive")
        {
            OnClickResetBtn();
        }
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("EndlessRecordPanel");
        GameMain.SetStatus(GameStatuses.Ready);
    }

    private void OnClickUpgradeBtn()
    {
        GUIManager.instance.ShowView("PlayerPanel");
    }

    private void OnClickResetBtn()
    {
        GUIManager.instance.HideView("EndlessRecordPanel");
        GameMain.SetStatus(GameStatuses.Ready);
    }
}
