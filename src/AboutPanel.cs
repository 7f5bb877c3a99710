/*
 * A UI view on the normal layer that hides itself when a child named "EnterBtn" is clicked; its
 * other lifecycle hooks do nothing.
 */
using UnityEngine;

public class AboutPanel : IView
{
    public AboutPanel()
    {
        layer = IView.UILayer.Normal;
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
        if (sender.name == "EnterBtn")
        {
            GUIManager.instance.HideView("AboutPanel");
        }
    }
}
