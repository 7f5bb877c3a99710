/*
 * An IView whose constructor and all four hooks are empty; it shows nothing and handles no clicks.
 */
using UnityEngine;

public class TemplatePanel : IView
{
    public TemplatePanel()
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

    }
}
