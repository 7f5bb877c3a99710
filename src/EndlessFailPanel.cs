/*
 * Handles the buttons of the endless-mode failure screen. Close exits the game and upgrade opens
 * the player view. Relive either spends 20 diamonds and resumes the run or opens the recharge
 * offer.
 */
using UnityEngine;

public class EndlessFailPanel : IView
{
    public EndlessFailPanel()
	{
		
	}

	protected override void OnStart ()
    {
    }
	
	protected override void OnShow ()
    {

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

    private void OnClickReliveBtn()
    {
        // The balance is checked before anything is subtracted. When it is short, nothing is spent
        // and the relive recharge pops up instead.
        if (DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond, 20))
        {
            DataManager.instance.SubMoney(MoneyTypes.Diamond, 20);
            GUIManager.instance.HideView("EndlessFailPanel");
            GameMain.SetStatus(GameStatuses.Relive);
        }
        else
        {
            RechargeManager.instance.PopRecharge(RechargeID.Relive);
        }
    }
}
