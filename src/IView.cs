/*
 * Base class for UI views. The public Start, Show, Hide and Click methods each forward to one
 * abstract hook. Layer reports the layer a subclass set in its constructor, or Main when none is
 * set.
 */
using UnityEngine;

//UI 界面类
public abstract class IView
{
  //创建界面
  protected abstract void OnStart();

  //显示界面
  protected abstract void OnShow();

  //隐藏界面
  protected abstract void OnHide();

  //当Button被点击
  protected abstract void OnClick(GameObject sender);

  /// <summary>
  /// 界面所在的层级
  /// </summary>
  public enum UILayer
  {
    Main,
    Normal,
    Prompt,
  }
  protected UILayer layer;
  public UILayer Layer
  {
    get{ return layer; }
  }

  public void Start()
  {
    OnStart();
  }

  public void Show()
  {
    OnShow();
  }

  public void Hide()
  {
    OnHide();
  }

  public void Click(GameObject sender)
  {
    OnClick(sender);
  }

}
