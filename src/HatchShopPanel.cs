/*
 * Sells goods entries for money. Each direct child of the panel named Goods_<id> becomes a
 * HatchGoods row that shows the price of one goods entry and buys it. The panel itself shows the
 * hatch item count and the diamond balance, and ChangeItem and ChangeMoney events keep both
 * current. A click is passed to the row whose buy button is the sender.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HatchGoods
  {
    public HatchGoods(GameObject go,int goods)
    {
      itemCount = go.GetChild<UILabel>("ItemCount");
      moneyIcon = go.GetChild<UISprite>("MoneyIcon");
      moneyLabel = go.GetChild<UILabel>("MoneyLabel");
      buyBtn = go.transform.FindRecursively("BuyBtn").gameObject;
      Goods = goods;
    }

    /// <summary>
    /// The goods table entry this row sells, parsed from the name of its child object.
    /// </summary>
    int Goods{get;set;}


    UILabel itemCount;
    UISprite moneyIcon;
    UILabel moneyLabel;
    public GameObject buyBtn;

    public void Show()
    {
      var goodsDataEntry = DataManager.instance.goodsData.GetData(Goods);
      if(goodsDataEntry == null){ return; }
      // Example: a buy count of 3 shows "x3"; the money icon's sprite name is Money_ followed by
      // the enum name of the money type.
      itemCount.text = "x" + goodsDataEntry.buyItemCount;
      moneyIcon.spriteName = "Money_" + goodsDataEntry.needMoneyType.ToString();
      moneyLabel.text = goodsDataEntry.needMoneyValue.ToString();
    }

    public void Buy()
    {
      var goodsDataEntry = DataManager.instance.goodsData.GetData(Goods);
      if(goodsDataEntry == null){ return; }

      // If money is short, ShopPanel opens on its recharge page in place of this panel; otherwise
      // the price is taken before the items are added.
      bool has = DataManager.instance.HasEnoughMoney(goodsDataEntry.needMoneyType,goodsDataEntry.needMoneyValue);
      if(has == false)
      {
        ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
        GUIManager.instance.ShowView("ShopPanel");
        GUIManager.instance.HideView("HatchShopPanel");
      }
      else
      {
        DataManager.instance.SubMoney(goodsDataEntry.needMoneyType,goodsDataEntry.needMoneyValue);
        DataManager.instance.AddItem(new Item(){entry = (int)goodsDataEntry.buyItemID,count = goodsDataEntry.buyItemCount});
      }
    }





  }

public class HatchShopPanel : IView
{
  //控件
  UILabel HatchLabel;
  UILabel diamondLabel;

  List<HatchGoods> HatchGoodsList = new List<HatchGoods>();

  protected override void OnStart()
  {
    GameObject panel = GUIManager.instance.GetUIPrefab("HatchShopPanel");
    if(panel == null) { return; }

    HatchLabel = panel.GetChild<UILabel>("HatchLabel");
    diamondLabel = panel.GetChild<UILabel>("DiamondLabel");

    // Only direct children are scanned, in hierarchy order.
    for(int i = 0;i < panel.transform.childCount;i++)
    {
      var child = panel.transform.GetChild(i);
      string childName = child.name;
      if(childName.Contains("Goods_") == false) { continue; }
      // Removes the first six characters, so Goods_12 gives id 12; a remainder that is not a
      // number makes int.Parse throw.
      string goods = childName.Remove(0,"Goods_".Length);
      HatchGoods g = new HatchGoods(child.gameObject,int.Parse(goods));
      HatchGoodsList.Add(g);
    }

    GameMain.RegisterGameEvent(GameEvent.ChangeItem,UpdateHatch);
    GameMain.RegisterGameEvent(GameEvent.ChangeMoney,UpdateDiamond);

  }

  protected override void OnShow()
  {
    foreach(var tmp in HatchGoodsList)
    {
      tmp.Show();
    }
    UpdateHatch();
    UpdateDiamond();
  }

  void UpdateDiamond()
  {
    diamondLabel.text = DataManager.instance.GetMoney(MoneyTypes.Diamond).ToString();
  }

  void UpdateHatch()
  {
    HatchLabel.text = DataManager.instance.GetItemCount(ItemID.Hatch).ToString();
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
    else
    {
      foreach(var tmp in HatchGoodsList)
      {
        // Rows are matched by object reference, so they need not differ in button name; the first
        // match buys and the method returns.
        if(tmp.buyBtn == sender)
        {
          tmp.Buy();
          return;
        }
      }
    }
  }

  private void OnClickCloseBtn()
  {
    // Closing returns to EggPanel.
    GUIManager.instance.HideView("HatchShopPanel");
    GUIManager.instance.ShowView("EggPanel");
  }
}
