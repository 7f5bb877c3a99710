/*
 * Runs the failure screen. OnShow prints the saved gold and diamond totals, and the buttons lead
 * to exit, the player upgrade view or a paid relive. Close and Reset both set the Exit status.
 * Relive costs 20 diamonds and otherwise opens the relive recharge offer.
 */
using UnityEngine;

public class FailPanel : IView
{
    #region
    private UILabel goldLabel;
    private UILabel diamondLabel;
    #endregion

    public FailPanel()
	{
		
	}

	protected override void OnStart ()
    {
        GameObject failPanel = GUIManager.instance.GetUIPrefab("FailPanel");
        if (failPanel == null)
        {
            return;
        }

        // Both labels are read on each show, so they must be bound here before OnShow runs.
        goldLabel = failPanel.GetChild<UILabel>("GoldLabel");
        diamondLabel = failPanel.GetChild<UILabel>("DiamondLabel");
    }
	
	protected override void OnShow ()
    {
        goldLabel.text = DataManager.instance.GetMoney(MoneyTypes.Gold).ToString();
        diamondLabel.text = DataManager.instance.GetMoney(MoneyTypes.Diamond).ToString();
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
            OnClickReliveBtn();
        }
        else if (sender.name == "Btn_Upgrade")
        {
            OnClickUpgradeBtn();
        }
    }

    private void OnClickUpgradeBtn()
    {
        GUIManager.instance.ShowView("PlayerPanel");
    }

    private void OnClickCloseBtn()
    {
        GameMain.SetStatus(GameStatuses.Exit);
    }

    private void OnClickResetBtn()
    {
        GameMain.SetStatus(GameStatuses.Exit);
    }

    private void OnClickReliveBtn()
    {
        // The balance is checked before SubMoney, so a short balance spends nothing. On success
        // the panel hides before the Relive status is set.
        if (DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond, 20))
        {
            DataManager.instance.SubMoney(MoneyTypes.Diamond, 20);
            GUIManager.instance.HideView("FailPanel");
            GameMain.SetStatus(GameStatuses.Relive);
        }
        else
        {
            RechargeManager.instance.PopRecharge(RechargeID.Relive);
        }
    }
}
