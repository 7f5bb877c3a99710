/*
 * A trigger that, when hit, replaces the guide panel's shared direction list with each enabled
 * direction in left, right, up, down order, then shows the guide panel.
 */
using UnityEngine;

public class TouchGuide : TriggerObject 
{
    public bool LeftGuide;
    public bool RightGuide;
    public bool UpGuide;
    public bool DownGuide;

    protected override void OnHit()
    {
        GuidePanel.qteDirs.Clear();

        if (LeftGuide)    {     GuidePanel.qteDirs.Add(InputDirections.Left);   }
        if (RightGuide)   {     GuidePanel.qteDirs.Add(InputDirections.Right);  }
        if (UpGuide)      {     GuidePanel.qteDirs.Add(InputDirections.Up);     }
        if (DownGuide)    {     GuidePanel.qteDirs.Add(InputDirections.Down);   }

        GUIManager.instance.ShowView("GuidePanel");
    }
}
