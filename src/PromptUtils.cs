/*
 * Static helpers open the PromptPanel view and pass the message to any handlers subscribed to the
 * static events. The one-argument PopMessage raises PopPromptEvent, and the three-argument form
 * raises PopPrompt2BtnEvent with confirm and cancel callbacks. Both return at once on null or
 * empty text. Both call ShowView before they raise the event.
 */
using UnityEngine;

/// <summary>
/// Parameterless callback type used for the confirm and cancel buttons of the two-button prompt.
/// </summary>
public delegate void PromptHandler();

/// <summary>
/// 提示工具，（比如弹出某条消息）
/// </summary>
public class PromptUtils
{
    public delegate void PopPromptHandler(string content);
    public static event PopPromptHandler PopPromptEvent;

    public delegate void PopPromptHandler2Btn(string content,PromptHandler sureHandler,PromptHandler cancelHandler);
    public static event PopPromptHandler2Btn PopPrompt2BtnEvent;
    
    public static void PopMessage(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        GUIManager.instance.ShowView("PromptPanel");

        // With no subscriber the panel still opens, but no handler gets the text.
        if (PopPromptEvent != null)
        {
            PopPromptEvent(content);
        }
    }

    /// <summary>
    /// 用于带两个按钮的界面（点击后回掉指定内容）
    /// </summary>
    /// <param name="content"></param>
    /// <param name="sureHandler"></param>
    /// <param name="cancelHandler"></param>
    public static void PopMessage(string content,PromptHandler sureHandler,PromptHandler cancelHandler)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        GUIManager.instance.ShowView("PromptPanel");

        if (PopPrompt2BtnEvent != null)
        {
            PopPrompt2BtnEvent(content, sureHandler, cancelHandler);
        }
    }
}
