/*
 * Drives the character select, upgrade, shop, recharge and novice package screens with taps, and
 * checks money, owned characters, item counts, prompt texts and what is saved. Boot writes a save
 * with gold and diamonds under money keys 2 and 3 and marks the guide passed. Unless told
 * otherwise it also marks the novice package bought, so its panel stays closed. Real-money
 * purchases go out as Java calls recorded by Simulation and grant something only after
 * Simulation.PayNextPurchase, so a test can tell a purchase that was sent from one that was paid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static Play Boot(int gold, int diamonds, bool bought = true, string items = null)
    {
        return new Play(save: p =>
        {
            p("PassGuide", 1); p("PlayGame", 1);
            // Without this flag the novice PackagePanel opens on boot.
            if (bought) p("BuyPackage", 1);
            // Giving items also sets PlayCount to 1 and owns player 1 at level 1, and the item
            // counts come from the given JSON.
            if (items != null) { p("PlayCount", 1); p("Players", "[{\"entry\":1,\"level\":1}]"); p("Items", items); }
            // Key 2 holds gold and key 3 diamonds, as the saved Moneys strings checked below show.
            p("Moneys", "[{\"Key\":2,\"Value\":" + gold + "},{\"Key\":3,\"Value\":" + diamonds + "}]");
        });
    }

    static void Lives(Play game, string page, int n)
    {
        // Life sprites 1 to n must be shown and n+1 to 6 hidden; the message names the sprite that
        // fails.
        for (int i = 1; i <= 6; i++) Assert.True(game.Active(page + i) == i <= n, page + i);
    }

    [Fact]
    public void BrowsingCharactersBothWaysWrapsAroundAndShowsEachOnesTextsLivesAndPrice()
    {
        var game = Boot(0, 0);
        // Checks one character page: a null money means the character is owned, so Upgrade shows
        // instead of Buy and there is no price; a null recharge means no real-money price line.
        void Check(string name, string desc, string modify, int lives, string money, string price, string recharge)
        {
            Assert.Equal(name, game.Label("SelectPanel/NameLabel"));
            Assert.Equal(desc, game.Label("SelectPanel/DescLabel"));
            Assert.Equal(modify, game.Label("SelectPanel/ModifyLabel"));
            Lives(game, "SelectPanel/Life/Life_", lives);
            Assert.Equal(money != null, game.Active("SelectPanel/BtnBuy"));
            Assert.Equal(money == null, game.Active("SelectPanel/BtnUpgrade"));
            if (money != null)
            {
                Assert.Equal(money, game.Sprite("price/MoneySprite"));
                Assert.Equal(price, game.Label("price/MoneyLabel"));
            }
            else Assert.False(game.Active("SelectPanel/price"));
            Assert.Equal(recharge != null, game.Active("rechargePrice/RechargeLabel"));
            if (recharge != null) Assert.Equal(recharge, game.Label("rechargePrice/RechargeLabel"));
        }
        const string ace = "A steady pilot who sprints longer.", blaze = "A quick pilot whose magnet lasts longer.", comet = "A rich pilot who earns more gold.";

        // Ace counts as owned with no Players saved; BtnLeft cycles Ace, Blaze, Comet and back to
        // Ace, and BtnRight goes the other way.
        Check("Ace", ace, "Sprint +1 s", 3, null, null, null);
        game.Do("tap BtnLeft");
        Check("Blaze", blaze, "Magnet +1 s", 3, "Money_Gold", "1000", "or 6 RMB");
        game.Do("tap BtnLeft");
        // Comet is priced in diamonds with no real-money line, and shows 4 lives instead of 3.
        Check("Comet", comet, "Gold +100%", 4, "Money_Diamond", "60", null);
        game.Do("tap BtnLeft");
        Check("Ace", ace, "Sprint +1 s", 3, null, null, null);
        game.Do("tap BtnRight");
        Check("Comet", comet, "Gold +100%", 4, "Money_Diamond", "60", null);
        game.Do("tap BtnRight");
        Check("Blaze", blaze, "Magnet +1 s", 3, "Money_Gold", "1000", "or 6 RMB");
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void BuyingACharacterWithGoldOwnsAndSavesIt()
    {
        var game = Boot(5000, 0);
        game.Do("tap BtnLeft; tap BtnBuy");

        // Blaze costs 1000 gold, so 5000 − 1000 = 4000; it is paid in game money, so no Java call
        // is made.
        Assert.Equal(4000, game.Money(MoneyTypes.Gold));
        Assert.Equal("4000", game.Label("SelectPanel/GoldLabel"));
        Assert.False(game.Active("SelectPanel/BtnBuy"));
        Assert.True(game.Active("SelectPanel/BtnUpgrade"));
        Assert.False(game.Active("rechargePrice/RechargeLabel"));
        // The new character and the new balance are both in PlayerPrefs right after the purchase.
        Assert.Contains("{\"entry\":2,\"level\":1}", game.Saved("Players"));
        Assert.Contains("{\"Key\":2,\"Value\":4000}", game.Saved("Moneys"));
        Assert.Empty(Simulation.JavaCalls);
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void EndlessWithAnUnownedCharacterAsksToUnlockAndConfirmingTriesToBuyIt()
    {
        var game = Boot(0, 0);
        game.Do("tap BtnLeft; tap BtnEndless");
        Assert.True(game.Shown("PromptPanel"));
        Assert.Equal("Unlock this character first?", game.Label("PromptPanel/PopLabel"));

        game.Do("tap BtnCancel");
        Assert.False(game.Shown("PromptPanel"));
        Assert.True(GameMain.FixStatus(GameStatuses.Ready));
        // Stage's one-button prompt only closes: the cancelled unlock does not run again.
        game.Do("tap BtnStage; tap BtnEnter");
        Assert.False(game.Shown("PromptPanel"));

        // Too little gold: the confirmed unlock turns into the character's recharge prompt.
        game.Do("tap BtnEndless; tap BtnEnter");
        // 0 gold is below Blaze's 1000, so confirming the unlock leads to its 6 RMB offer with the
        // select panel still behind it, and Blaze stays at level 0.
        Assert.True(game.Shown("PromptPanel"));
        Assert.Equal("Pay 6 RMB to unlock Blaze?", game.Label("PromptPanel/PopLabel"));
        Assert.True(game.Shown("SelectPanel"));
        Assert.Equal(0, DataManager.instance.GetPlayerLevel(2));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void TooLittleMoneyForACharacterOpensTheRechargePromptItNames()
    {
        // One short of each price: 999 gold against Blaze's 1000 and 59 diamonds against Comet's
        // 60.
        var game = Boot(999, 59);
        game.Do("tap BtnLeft; tap BtnBuy");
        Assert.Equal("Pay 6 RMB to unlock Blaze?", game.Label("PromptPanel/PopLabel"));
        game.Do("tap BtnCancel; tap BtnLeft; tap BtnBuy");
        Assert.Equal("Pay 6 RMB for 70 diamonds?", game.Label("PromptPanel/PopLabel"));
        game.Do("tap BtnEnter; wait 0.1");
        // Confirming sends the 70-diamond purchase with id 102, but without PayNextPurchase
        // nothing is granted: the money and Comet's level stay as they were.
        Assert.Equal(new[] { "Buy(102, Buy70Diamond)" }, Simulation.JavaCalls);
        Assert.Equal(999, game.Money(MoneyTypes.Gold));
        Assert.Equal(59, game.Money(MoneyTypes.Diamond));
        Assert.Equal(0, DataManager.instance.GetPlayerLevel(3));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void UpgradePanelShowsLevelPagesAndPriceAndAPaidUpgradeLevelsTheCharacterUp()
    {
        var game = Boot(0, 0);
        game.Do("tap BtnUpgrade");
        Assert.True(game.Shown("PlayerPanel"));
        void Page(string page, int stars, int lives, string desc)
        {
            for (int i = 1; i <= 5; i++) Assert.True(game.Active(page + "/StarSprite_" + i) == i <= stars, page + " star " + i);
            Lives(game, page + "/LifeSprite_", lives);
            Assert.Equal(desc, game.Label(page + "/DescLabel"));
        }
        // Ace at level 1 shows one star and 3 lives, with level 2 next; one level costs 2 RMB.
        Page("CurLevelPage", 1, 3, "Sprint +1 s");
        Page("NextLevelPage", 2, 3, "Sprint +2 s");
        Assert.Equal("2 RMB", game.Label("UpgradeBtn/PriceLabel"));

        game.Do("tap UpgradeBtn");
        Assert.Equal("Pay 2 RMB to raise this character to level 2?", game.Label("PromptPanel/PopLabel"));
        game.Do("tap BtnCancel; tap FullLevelBtn");
        // FullLevelBtn offers to go straight to level 5 for 10 RMB.
        Assert.Equal("Pay 10 RMB to raise this character to level 5?", game.Label("PromptPanel/PopLabel"));
        game.Do("tap BtnCancel");

        // Marks the next Java purchase as paid, so this upgrade is granted.
        Simulation.PayNextPurchase();
        game.Do("tap UpgradeBtn; tap BtnEnter; wait 0.1");
        Assert.Equal(new[] { "Buy(109, Upgrade2Level)" }, Simulation.JavaCalls);
        Page("CurLevelPage", 2, 3, "Sprint +2 s");
        // Level 3 shows 4 lives, and the next level costs 3 RMB.
        Page("NextLevelPage", 3, 4, "Sprint +2 s");
        Assert.Equal("3 RMB", game.Label("UpgradeBtn/PriceLabel"));
        Assert.Contains("{\"entry\":1,\"level\":2}", game.Saved("Players"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void PaidFullLevelTopsTheCharacterOutAndHidesEveryUpgrade()
    {
        var game = Boot(0, 0);
        Simulation.PayNextPurchase();
        // At level 5 there is no next level: both upgrade buttons hide, the next page is empty,
        // and the select panel offers neither Buy nor Upgrade.
        game.Do("tap BtnUpgrade; tap FullLevelBtn; tap BtnEnter; wait 0.1");

        Assert.Equal(5, DataManager.instance.GetPlayerLevel(1));
        Assert.False(game.Active("UpgradeBtn") || game.Active("FullLevelBtn"));
        Assert.True(game.Active("CurLevelPage/StarSprite_5"));
        Lives(game, "CurLevelPage/LifeSprite_", 6);
        Assert.Equal("Sprint time +50%", game.Label("CurLevelPage/DescLabel"));
        Assert.False(game.Active("NextLevelPage/StarSprite_1") || game.Active("NextLevelPage/LifeSprite_1"));
        Assert.Equal("", game.Label("NextLevelPage/DescLabel"));
        game.Do("tap PlayerPanel/CloseBtn");
        Assert.False(game.Shown("PlayerPanel"));
        Assert.False(game.Active("SelectPanel/BtnUpgrade") || game.Active("SelectPanel/BtnBuy") || game.Active("SelectPanel/price"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void ShopBuysAnItemTurnsToRechargeWhenShortSwitchesPagesAndClosesToSelect()
    {
        var game = Boot(30, 0);
        game.Do("tap BtnShop");
        Assert.True(game.Shown("ShopPanel"));
        Assert.False(game.Shown("SelectPanel"));
        Assert.Equal("Sprint", game.Label("Goods_1/ItemNameLabel"));
        Assert.Equal("20", game.Label("Goods_1/PriceLabel"));
        // Sprint costs 20 gold, and the save starts with 2 of it.
        Assert.Equal("2", game.Label("Goods_1/CountLabel"));

        game.Do("tap Goods_1/BuyItemBtn");
        // 30 − 20 = 10 gold, and the Sprint count goes from 2 to 3.
        Assert.Equal(10, game.Money(MoneyTypes.Gold));
        Assert.Equal("10", game.Label("ShopPanel/GoldLabel"));
        Assert.Equal("3", game.Label("Goods_1/CountLabel"));

        game.Do("tap Goods_1/BuyItemBtn");
        // 10 gold is short of 20, so the buy switches to the recharge page and changes neither
        // gold nor count.
        Assert.True(game.Active("ShopPanel/RechargePage"));
        Assert.False(game.Active("ShopPanel/ItemPage"));
        Assert.Equal(10, game.Money(MoneyTypes.Gold));
        Assert.Equal(3, DataManager.instance.GetItemCount(ItemID.Sprint));

        game.Do("tap ItemBtn");
        Assert.True(game.Active("ShopPanel/ItemPage"));
        Assert.False(game.Active("ShopPanel/RechargePage"));
        game.Do("tap RechargeBtn");
        Assert.True(game.Active("ShopPanel/RechargePage"));

        game.Do("tap ShopPanel/CloseBtn");
        Assert.False(game.Shown("ShopPanel"));
        Assert.True(game.Shown("SelectPanel"));
        // Closing the shop returns to the select panel, whose gold label shows the new balance.
        Assert.Equal("10", game.Label("SelectPanel/GoldLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void ShopPackageCosts50DiamondsAndGives30BackWithItems()
    {
        var game = Boot(0, 60);
        game.Do("tap BtnShop; tap BuyPackageBtn");
        // 60 − 50 + 30 = 40 diamonds, and the package also raises Goods_4 to 7 and Goods_2 to 4.
        Assert.Equal(40, game.Money(MoneyTypes.Diamond));
        Assert.Equal("40", game.Label("ShopPanel/DiamondLabel"));
        Assert.Equal("7", game.Label("Goods_4/CountLabel"));
        Assert.Equal("4", game.Label("Goods_2/CountLabel"));

        game.Do("tap BuyPackageBtn");
        // With 40 diamonds the next package cannot be bought, so it goes to the recharge page and
        // nothing is spent.
        Assert.True(game.Active("ShopPanel/RechargePage"));
        Assert.Equal(40, game.Money(MoneyTypes.Diamond));
        Assert.Equal(7, DataManager.instance.GetItemCount(ItemID.Invincible));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void ShopOpenedFromARunClosesBackToTheRunAtFullSpeed()
    {
        var game = Boot(20, 0, items: "[]");
        game.Do("tap BtnEndless; wait 3; tap GamingPanel/ItemMagnet");
        Assert.True(game.Shown("ShopPanel"));
        // Opening the shop from a run stops game time with timeScale 0.
        Assert.Equal(0f, Time.timeScale);

        game.Do("tap Goods_2/BuyItemBtn; tap ShopPanel/CloseBtn");
        Assert.False(game.Shown("ShopPanel"));
        Assert.False(game.Shown("SelectPanel"));
        Assert.True(game.Shown("GamingPanel"));
        Assert.Equal(1f, Time.timeScale);
        // Goods_2 is the magnet item: one bought for 20 gold shows as 1 on the run's magnet
        // button, and closing returns to the run at timeScale 1, not to the select panel.
        Assert.Equal("1", game.Label("ItemMagnet/ItemMagnetLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void RechargeAsksThenSendsBuyToTheActivityAndGrantsOnlyWhenPaid()
    {
        var game = Boot(100, 0);
        // BtnAddGold opens the shop straight on its recharge page.
        game.Do("tap BtnAddGold");
        Assert.True(game.Active("ShopPanel/RechargePage"));
        game.Do("tap Recharge_Buy5000Gold/btn_buy");
        Assert.Equal("Pay 4 RMB for 5000 gold?", game.Label("PromptPanel/PopLabel"));

        game.Do("tap BtnCancel; wait 0.1");
        Assert.False(game.Shown("PromptPanel"));
        // Cancel sends nothing to Java.
        Assert.Empty(Simulation.JavaCalls);

        game.Do("tap Recharge_Buy5000Gold/btn_buy; tap BtnEnter; wait 0.1");
        Assert.Equal(new[] { "Buy(104, Buy5000Gold)" }, Simulation.JavaCalls);
        // Confirming without PayNextPurchase sends the purchase but grants nothing.
        Assert.Equal(100, game.Money(MoneyTypes.Gold));

        Simulation.PayNextPurchase();
        game.Do("tap Recharge_Buy5000Gold/btn_buy; tap BtnEnter; wait 0.1");
        Assert.Equal(2, Simulation.JavaCalls.Count(c => c == "Buy(104, Buy5000Gold)"));
        // Once paid, the same purchase adds 5000 to the 100 and saves the new balance.
        Assert.Equal(5100, game.Money(MoneyTypes.Gold));
        Assert.Equal("5100", game.Label("ShopPanel/GoldLabel"));
        Assert.Contains("{\"Key\":2,\"Value\":5100}", game.Saved("Moneys"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void EachPaidShopRechargeGrantsWhatItsPromptPromises()
    {
        var game = Boot(0, 0);
        game.Do("tap BtnAddDiamond");
        (string button, string prompt, int gold, int diamonds)[] cases =
        {
            ("Recharge_Buy20Diamond/btn_buy", "Pay 2 RMB for 20 diamonds?", 0, 20),
            ("Recharge_Buy70Diamond/btn_buy", "Pay 6 RMB for 70 diamonds?", 0, 90),
            ("Recharge_Buy140Diamond/btn_buy", "Pay 10 RMB for 140 diamonds?", 0, 230),
            ("Recharge_BuyDiamondPackage/btn_buy", "Pay 8 RMB for 60 diamonds and 5000 gold?", 5000, 290),
            ("Recharge_6/btn_buy", "Pay 6 RMB for the item package and 30 diamonds?", 5000, 320),
        };
        // Each case is (button, prompt, gold after, diamonds after), and the totals add up: 20,
        // then +70 = 90, +140 = 230, +60 with 5000 gold = 290, and +30 = 320.
        foreach (var c in cases)
        {
            // The item package is on the item page, so the tab switches before its button is
            // tapped.
            if (c.button == "Recharge_6/btn_buy") game.Do("tap ItemBtn");
            Simulation.PayNextPurchase();
            game.Do("tap " + c.button);
            Assert.Equal(c.prompt, game.Label("PromptPanel/PopLabel"));
            game.Do("tap BtnEnter; wait 0.1");
            Assert.Equal((c.gold, c.diamonds), (game.Money(MoneyTypes.Gold), game.Money(MoneyTypes.Diamond)));
        }
        Assert.Equal("Buy(106, BuyItemPackage)", Simulation.JavaCalls.Last());
        // After the item package, Sprint is at 7 and Goods_2 at 4.
        Assert.Equal("7", game.Label("Goods_1/CountLabel"));
        Assert.Equal("4", game.Label("Goods_2/CountLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void NovicePackageCosts50DiamondsGivesItemsAnd100DiamondsThenIsNoLongerOffered()
    {
        var game = Boot(0, 60, bought: false);
        Assert.True(game.Shown("PackagePanel"));
        Assert.True(game.Active("SelectPanel/BtnPackage"));
        game.Do("tap PackagePanel/BuyBtn");

        Assert.False(game.Shown("PackagePanel"));
        // 60 − 50 + 100 = 110 diamonds.
        Assert.Equal(110, game.Money(MoneyTypes.Diamond));
        Assert.Equal("110", game.Label("SelectPanel/DiamondLabel"));
        // Sprint stays at its starting 2, while Magnet, Multiply and Invincible rise to 7, 7 and
        // 4.
        Assert.Equal(new[] { 2, 7, 7, 4 }, new[] { ItemID.Sprint, ItemID.Magnet, ItemID.Multiply, ItemID.Invincible }
            .Select(i => DataManager.instance.GetItemCount(i)));
        Assert.False(game.Active("SelectPanel/BtnPackage"));

        // The package purchase lasts through a restart: the panel and its button stay hidden and
        // the diamonds are kept.
        game.Restart();
        Assert.False(game.Shown("PackagePanel"));
        Assert.False(game.Active("SelectPanel/BtnPackage"));
        Assert.Equal(110, game.Money(MoneyTypes.Diamond));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void NovicePackageWithTooFewDiamondsOpensTheRechargePageWhereAPaidPackageGrantsIt()
    {
        var game = Boot(0, 49, bought: false);
        // 49 is below 50, so the package panel closes and the shop opens on its recharge page;
        // nothing is spent and Invincible is still at its starting 2.
        game.Do("tap PackagePanel/BuyBtn");
        Assert.False(game.Shown("PackagePanel"));
        Assert.True(game.Shown("ShopPanel"));
        Assert.True(game.Active("ShopPanel/RechargePage"));
        Assert.Equal(49, game.Money(MoneyTypes.Diamond));
        Assert.Equal(2, DataManager.instance.GetItemCount(ItemID.Invincible));

        game.Do("tap ShopPanel/CloseBtn; tap BtnPackage");
        Assert.True(game.Shown("PackagePanel"));
        game.Do("tap PackagePanel/CloseBtn");
        Assert.False(game.Shown("PackagePanel"));
        // Closing the package panel by hand keeps BtnPackage on the select panel, so the package
        // can be opened again.
        Assert.True(game.Active("SelectPanel/BtnPackage"));

        game.Do("tap BtnAddDiamond; tap Recharge_BuyNovicePackage/btn_buy");
        Simulation.PayNextPurchase();
        Assert.Contains("java: Buy(114, BuyNovicePackage)", game.Do("tap BtnEnter; wait 0.1"));
        // The paid novice recharge grants 100 diamonds without taking 50, so 49 + 100 = 149, and
        // gives the same items as the diamond purchase.
        Assert.Equal(149, game.Money(MoneyTypes.Diamond));
        Assert.Equal(new[] { 2, 7, 7, 4 }, new[] { ItemID.Sprint, ItemID.Magnet, ItemID.Multiply, ItemID.Invincible }
            .Select(i => DataManager.instance.GetItemCount(i)));
        game.Do("tap ShopPanel/CloseBtn");
        Assert.False(game.Active("SelectPanel/BtnPackage"));
        // The BuyPackage flag is saved, so the button stays hidden from then on.
        Assert.Equal(1, PlayerPrefs.GetInt("BuyPackage"));
        Assert.Empty(Simulation.Errors);
    }
}
