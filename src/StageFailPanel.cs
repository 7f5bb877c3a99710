/*
 * Stage failure dialog: it shows the selected stage number and offers to relive for diamonds or to
 * leave, in each case hiding itself and then setting GameMain's status.
 */
using UnityEngine;

public class StageFailPanel : IView
{
    private UILabel stageLabel;

	public StageFailPanel()
	{
	}

	protected override void OnStart()
	{
		GameObject prefab = GUIManager.instance.GetUIPrefab("StageFailPanel");
		if (prefab == null)
		{
			return;
        }

        this.stageLabel = GameKitUtility.GetChild<UILabel>(prefab, "StageLabel");
    }

    protected override void OnShow()
    {
        this.stageLabel.text = DataManager.instance.SelectStage.ToString();
    }

	protected override void OnHide()
	{
	}

	protected override void OnClick(GameObject sender)
	{
		if (sender.name.Equals("ContinueBtn"))
		{
			OnClickContinueBtn();
		}
		else if (sender.name.Equals("CloseBtn"))
		{
			OnClickCloseBtn();
        }
        else if (sender.name.Equals("AgainBtn"))
        {
            this.OnClickAgainBtn();
        }
	}

    /// <summary>
    /// Again and Close do the same thing: hide the panel and set the Exit status.
    /// </summary>
    private void OnClickAgainBtn()
    {
        GUIManager.instance.HideView("StageFailPanel");

        GameMain.SetStatus(GameStatuses.Exit);
    }

	private void OnClickContinueBtn()
	{
        // Reliving costs 20 diamonds; without them the Relive recharge opens and the panel stays
        // up.
        if (DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond, 20))
        {
            DataManager.instance.SubMoney(MoneyTypes.Diamond, 20);

            GUIManager.instance.HideView("StageFailPanel");

            GameMain.SetStatus(GameStatuses.Relive);
        }
        else
        {
            RechargeManager.instance.PopRecharge(RechargeID.Relive);
        }
	}

	private void OnClickCloseBtn()
	{
		GUIManager.instance.HideView("StageFailPanel");

		GameMain.SetStatus(GameStatuses.Exit);
	}
}
