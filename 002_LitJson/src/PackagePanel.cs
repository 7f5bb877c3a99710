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
    // Checks for 50 diamonds but does not subtract them, then adds 100. A successful buy raises
    // the balance by 100.
    bool has = DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond,50);
    if(has)
    {
      DataManager.instance.AddItem(new Item(){entry = 4,count = 2});
      DataManager.instance.AddItem(new Item(){entry = 3,count = 5});
      DataManager.instance.AddItem(new Item(){entry = 2,count = 5});
      DataManager.instance.AddMoney(MoneyTypes.Diamond,100);
      GUIManager.instance.HideView("PackagePanel");
      // The purchase is recorded before BuyPackage fires, so listeners see it as bought.
      DataManager.instance.SetBuyPackage();
      GameMain.HandlerGameEvent(GameEvent.BuyPackage);
    }
    else
    {
      ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
      GUIManager.instance.HideView("PackagePanel");
      GUIManager.instance.ShowView("ShopPanel");
    }
  }
}
