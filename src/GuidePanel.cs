using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuidePanel : IView
{
  //canvas Layer
  public GuidePanel()
  {
    layer = UILayer.Normal;
  }


  Dictionary<InputDirections,UISprite> qteSprites = new Dictionary<InputDirections, UISprite>();
  /// <summary>
  /// Static and shared. Callers fill in which direction hints to show before this panel is shown.
  /// </summary>
  public static List<InputDirections> qteDirs = new List<InputDirections>();
  IEnumerator hideGuides;
  protected override void OnStart()
  {
    GameObject panel = GUIManager.instance.GetUIPrefab("GuidePanel");
    if(panel == null){ return; }


    // A child is looked up by each enum value's name. Directions with no matching sprite child are
    // skipped.
    foreach(var item in System.Enum.GetValues(typeof(InputDirections)))
    {
      Transform tran = panel.transform.FindChild(item.ToString());
      if( tran == null){ continue;}

      UISprite sp = tran.GetComponent<UISprite>();
      if(sp == null){ continue; }
      qteSprites.Add((InputDirections)item,sp);
    }
  }


  protected override void OnShow()
  {
    foreach(var tmp in qteSprites)
    {
      tmp.Value.gameObject.SetActive(qteDirs.Contains(tmp.Key));
    }

    // Every hint is hidden 2 real seconds after showing. WaitForSeconds is scaled time, so it
    // stalls while timeScale is 0. The timer of an earlier show is stopped first.
    OnHide();
    hideGuides = HideGuides();
    GUIManager.instance.StartCoroutine(hideGuides);
  }

  IEnumerator HideGuides()
  {
    yield return new WaitForSeconds(2f);
    foreach(var pair in this.qteSprites)
    {
      pair.Value.gameObject.SetActive(false);
    }
  }

  protected override void OnHide()
  {
    // Stops the timer started in OnShow, so it cannot hide hints shown again later.
    if (hideGuides != null)
    {
      GUIManager.instance.StopCoroutine(hideGuides);
    }
  }

  protected override void OnClick(UnityEngine.GameObject sender)
  {

  }




}
