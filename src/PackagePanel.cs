/*
 * A prompt-layer view whose buy button spends diamonds on a package of items and diamonds. If the
 * player cannot afford it, the view sends them to the recharge shop instead. The close button only
 * hides the view.
 */
using UnityEngine;

public class PackagePanel : IView
{
  //canvas Layer
  public PackagePanel()
  {
    layer = UILayer.Prompt;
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
    if(sender.name.Equals("CloseBtn"))
    {
      OnClickCloseBtn();
    }
    else if(sender.name.Equals("BuyBtn"))
    {
      OnClickBuyBtn();
    }

  }

  private void OnClickCloseBtn()
  {
    GUIManager.instance.HideView("PackagePanel");
  }

  private void OnClickBuyBtn()
  {
    // Costs 50 diamonds and gives 100 back with the items, so a buy raises the balance by 50.
    bool has = DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond,GlobalDefine.NovicePackageDiamond);
    if(has)
    {
      DataManager.instance.SubMoney(MoneyTypes.Diamond,GlobalDefine.NovicePackageDiamond);
      DataManager.instance.AddItem(new Item(){entry = 4,count = 2});
      DataManager.instance.AddItem(new Item(){entry = 3,count = 5});
      DataManager.instance.AddItem(new Item(){entry = 2,count = 5});
      DataManager.instance.AddMoney(MoneyTypes.Diamond,100);
      GUIManager.instance.HideView("PackagePanel");
      // The purchase is recorded and BuyPackage is raised after the items and diamonds are added,
      // so handlers can read the new totals.
      DataManager.instance.SetBuyPackage();
      GameMain.HandlerGameEvent(GameEvent.BuyPackage);
    }
    else
    {
      // Shows ShopPanel on its recharge page.
      ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
      GUIManager.instance.HideView("PackagePanel");
      GUIManager.instance.ShowView("ShopPanel");
    }
  }
}
