/*
 * Shows a text prompt on the Prompt layer, fed by the two PromptUtils events it subscribes to in
 * OnStart. Each event writes the text and stores the confirm and cancel callbacks, and a click on
 * either button hides the panel and then calls the stored callback, if any.
 */
using UnityEngine;

public class PromptPanel : IView
{
    private UILabel popLabel;
    private PromptHandler m_SureHandler;
    private PromptHandler m_CancelHandler;

	public PromptPanel()
	{
		layer = UILayer.Prompt;
	}

	protected override void OnStart()
	{
		GameObject prefab = GUIManager.instance.GetUIPrefab("PromptPanel");
		if (prefab == null)
		{
			return;
		}

		popLabel = GameKitUtility.GetChild<UILabel>(prefab, "PopLabel");

		PromptUtils.PopPrompt2BtnEvent += OnPopMessage2;
		PromptUtils.PopPromptEvent += OnPopMessage1;
	}

	protected override void OnShow()
	{
	}

	protected override void OnHide()
	{
	}

    /// <summary>
    /// The one-button form clears the handlers of an earlier two-button prompt, so its buttons
    /// only close it.
    /// </summary>
    private void OnPopMessage1(string content)
    {
        this.popLabel.text = content;
        this.m_SureHandler = null;
        this.m_CancelHandler = null;
    }

    private void OnPopMessage2(string content, PromptHandler sureHandler, PromptHandler cancelHandler)
	{
        this.popLabel.text = content;
        this.m_SureHandler = sureHandler;
        this.m_CancelHandler = cancelHandler;
	}

	protected override void OnClick(GameObject sender)
	{
		if (sender.name.Equals("BtnEnter"))
		{
			// The panel is hidden before the callback runs, so a callback that raises another
			// prompt through this panel is not hidden straight after being filled.
			HideMessage();
            if (this.m_SureHandler != null)
            {
                this.m_SureHandler();
            }
		}
		else if (sender.name.Equals("BtnCancel"))
		{
			HideMessage();
            if (this.m_CancelHandler != null)
            {
                this.m_CancelHandler();
            }
        }
	}

	private void HideMessage()
	{
		GUIManager.instance.HideView("PromptPanel");
	}
}
