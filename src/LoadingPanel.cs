/*
 * A view whose hooks are all empty: starting, showing, hiding and clicks do nothing.
 */
using UnityEngine;

public class LoadingPanel : IView
{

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
