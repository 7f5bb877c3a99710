/*
 * Shows one direction icon for a quick-time prompt, picked by the static qteDir, which has to be
 * set before the panel is shown. OnStart maps each InputDirections value to a child whose name
 * equals the value's name and that carries a UISprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class QtePanel : IView
{
    public static InputDirections qteDir;

    private Dictionary<InputDirections, UISprite> qteSprites = new Dictionary<InputDirections, UISprite>();

	public QtePanel()
	{
		layer = UILayer.Normal;
	}

	protected override void OnStart()
	{
		GameObject prefab = GUIManager.instance.GetUIPrefab("QtePanel");
		if (prefab == null)
		{
			return;
        }

        foreach (InputDirections d in System.Enum.GetValues(typeof(InputDirections)))
        {
            Transform t = prefab.transform.FindChild(d.ToString());
            if (t == null)
            {
                continue;
            }

            UISprite icon = t.GetComponent<UISprite>();
            if (icon == null)
            {
                continue;
            }

            this.qteSprites.Add(d, icon);
        }
    }

    protected override void OnShow()
    {
        foreach(var p in this.qteSprites)
        {
            // Every mapped icon but the one for qteDir is hidden; if qteDir has no icon, none is
            // shown.
            if (qteDir == p.Key)
            {
                p.Value.gameObject.SetActive(true);
            }
            else
            {
                p.Value.gameObject.SetActive(false);
            }
        }
    }

	protected override void OnHide()
	{
	}

	protected override void OnClick(GameObject sender)
	{		
	}
}
