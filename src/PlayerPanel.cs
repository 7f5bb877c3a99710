/*
 * Shows the selected character's current level and, when it can still rise, the next level, using
 * two PlayerLevelPage objects built over child pages of the panel prefab. OnStart finds the pages,
 * the two buy buttons and the price label, and subscribes RefreshPlayer to the UpgradePlayer
 * event, so the panel redraws both on show and after each upgrade. Clicks are dispatched by the
 * sender's name to open a recharge for a full level or for the next single level, or to hide the
 * panel.
 */
using UnityEngine;

public class PlayerPanel : IView
{
    private PlayerLevelPage curLevelPage;
    private PlayerLevelPage nextLevelPage;

    public GameObject FullLevelBtn;
    public GameObject UpgradeBtn;

    private UILabel priceLabel;

    public PlayerPanel()
    {
        this.layer = UILayer.Normal;
    }

	protected override void OnStart()
	{
        GameObject prefab = GUIManager.instance.GetUIPrefab("PlayerPanel");
        if (prefab == null)
        {
            return;
        }

        this.curLevelPage = new PlayerLevelPage(prefab.transform.FindChild("CurLevelPage").gameObject);
        this.nextLevelPage = new PlayerLevelPage(prefab.transform.FindChild("NextLevelPage").gameObject);
        if (this.curLevelPage == null || this.nextLevelPage == null)
        {
            return;
        }

        this.FullLevelBtn = GameKitUtility.FindRecursively(prefab.transform, "FullLevelBtn").gameObject;
        this.UpgradeBtn = GameKitUtility.FindRecursively(prefab.transform, "UpgradeBtn").gameObject;

        this.priceLabel = GameKitUtility.GetChild<UILabel>(prefab, "PriceLabel");

        // Registered only when the prefab and both pages were found; if OnStart returns early the
        // panel is not redrawn on upgrades.
        GameMain.RegisterGameEvent(GameEvent.UpgradePlayer, this.RefreshPlayer);
    }

    protected override void OnShow()
    {
        this.RefreshPlayer();
    }

    private void RefreshPlayer()
    {
        int curLevel = DataManager.instance.GetPlayerLevel(DataManager.instance.SelectPlayer);
        // Level 0 is treated like level 5: both hide the buy buttons and the next-level page, so
        // OnClickUpgradeBtn is only reachable for levels 1 to 4.
        if (curLevel == 0 || curLevel == 5)
        {
            this.FullLevelBtn.SetActive(false);
            this.UpgradeBtn.SetActive(false);
            this.nextLevelPage.ClosePage();
        }
        else
        {
            this.FullLevelBtn.SetActive(true);
            this.UpgradeBtn.SetActive(true);
            this.nextLevelPage.RefreshPage(DataManager.instance.SelectPlayer, curLevel + 1);
        }

        this.curLevelPage.RefreshPage(DataManager.instance.SelectPlayer, curLevel);

        // Maps the current level to the purchase for the following one, e.g. level 2 gives
        // Upgrade3Level; levels 0 and 5 keep None, and if the recharge table has no entry for the
        // id the price label is cleared.
        RechargeID rid = RechargeID.None;
        switch (curLevel)
        {
            case 1:
                rid = RechargeID.Upgrade2Level;
                break;
            case 2:
                rid = RechargeID.Upgrade3Level;
                break;
            case 3:
                rid = RechargeID.Upgrade4Level;
                break;
            case 4:
                rid = RechargeID.Upgrade5Level;
                break;
        }

        RechargeDataEntry data = DataManager.instance.rechargeData.GetData((int)rid);
        if (data != null)
        {
            string content = DataManager.instance.GetLocalization("RMB_Num");
            // RMB_Num is a localized format string whose first placeholder receives the entry's
            // RMB value.
            this.priceLabel.text = string.Format(content, data.RMB);
        }
        else
        {
            this.priceLabel.text = string.Empty;
        }
    }

	protected override void OnHide()
	{
	}

	protected override void OnClick(GameObject sender)
	{
        if (sender.name == "FullLevelBtn")
        {
            this.OnClickFullLevelBtn();
        }
        else if (sender.name == "UpgradeBtn")
        {
            this.OnClickUpgradeBtn();
        }
        else if (sender.name == "CloseBtn")
        {
            this.OnClickCloseBtn();
        }
    }

    private void OnClickFullLevelBtn()
    {
        RechargeManager.instance.PopRecharge(RechargeID.FullLevel);
    }

    private void OnClickUpgradeBtn()
    {
        // Repeats the level-to-recharge mapping of RefreshPlayer; the two switches must stay in
        // step or the price shown and the purchase offered will differ.
        int curLevel = DataManager.instance.GetPlayerLevel(DataManager.instance.SelectPlayer);
        RechargeID rid = RechargeID.None;
        switch (curLevel)
        {
            case 1:
                rid = RechargeID.Upgrade2Level;
                break;
            case 2:
                rid = RechargeID.Upgrade3Level;
                break;
            case 3:
                rid = RechargeID.Upgrade4Level;
                break;
            case 4:
                rid = RechargeID.Upgrade5Level;
                break;
        }

        RechargeManager.instance.PopRecharge(rid);
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("PlayerPanel");
    }
}
