/*
 * Stage briefing view. StageGroup.Play sets the static Stage and shows this panel. OnShow displays
 * the stage number and the objective text built from the stage's star_1_arg. Start hides both
 * stage panels, stores the stage in DataManager.SelectStage, switches to stage mode and sets the
 * status to Run. Close goes back to StagePanel.
 */
using UnityEngine;
using System;

/// <summary>
/// 选择地图界面
/// </summary>
public class StageStartPanel : IView
{
    /// <summary>
    /// Static, so it can be set before the view is shown; there is one value for the whole program.
    /// </summary>
    public static int Stage {get;set;}

    private UILabel stageLabel;
    private UILabel objectiveLabel;


    public StageStartPanel()
    {
        layer = IView.UILayer.Normal;
    }

    protected override void OnStart()
    {
        GameObject go = GUIManager.instance.GetUIPrefab("StageStartPanel");

        if (go == null)
        {
            return;
        }

        stageLabel = GameKitUtility.GetChild<UILabel>(go, "StageLabel");
        objectiveLabel = GameKitUtility.GetChild<UILabel>(go, "ObjectiveLabel");
    }

    protected override void OnShow()
    {
        stageLabel.text = Stage.ToString();

        StageDataEntry entry = DataManager.instance.stageData.GetData(Stage);

        // With no data for the stage, the number still shows, but the objective label keeps its
        // previous text.
        if (entry == null)
        {
            return;
        }


        objectiveLabel.text = DataManager.instance.GetObjectiveDesc(Stage, (int)entry.star_1_arg);
    }

    protected override void OnHide()
    {

    }

    protected override void OnClick(GameObject sender)
    {
        if (sender.name.Equals("StartBtn"))
        {
            OnClickStartBtn();
        }
        else if (sender.name.Equals("CloseBtn"))
        {
            OnClickCloseBtn();
        }
    }

    private void OnClickStartBtn()
    {
        GUIManager.instance.HideView("StagePanel");
        GUIManager.instance.HideView("StageStartPanel");

        // StageWinPanel later reads SelectStage back to show the stage number and look up its
        // stars.
        DataManager.instance.SelectStage = Stage;
        GameMain.SetGameMode(GameModes.Stage);
        GameMain.SetStatus(GameStatuses.Run);
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("StageStartPanel");
        GUIManager.instance.ShowView("StagePanel");
    }
}
