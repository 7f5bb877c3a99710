/*
 * Drives the character selection screen: it lists every character in the player table, shows one
 * at a time with its name, description, stats and price, and routes clicks to buying, upgrading,
 * changing character, starting a mode or opening other panels. OnStart caches widgets and
 * subscribes to money, character, upgrade and package events; OnShow rebuilds the character list
 * and picks the index of DataManager.SelectPlayer. RefreshPlayer is the one place that redraws the
 * character and records selectPlayerIndex, which the click handlers then use to read the current
 * id from playerList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SelectPanel : IView
{
    private UILabel goldLabel;
    private UILabel diamondLabel;
    private UILabel descLabel;
    private UILabel modifyLabel;
    private UILabel nameLabel;
    private UILabel rechargeLabel;
    private UISprite moneySprite;
    private UILabel moneyLabel;
    private GameObject buyBtn;
    private GameObject upgradeBtn;
    private GameObject price;
    private GameObject rechargePrice;
    private GameObject packageBtn;

    /// <summary>
    /// Life and quality icons in the order of their numbered names; lighting the first n of them
    /// shows a value of n.
    /// </summary>
    private List<GameObject> lifeList = new List<GameObject>();
    private List<GameObject> qualityList = new List<GameObject>();
    /// <summary>
    /// Character pictures keyed by the number in their CharPic_ name, which RefreshPlayer compares
    /// with the character id.
    /// </summary>
    private Dictionary<int, GameObject> playerPics = new Dictionary<int, GameObject>();

    /// <summary>
    /// Character ids in the order GetAll returns them; rebuilt on each show.
    /// </summary>
    private List<int> playerList = new List<int>();
    /// <summary>
    /// Position in playerList of the character on screen, written by RefreshPlayer.
    /// </summary>
    private int selectPlayerIndex = 0;

    public SelectPanel()
    {
    }

	protected override void OnStart()
	{
		GameObject prefab = GUIManager.instance.GetUIPrefab("SelectPanel");
		if (prefab == null)
		{
			return;
        }

        GameMain.RegisterGameEvent(GameEvent.ChangeMoney, this.RefreshMoneys);
        GameMain.RegisterGameEvent(GameEvent.AddPlayer, this.OnAddPlayer);
        GameMain.RegisterGameEvent(GameEvent.UpgradePlayer, this.OnUpgradePlayer);
        GameMain.RegisterGameEvent(GameEvent.BuyPackage, this.OnBuyPackage);

        this.goldLabel = GameKitUtility.GetChild<UILabel>(prefab, "GoldLabel");
        this.diamondLabel = GameKitUtility.GetChild<UILabel>(prefab, "DiamondLabel");
        this.descLabel = GameKitUtility.GetChild<UILabel>(prefab, "DescLabel");
        this.modifyLabel = GameKitUtility.GetChild<UILabel>(prefab, "ModifyLabel");
        this.rechargeLabel = GameKitUtility.GetChild<UILabel>(prefab, "RechargeLabel");
        this.moneyLabel = GameKitUtility.GetChild<UILabel>(prefab, "MoneyLabel");
        this.moneySprite = GameKitUtility.GetChild<UISprite>(prefab, "MoneySprite");
        this.nameLabel = GameKitUtility.GetChild<UILabel>(prefab, "NameLabel");

        this.buyBtn = GameKitUtility.FindRecursively(prefab.transform, "BtnBuy").gameObject;
        this.upgradeBtn = GameKitUtility.FindRecursively(prefab.transform, "BtnUpgrade").gameObject;
        this.packageBtn = GameKitUtility.FindRecursively(prefab.transform, "BtnPackage").gameObject;

        this.price = GameKitUtility.FindRecursively(prefab.transform, "price").gameObject;
        this.rechargePrice = GameKitUtility.FindRecursively(prefab.transform, "rechargePrice").gameObject;

        Transform lifeRoot = GameKitUtility.FindRecursively(prefab.transform, "Life");
        if (lifeRoot != null)
        {
            // Looks up Life_1 to Life_n, n being the child count, so icons are ordered by their
            // number rather than by sibling order; a missing name is skipped and shortens the
            // list.
            for(int i = 1; i <= lifeRoot.childCount; ++ i)
            {
                var p = GameKitUtility.FindRecursively(lifeRoot, "Life_" + i.ToString());
                if (p == null)
                {
                    continue;
                }

                this.lifeList.Add(p.gameObject);
            }
        }

        Transform qualityRoot = GameKitUtility.FindRecursively(prefab.transform, "Quality");
        if (qualityRoot != null)
        {
            for (int i = 1; i <= qualityRoot.childCount; ++i)
            {
                var p = GameKitUtility.FindRecursively(qualityRoot, "Quality_" + i.ToString());
                if (p == null)
                {
                    continue;
                }

                this.qualityList.Add(p.gameObject);
            }
        }

        Transform charPicsRoot = GameKitUtility.FindRecursively(prefab.transform, "CharPics");
        if (charPicsRoot != null)
        {
            // Only CharPic_1 to CharPic_3 are looked up, whatever the number of children.
            for (int i = 1; i <= 3; ++i)
            {
                var p = GameKitUtility.FindRecursively(charPicsRoot, "CharPic_" + i.ToString());
                if (p == null)
                {
                    continue;
                }

                this.playerPics.Add(i, p.gameObject);
            }
        }
    }

    private void OnBuyPackage()
    {
        // The package button stays visible until the package has been bought.
        this.packageBtn.SetActive(!DataManager.instance.IsBuyPackage());
    }

    /// <summary>
    /// Upgrade and purchase events redraw the same character so its buttons and level stats follow
    /// the new level.
    /// </summary>
    private void OnUpgradePlayer()
    {
        this.RefreshPlayer(this.selectPlayerIndex);
    }

    private void OnAddPlayer()
    {
        this.RefreshPlayer(this.selectPlayerIndex);
    }

    private void RefreshMoneys()
    {
        this.goldLabel.text = DataManager.instance.GetMoney(MoneyTypes.Gold).ToString();
        this.diamondLabel.text = DataManager.instance.GetMoney(MoneyTypes.Diamond).ToString();
    }

    private void RefreshPlayer(int index)
    {
        // With no characters there is nothing to show, and selectPlayerIndex is left unchanged.
        if (this.playerList.Count == 0)
        {
            return;
        }

        int id = this.playerList[index];

        ShowScene.instance.ShowPlayer(id);
        // The index is stored only after the character is shown, so left, right and the click
        // handlers all work from the character last drawn.
        this.selectPlayerIndex = index;

        PlayerDataEntry data = DataManager.instance.playerData.GetData(id);

        this.modifyLabel.text = DataManager.instance.GetModifyDesc(data.modifyEntry);

        this.descLabel.text = DataManager.instance.GetLocalization("Player_Desc_" + id.ToString());
        this.nameLabel.text = DataManager.instance.GetLocalization("Player_Name_" + id.ToString());

        // Level 0 means not owned and shows the buy price; level 5 hides both buy and upgrade;
        // levels in between offer an upgrade.
        int level = DataManager.instance.GetPlayerLevel(id);
        if (level == 0) // not player
        {
            this.upgradeBtn.SetActive(false);
            this.buyBtn.SetActive(true);
            this.price.SetActive(true);
        }
        else if (level == 5) // max level
        {
            this.upgradeBtn.SetActive(false);
            this.buyBtn.SetActive(false);
            this.price.SetActive(false);
        }
        else
        {
            this.upgradeBtn.SetActive(true);
            this.buyBtn.SetActive(false);
            this.price.SetActive(false);
        }

        this.moneySprite.spriteName = "Money_" + data.moneyType.ToString();
        this.moneyLabel.text = data.moneyValue.ToString();

        // The alternative paid unlock is shown only if the recharge table has an entry for the
        // character's unlockRechargeID.
        var mdata = DataManager.instance.rechargeData.GetData(data.unlockRechargeID);
        if (mdata != null)
        {
            this.rechargePrice.gameObject.SetActive(true);
            this.rechargeLabel.text = DataManager.instance.GetEqualRecharge((RechargeID)data.unlockRechargeID);
        }
        else
        {
            this.rechargePrice.gameObject.SetActive(false);
            this.rechargeLabel.text = string.Empty;
        }

        // Unowned characters preview the stats of level 1. Life icons with index 0..life-1 are
        // lit, e.g. life 3 lights the first three; a level with no row lights none.
        PlayerLevelDataEntry levelData = PlayerLevelData.GetData(id, (level == 0) ? 1 : level);
        for (int i = 0; i < lifeList.Count; ++ i)
        {
            this.lifeList[i].gameObject.SetActive(levelData != null && levelData.life - 1 >= i);
        }

        // Quality uses the same fill rule as life: quality 2 lights icons 0 and 1.
        for (int i = 0; i < qualityList.Count; ++i)
        {
            this.qualityList[i].gameObject.SetActive(data.quality - 1 >= i);
        }

        // Pictures are keyed by character id, so only the one matching id is shown; an id with no
        // picture hides them all.
        foreach(var p in playerPics)
        {
            p.Value.SetActive(p.Key == id);
        }
    }

    protected override void OnShow()
    {
        // The shown character starts at the index of DataManager.SelectPlayer, or at 0 if that id
        // is not in the table.
        this.playerList.Clear();
        foreach(var playerEntry in DataManager.instance.playerData.GetAll())
        {
            this.playerList.Add(playerEntry.entry);
        }

        this.RefreshMoneys();
        int index = 0;
        for (int i = 0; i < this.playerList.Count(); ++ i)
        {
            if (playerList[i] == DataManager.instance.SelectPlayer)
            {
                index = i;
                break;
            }
        }

        this.RefreshPlayer(index);

        // Called directly so the package button matches the stored purchase state on every show,
        // not only after a BuyPackage event.
        OnBuyPackage();
    }

	protected override void OnHide()
	{
	}

	protected override void OnClick(GameObject sender)
	{
        if (sender.name == "BtnEndless")
        {
            this.OnClickEndlessBtn();
        }
        else if (sender.name == "BtnStage")
        {
            this.OnClickStageBtn();
        }
        else if (sender.name == "BtnBuy")
        {
            this.OnClickBuyBtn();
        }
        else if (sender.name == "BtnUpgrade")
        {
            this.OnClickUpgradeBtn();
        }
        else if (sender.name == "BtnShop")
        {
            this.OnClickShopBtn();
        }
        else if (sender.name == "BtnLeft")
        {
            this.OnClickLeftBtn();
        }
        else if (sender.name == "BtnRight")
        {
            this.OnClickRightBtn();
        }
        else if (sender.name == "BtnAddGold")
        {
            this.OnClickAddGoldBtn();
        }
        else if (sender.name == "BtnAddDiamond")
        {
            this.OnClickAddDiamondBtn();
        }
        else if (sender.name == "BtnPet")
        {
            this.OnClickPetBtn();
        }
        else if (sender.name == "BtnPackage")
        {
            this.OnClickPackageBtn();
        }
        else if (sender.name == "BtnMoreGame")
        {
            // More games is offered only when GameMain.IsSDK is set; otherwise the click does
            // nothing.
            if (GameMain.IsSDK)
            {
                GameMain.MoreGame();
            }
        }
        else if (sender.name == "BtnAbout")
        {
            GUIManager.instance.ShowView("AboutPanel");
        }
    }

    private void OnClickPackageBtn()
    {
        GUIManager.instance.ShowView("PackagePanel");
    }

    private void OnClickShopBtn()
    {
        GUIManager.instance.ShowView("ShopPanel");
        GUIManager.instance.HideView("SelectPanel");
    }

    /// <summary>
    /// Confirm callback of the unlock prompt raised by the endless button: it runs the same
    /// purchase as the buy button, while cancelling does nothing.
    /// </summary>
    private void ConfrimUnlock()
    {
        this.OnClickBuyBtn();
    }

    private void CancelUnlock()
    {
    }

    private void OnClickEndlessBtn()
    {
        // An unowned character can't start endless mode and gets a two-button prompt whose confirm
        // buys it; an owned one is written to SelectPlayer before the mode starts.
        int level = DataManager.instance.GetPlayerLevel(this.playerList[this.selectPlayerIndex]);
        if (level == 0)
        {
            string content = DataManager.instance.GetLocalization("Unlock_Player_Prompt");
            PromptUtils.PopMessage(content, ConfrimUnlock, CancelUnlock);
        }
        else
        {
            GUIManager.instance.HideView("SelectPanel");
            // Browsing with left and right does not change the stored choice; only playing, the
            // stage button and the upgrade button write SelectPlayer.
            DataManager.instance.SelectPlayer = this.playerList[this.selectPlayerIndex];
            GameMain.SetGameMode(GameModes.Endless);
            GameManager.instance.PlayEndless();
        }
    }

    private void ConfrimLockStage()
    {
    }

    private void OnClickStageBtn()
    {
        // Unlike endless, an unowned character only gets a one-button notice here with no buy
        // callback; an owned one is stored as SelectPlayer before StagePanel opens.
        int level = DataManager.instance.GetPlayerLevel(this.playerList[this.selectPlayerIndex]);
        if (level == 0)
        {
            string content = DataManager.instance.GetLocalization("Unlock_Player_Prompt");
            PromptUtils.PopMessage(content);
        }
        else
        {
            DataManager.instance.SelectPlayer = this.playerList[this.selectPlayerIndex];
            GUIManager.instance.ShowView("StagePanel");
        }
    }

    private void OnClickPetBtn()
    {
        GUIManager.instance.ShowView("PetPanel");
    }

    private void OnClickBuyBtn()
    {
        int id = this.playerList[this.selectPlayerIndex];
        PlayerDataEntry data = DataManager.instance.playerData.GetData(id);
        if (data == null)
        {
            return;
        }

        // Pays with the in-game currency when there is enough; otherwise it falls back to the
        // matching paid lifeRoot-up if one is configured, and does nothing if not.
        if (DataManager.instance.HasEnoughMoney(data.moneyType, data.moneyValue))
        {
            DataManager.instance.SubMoney(data.moneyType, data.moneyValue);
            DataManager.instance.AddPlayer(new Player
            {
                entry = id,
                level = 1,
            });
        }
        else if (DataManager.instance.rechargeData.HasData(data.equalRechargeID))
        {
            RechargeManager.instance.PopRecharge((RechargeID)data.equalRechargeID);
        }
    }

    private void OnClickUpgradeBtn()
    {
        // PlayerPanel reads SelectPlayer, so it is set before that panel is shown.
        DataManager.instance.SelectPlayer = this.playerList[this.selectPlayerIndex];
        GUIManager.instance.ShowView("PlayerPanel");
    }

    /// <summary>
    /// Left steps forward through the list and wraps from the last entry to the first: with 3
    /// characters, index 2 becomes -1 and RefreshPlayer gets 0.
    /// </summary>
    private void OnClickLeftBtn()
    {
        int count = this.playerList.Count();
        if (selectPlayerIndex + 1 >= count)
        {
            selectPlayerIndex = -1;
        }

        RefreshPlayer(selectPlayerIndex + 1);
    }

    /// <summary>
    /// Right steps backward and wraps from the first entry to the last: with 3 characters, index 0
    /// becomes 3 and RefreshPlayer gets 2.
    /// </summary>
    private void OnClickRightBtn()
    {
        int count = this.playerList.Count();
        if (selectPlayerIndex - 1 < 0)
        {
            selectPlayerIndex = count;
        }

        RefreshPlayer(selectPlayerIndex - 1);
    }

    private void OnClickAddGoldBtn()
    {
        // Both add buttons open the shop on its recharge page by setting the static ShopShowType,
        // which ShopPanel.OnShow reads.
        ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
        GUIManager.instance.ShowView("ShopPanel");
    }

    private void OnClickAddDiamondBtn()
    {
        ShopPanel.ShopShowType = ShopShowTypes.RechargePage;
        GUIManager.instance.ShowView("ShopPanel");
    }
}
