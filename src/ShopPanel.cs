/*
 * Runs the shop: an item page of goods bought with in-game money and a recharge page of paid
 * offers, switched by two tab buttons. OnStart builds a ShopGoodsIndex for each item-page child
 * named Goods_ followed by an id, and maps the buy button of each Recharge_ child to its
 * RechargeID; clicks are routed by the sender's name or by that map. A purchase that lacks money
 * turns to the recharge page. The static ShopShowType, set by other panels, chooses which page
 * opens on show.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One goods slot on the item page, bound to a goods table id; it redraws itself on each ChangeItem
/// event and on ShowItemPage.
/// </summary>
public class ShopGoodsIndex
{
    private int goodsId;

    private UILabel priceLabel;
    private UISprite moneyIcon;

    private UISprite itemIcon;
    private UILabel itemName;
    private UILabel countLabel;

    public GameObject buyBtn;

    public ShopGoodsIndex(GameObject prefab, int goodsId)
    {
        this.goodsId = goodsId;

        this.priceLabel = GameKitUtility.GetChild<UILabel>(prefab, "PriceLabel");
        this.itemIcon = GameKitUtility.GetChild<UISprite>(prefab, "ItemIcon");
        this.countLabel = GameKitUtility.GetChild<UILabel>(prefab, "CountLabel");
        this.itemName = GameKitUtility.GetChild<UILabel>(prefab, "ItemNameLabel");
        this.moneyIcon = GameKitUtility.GetChild<UISprite>(prefab, "MoneyIcon");
        this.buyBtn = GameKitUtility.FindRecursively(prefab.transform, "BuyItemBtn").gameObject;

        // The slot subscribes in its constructor, so its owned count is redrawn on every item
        // change.
        GameMain.RegisterGameEvent(GameEvent.ChangeItem, this.RefreshItem);
    }

    public void RefreshItem()
    {
        GoodsDataEntry data = DataManager.instance.goodsData.GetData(this.goodsId);
        if (data == null)
        {
            return;
        }

        this.priceLabel.text = data.needMoneyValue.ToString();
        this.itemIcon.spriteName = "Item_Icon_" + data.buyItemID.ToString();
        this.itemName.text = DataManager.instance.GetLocalization("Item_Name_" + data.buyItemID.ToString());

        // MakePixelPerfect resizes the icon and name to fit the new sprite and text.
        this.itemIcon.MakePixelPerfect();
        this.itemName.MakePixelPerfect();
        this.countLabel.text = DataManager.instance.GetItemCount(data.buyItemID).ToString();
        this.moneyIcon.spriteName = "Money_" + data.needMoneyType.ToString();
    }

    public void BuyItem()
    {
        GoodsDataEntry data = DataManager.instance.goodsData.GetData(this.goodsId);
        if (data == null)
        {
            return;
        }

        ShopPanel panel = GUIManager.instance.GetUIView("ShopPanel") as ShopPanel;
        if (panel == null)
        {
            return;
        }

        // Without enough money the shop switches to its recharge page instead of buying; GetUIView
        // is used because the slot holds no panel reference.
        if (!DataManager.instance.HasEnoughMoney(data.needMoneyType, data.needMoneyValue))
        {
            panel.ShowRechargePage();
        }
        else
        {
            DataManager.instance.SubMoney(data.needMoneyType, data.needMoneyValue);
            DataManager.instance.AddItem(new Item
            {
                entry = (int)data.buyItemID,
                count = data.buyItemCount,
            });
        }
    }
}

public class ShopPanel : IView
{
    private GameObject itemPage;
    private GameObject rechargePage;

    private UIButton itemBtn;
    private UIButton rechargeBtn;

    public UILabel goldLabel;
    public UILabel diamondLabel;

    public List<ShopGoodsIndex> itemList = new List<ShopGoodsIndex>();
    /// <summary>
    /// Maps each recharge buy button object to the offer it opens; OnClick falls back to this
    /// lookup after the named buttons.
    /// </summary>
    public Dictionary<GameObject, RechargeID> RechargeDic = new Dictionary<GameObject, RechargeID>();

    /// <summary>
    /// Read on each OnShow; other panels set it before showing the shop.
    /// </summary>
    public static ShopShowTypes ShopShowType = ShopShowTypes.ItemPage;
    public ShopPanel()
    {
    }

    protected override void OnStart()
    {
        GameObject prefab = GUIManager.instance.GetUIPrefab("ShopPanel");
        if (prefab == null)
        {
            return;
        }

        this.itemPage = prefab.transform.FindChild("ItemPage").gameObject;
        this.rechargePage = prefab.transform.FindChild("RechargePage").gameObject;

        this.itemBtn = GameKitUtility.GetChild<UIButton>(prefab, "ItemBtn");
        this.rechargeBtn = GameKitUtility.GetChild<UIButton>(prefab, "RechargeBtn");

        this.goldLabel = GameKitUtility.GetChild<UILabel>(prefab, "GoldLabel");
        this.diamondLabel = GameKitUtility.GetChild<UILabel>(prefab, "DiamondLabel");

        GameMain.RegisterGameEvent(GameEvent.ChangeMoney, this.RefreshMoneys);

        for (int i = 0; i < this.itemPage.transform.childCount; ++i)
        {
            Transform t = this.itemPage.transform.GetChild(i);
            this.AddItem(t);
        }

        // Recharge_6 sits on the item page, so it is added by name on top of the recharge page
        // children.
        this.AddRecharge(GameKitUtility.FindRecursively(this.itemPage.transform, "Recharge_6"));

        for (int i = 0; i < this.rechargePage.transform.childCount; ++i)
        {
            Transform t = this.rechargePage.transform.GetChild(i);
            this.AddRecharge(t);
        }
    }

    private void AddItem(Transform t)
    {
        string name = t.name;
        // Only names containing Goods_ are slots; the first six characters are then dropped, e.g.
        // Goods_12 gives goodsId 12, and a non-numeric rest makes int.Parse throw.
        if (!name.Contains("Goods_"))
        {
            return;
        }

        string prefix = "Goods_";
        string content = name.Remove(0, prefix.Length);

        int goodsId = int.Parse(content);

        ShopGoodsIndex slot = new ShopGoodsIndex(t.gameObject, goodsId);
        this.itemList.Add(slot);
    }

    private void AddRecharge(Transform t)
    {
        string name = t.name;
        if (!name.Contains("Recharge_"))
        {
            return;
        }

        string prefix = "Recharge_";
        string content = name.Remove(0, prefix.Length);

        // Enum.Parse ignores case here, e.g. Recharge_relive maps to RechargeID.Relive; a rest
        // that is not a member name or number throws, and a second entry for the same button
        // object throws in Dictionary.Add.
        RechargeID id = (RechargeID)System.Enum.Parse(typeof(RechargeID), content, true);

        Transform child = t.FindChild("btn_buy");
        this.RechargeDic.Add(child.gameObject, id);
    }

    private void RefreshMoneys()
    {
        int gold = DataManager.instance.GetMoney(MoneyTypes.Gold);
        this.goldLabel.text = gold.ToString();

        int diamond = DataManager.instance.GetMoney(MoneyTypes.Diamond);
        this.diamondLabel.text = diamond.ToString();
    }

    protected override void OnShow()
    {
        // Any other ShopShowType leaves the page visibility as it was.
        if (ShopShowType == ShopShowTypes.ItemPage)
        {
            this.ShowItemPage();
        }
        else if (ShopShowType == ShopShowTypes.RechargePage)
        {
            this.ShowRechargePage();
        }

        this.RefreshMoneys();
    }

    protected override void OnHide()
    {
    }

    protected override void OnClick(GameObject sender)
    {
        if (sender.name.Equals("CloseBtn"))
        {
            this.OnClickCloseBtn();
        }
        else if (sender.name.Equals("ItemBtn"))
        {
            this.OnClickItemBtn();
        }
        else if (sender.name.Equals("RechargeBtn"))
        {
            this.OnClickRechargeBtn();
        }
        else if (sender.name.Equals("AddGoldBtn"))
        {
            this.OnClickAddGoldBtn();
        }
        else if (sender.name.Equals("AddDiamondBtn"))
        {
            this.OnClickAddDiamondBtn();
        }
        else if (sender.name.Equals("BuyPackageBtn"))
        {
            this.BuyPackageItem();
        }
        else if (sender.name.Equals("BuyItemBtn"))
        {
            // All goods buttons share the name BuyItemBtn, so the slot is found by comparing the
            // object itself.
            foreach(var p in this.itemList)
            {
                if (p.buyBtn == sender)
                {
                    p.BuyItem();
                    break;
                }
            }
        }
        else if (this.RechargeDic.ContainsKey(sender))
        {
            RechargeID send_rid = this.RechargeDic[sender];
            RechargeManager.instance.PopRecharge(send_rid);
        }
    }

    /// <summary>
    /// Costs 50 diamonds, adds two item stacks and then gives 30 diamonds back, a net cost of 20;
    /// without 50 diamonds it opens the recharge page.
    /// </summary>
    private void BuyPackageItem()
    {
        if (DataManager.instance.HasEnoughMoney(MoneyTypes.Diamond, 50))
        {
            DataManager.instance.SubMoney(MoneyTypes.Diamond, 50);
            DataManager.instance.AddItem(new Item
            {
                entry = 4,
                count = 5,
            });

            DataManager.instance.AddItem(new Item
            {
                entry = 2,
                count = 2,
            });
            
            DataManager.instance.AddMoney(MoneyTypes.Diamond, 30);
        }
        else
        {
            this.ShowRechargePage();
        }
    }

    private void OnClickCloseBtn()
    {
        // Returns to SelectPanel when the game is in the Ready state and to GamingPanel otherwise,
        // and resets Time.timeScale to 1 in both cases.
        if (GameMain.FixStatus(GameStatuses.Ready))
        {
            GUIManager.instance.ShowView("SelectPanel");
        }
        else
        {
            GUIManager.instance.ShowView("GamingPanel");
        }

        GUIManager.instance.HideView("ShopPanel");
        Time.timeScale = 1.0f;
    }

    private void OnClickAddGoldBtn()
    {
        this.ShowRechargePage();
    }

    private void OnClickAddDiamondBtn()
    {
        this.ShowRechargePage();
    }

    public void ShowItemPage()
    {
        // The tab buttons are forced into pressed or normal to mark the open page; only the item
        // page redraws its slots.
        this.itemBtn.SetState(UIButtonColor.State.Pressed, true);
        this.rechargeBtn.SetState(UIButtonColor.State.Normal, true);

        this.itemPage.SetActive(true);
        this.rechargePage.SetActive(false);

        foreach (var p in this.itemList)
        {
            p.RefreshItem();
        }
    }

    public void ShowRechargePage()
    {
        this.itemBtn.SetState(UIButtonColor.State.Normal, true);
        this.rechargeBtn.SetState(UIButtonColor.State.Pressed, true);

        this.itemPage.SetActive(false);
        this.rechargePage.SetActive(true);
    }

    private void OnClickItemBtn()
    {
        this.ShowItemPage();
    }

    private void OnClickRechargeBtn()
    {
        this.ShowRechargePage();
    }
}
