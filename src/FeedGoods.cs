/*
 * Represents one shop slot whose goods ID picks a row of goods data. Show copies the row's
 * quantity, currency icon and price into the slot. Buy charges the price and grants the items.
 * When the ID has no row, both methods do nothing.
 */
using UnityEngine;

public class FeedGoods
{
    #region
    private UILabel itemCount;
    private UISprite moneyIcon;
    private UILabel moneyLabel;
    /// <summary>
    /// Public so the owning panel can match a click's sender against it.
    /// </summary>
    public GameObject buyBtn;
    #endregion

    private int Goods
    {
        get;
        set;
    }
    public FeedGoods(GameObject go,int goods)
    {
        itemCount = go.GetChild<UILabel>("ItemCount");
        moneyIcon = go.GetChild<UISprite>("MoneyIcon");
        moneyLabel = go.GetChild<UILabel>("MoneyLabel");
        buyBtn = go.transform.FindRecursively("BuyBtn").gameObject;
        Goods = goods;
    }

    public void Show()
    {
        GoodsDataEntry entry = DataManager.instance.goodsData.GetData(Goods);
        if (entry == null)
        {
            return;
        }

        itemCount.text = "x" + entry.buyItemCount;
        moneyIcon.spriteName = "Money_" + entry.needMoneyType;
        moneyLabel.text = entry.needMoneyValue.ToString();
    }

    public void Buy()
    {
        GoodsDataEntry entry = DataManager.instance.goodsData.GetData(Goods);
        if (entry == null)
        {
            return;
        }

        // Without enough money nothing is charged; the shop opens on its recharge page and this
        // panel closes.
        if(!DataManager.instance.HasEnoughMoney(entry.needMoneyType,entry.needMoneyValue))
        {
            ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
            GUIManager.instance.ShowView("ShopPanel");
            GUIManager.instance.HideView("FeedShopPanel");
        }
        else
        {
            DataManager.instance.SubMoney(entry.needMoneyType, entry.needMoneyValue);
            DataManager.instance.AddItem(new Item() { entry = (int)entry.buyItemID, count = entry.buyItemCount });
        }
    }
}
