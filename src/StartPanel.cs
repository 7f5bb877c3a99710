/*
 * Title view whose only action is StartBtn, which shows GameModePanel and then hides this panel;
 * the other lifecycle hooks do nothing.
 */
using UnityEngine;

public class StartPanel : IView
{
    public StartPanel()
    {
    }


    protected override void OnStart()
    {
    }

    protected override void OnShow()
    {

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
    }

    private void OnClickStartBtn()
    {
        GUIManager.instance.ShowView("GameModePanel");
        GUIManager.instance.HideView("StartPanel");
    }
}
