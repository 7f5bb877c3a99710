/*
 * Checks the pet screens through the Play host: browsing pets, hatching and feeding, choosing the
 * active pet, the hatch and feed shops paid in diamonds, and eggs earned from achievements. Boot
 * builds the save data each test starts from and is also used by ModeTests. Tests read labels,
 * sprite names and slider values from the host's UI, compare saved JSON, and end by requiring that
 * no error was logged.
 */
using System;
using UnityEngine;
using Xunit;

public class PetTests
{
    // Past the guide, movies and package offer, with this wallet and extra saves "Key=value".
    internal static Play Boot(int gold = 0, int diamonds = 0, params string[] more) => new Play(save: p =>
    {
        p("PassGuide", 1); p("PlayGame", 1); p("BuyPackage", 1);
        // Moneys stores gold under key 2 and diamonds under key 3, the keys other tests look for
        // in the saved JSON.
        p("Moneys", "[{\"Key\":2,\"Value\":" + gold + "},{\"Key\":3,\"Value\":" + diamonds + "}]");
        // Each extra entry is split at its first '=', so a JSON value that itself contains '='
        // stays whole.
        foreach (var kv in more) p(kv.Remove(kv.IndexOf('=')), kv.Substring(kv.IndexOf('=') + 1));
    });
    /// <summary>
    /// Reads the value of the UISlider on the object at this path under the host.
    /// </summary>
    static float Slider(Play game, string path) => game.Host.Find(path).GetComponent<UISlider>().value;

    [Fact]
    public void PetPanelBrowsesPetsBothWaysWithTheirTextsAndSpriteThenOpensTheEggPanel()
    {
        var game = Boot();
        // Browsing wraps around. Left from Puff (1) gives Spark (2), right twice goes 2 to 1 and
        // then wraps to Flare (4), and left from 4 wraps back to Puff. Level 1 pets show an empty
        // second modifier label.
        game.Do("tap BtnPet");
        string Pet() => string.Join("|", game.Label("PetPanel/NameLabel"), game.Label("ModLabel1"), game.Label("ModLabel2"), game.Label("ModSkill"), game.Sprite("PetSprite"));
        Assert.Equal("Puff|Magnet +1 s||Magnet +1 s|Pet_1", Pet());
        game.Do("tap LeftBtn");
        Assert.Equal("Spark|Invincible +1 s||Invincible +1 s|Pet_2", Pet());
        game.Do("tap RightBtn; tap RightBtn");
        Assert.Equal("Flare|Score +100%||Score +100%|Pet_4", Pet());
        game.Do("tap LeftBtn");
        Assert.Equal("Puff", game.Label("PetPanel/NameLabel"));
        game.Do("tap EggBtn");
        Assert.True(game.Shown("EggPanel"));
        Assert.False(game.Shown("PetPanel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void EggPanelPagesShowsCollectProgressHatchesFeedsActivatesAndRecalls()
    {
        // Achievement key 0 at 150 is half of Pebble's 300 m, so the collect slider reads 0.5.
        var game = Boot(0, 0, "Achievements=[{\"Key\":0,\"Value\":150}]");
        game.Do("tap BtnPet; tap EggBtn");
        // Fresh saves hold 3 hatch items and 2 feed items, and Puff needs 2 hatches.
        Assert.Equal("3", game.Label("EggPanel/HatchLabel"));
        Assert.Equal("2", game.Label("EggPanel/FeedLabel"));
        Assert.Equal("0/2", game.Label("Pet_1/HatchGroup/ProgressLabel"));
        game.Do("tap right_btn");
        Assert.Equal("Pebble", game.Label("Pet_1/CollectGroup/NameLabel"));
        Assert.Equal("Run 300 m in total", game.Label("Pet_1/CollectGroup/GetDescLabel"));
        Assert.Equal("150/300", game.Label("Pet_1/CollectGroup/ProgressLabel"));
        Assert.Equal(0.5f, Slider(game, "Pet_1/CollectGroup/Progress"));
        Assert.Equal("Flare", game.Label("Pet_2/CollectGroup/NameLabel"));
        game.Do("tap left_btn");
        Assert.Equal("Puff", game.Label("Pet_1/HatchGroup/NameLabel"));

        // Two hatch taps spend 2 of the 3 hatch items and make Puff a level 1 pet. Its active
        // button stays hidden until level 2, and the save records status 2 with hatch 2.
        game.Do("tap Pet_1/HatchGroup/HatchBtn");
        Assert.Equal("1/2", game.Label("Pet_1/HatchGroup/ProgressLabel"));
        game.Do("tap Pet_1/HatchGroup/HatchBtn");
        Assert.False(game.Active("Pet_1/HatchGroup"));
        Assert.Equal("1", game.Label("EggPanel/HatchLabel"));
        Assert.Equal("Lv.1", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.Equal("Needs level 2", game.Label("Pet_1/FeedGroup/NeedLevelLabel"));
        Assert.False(game.Active("Pet_1/FeedGroup/ActiveBtn"));
        Assert.Contains("\"entry\":1,\"status\":2,\"hatch\":2,\"feed\":0,\"level\":1}", game.Saved("Pets"));

        // Two feeds reach level 2, reset progress to 0 of 3 and use up both feed items.
        game.Do("tap Pet_1/FeedGroup/FeedBtn");
        Assert.Equal("1/2", game.Label("Pet_1/FeedGroup/ProgressLabel"));
        game.Do("tap Pet_1/FeedGroup/FeedBtn");
        Assert.Equal("Lv.2", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.Equal("0/3", game.Label("Pet_1/FeedGroup/ProgressLabel"));
        Assert.Equal("Double coins +1 s", game.Label("Pet_1/FeedGroup/CurLevel/CurModifyDesc2"));
        Assert.Equal("0", game.Label("EggPanel/FeedLabel"));

        // Activating makes Puff the selected pet (1); calling it back resets the selection to 0.
        game.Do("tap Pet_1/FeedGroup/ActiveBtn");
        Assert.True(game.Active("Pet_1/FeedGroup/CallbackBtn"));
        Assert.False(game.Active("Pet_1/FeedGroup/ActiveBtn"));
        Assert.Equal(1, DataManager.instance.SelectPet);
        game.Do("tap Pet_1/FeedGroup/CallbackBtn");
        Assert.True(game.Active("Pet_1/FeedGroup/ActiveBtn"));
        Assert.Equal(0, DataManager.instance.SelectPet);

        // Feeding with no feed left opens the feed shop instead. Closing it returns to the egg
        // panel with the level unchanged.
        game.Do("tap Pet_1/FeedGroup/FeedBtn");
        Assert.True(game.Shown("FeedShopPanel"));
        game.Do("tap FeedShopPanel/CloseBtn");
        Assert.True(game.Shown("EggPanel"));
        Assert.Equal("Lv.2", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void HatchAndFeedShopsSellForDiamondsTurnToRechargeWhenShortAndCloseBack()
    {
        var game = Boot(0, 30);
        // Hatching Puff twice and the second pet once uses all 3 hatch items, so the fourth tap
        // opens the hatch shop.
        game.Do("tap BtnPet; tap EggBtn; tap Pet_1/HatchGroup/HatchBtn; tap Pet_1/HatchGroup/HatchBtn; tap Pet_2/HatchGroup/HatchBtn");
        game.Do("tap Pet_2/HatchGroup/HatchBtn");
        Assert.True(game.Shown("HatchShopPanel"));
        Assert.False(game.Shown("EggPanel"));
        // Goods 5 sells 1 hatch for 5 diamonds, and goods 6 sells 5 for 20.
        Assert.Equal("0|30|x1|5|x5|20|Money_Diamond", string.Join("|", game.Label("HatchShopPanel/HatchLabel"), game.Label("HatchShopPanel/DiamondLabel"),
            game.Label("Goods_5/ItemCount"), game.Label("Goods_5/MoneyLabel"), game.Label("Goods_6/ItemCount"), game.Label("Goods_6/MoneyLabel"), game.Sprite("Goods_6/MoneyIcon")));
        // Buying 5 hatches: 30 − 20 = 10 diamonds and 0 + 5 hatches.
        game.Do("tap Goods_6/BuyBtn");
        Assert.Equal("5", game.Label("HatchShopPanel/HatchLabel"));
        Assert.Equal("10", game.Label("HatchShopPanel/DiamondLabel"));
        game.Do("tap HatchShopPanel/CloseBtn");
        Assert.True(game.Shown("EggPanel"));
        Assert.Equal("5", game.Label("EggPanel/HatchLabel"));

        game.Do("tap AddFeedBtn");
        // Feed goods cost 2 diamonds for 1 or 8 for 5. Buying 5 takes feed from 2 to 7 and
        // diamonds from 10 to 2.
        Assert.Equal("2|x1|2|x5|8", string.Join("|", game.Label("FeedShopPanel/FeedLabel"), game.Label("Goods_7/ItemCount"), game.Label("Goods_7/MoneyLabel"),
            game.Label("Goods_8/ItemCount"), game.Label("Goods_8/MoneyLabel")));
        game.Do("tap Goods_8/BuyBtn");
        Assert.Equal("7", game.Label("FeedShopPanel/FeedLabel"));
        Assert.Equal("2", game.Label("FeedShopPanel/DiamondLabel"));
        // With 2 diamonds, another purchase of 8 opens the shop's recharge page and changes
        // neither diamonds nor feed.
        game.Do("tap Goods_8/BuyBtn");
        Assert.True(game.Shown("ShopPanel"));
        Assert.True(game.Active("ShopPanel/RechargePage"));
        Assert.False(game.Shown("FeedShopPanel"));
        Assert.Equal(2, game.Money(MoneyTypes.Diamond));
        Assert.Equal(7, DataManager.instance.GetItemCount(ItemID.Feed));

        // The hatch shop behaves the same way: 2 diamonds cannot pay 20, so hatch stays at 5 and
        // the saved diamonds stay at 2.
        game.Do("tap ShopPanel/CloseBtn; tap BtnPet; tap EggBtn; tap AddHatchBtn; tap Goods_6/BuyBtn");
        Assert.True(game.Shown("ShopPanel"));
        Assert.Equal(2, game.Money(MoneyTypes.Diamond));
        Assert.Equal(5, DataManager.instance.GetItemCount(ItemID.Hatch));
        Assert.Contains("{\"Key\":3,\"Value\":2}", game.Saved("Moneys"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void AchievementCompletedInARunGivesItsPetAsAnEggAtTheNextReady()
    {
        var game = Boot(0, 0, "Achievements=[{\"Key\":0,\"Value\":200}]");
        // Starting at 200 of Pebble's 300, a right-lane run until death pushes the saved value
        // past 300. Pet 3 is not in the saves while the record panel shows. Only after returning
        // to select does it appear as an egg needing 2 hatches.
        game.Do("tap BtnEndless; wait 2.5; key D; wait 13");
        Assert.True(game.Shown("EndlessFailPanel"));
        game.Do("tap Btn_Close");
        Assert.True(game.Shown("EndlessRecordPanel"));
        Assert.DoesNotContain("\"entry\":3", game.Saved("Pets"));
        Assert.Matches("^\\[\\{\"Key\":0,\"Value\":3\\d\\d\\}", game.Saved("Achievements"));
        game.Do("tap Btn_Close; tap BtnPet; tap EggBtn; tap right_btn");
        Assert.Equal("Pebble", game.Label("Pet_1/HatchGroup/NameLabel"));
        Assert.Equal("0/2", game.Label("Pet_1/HatchGroup/ProgressLabel"));
        Assert.Equal("0/3", game.Label("Pet_2/CollectGroup/ProgressLabel"));
        Assert.Equal(PetStatuses.Egg, DataManager.instance.GetPet(3).PetStatus);
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void PetRulesTopLevelNeedLevelOneSelectedPetAndAchievementThresholds()
    {
        // Puff is saved at level 3, the top row, and the second pet hatched at level 1. For
        // achievements, key 0 is one short of 300 and key 3 is at 3.
        var game = Boot(0, 0, "Pets=[{\"entry\":1,\"status\":2,\"hatch\":2,\"feed\":0,\"level\":3},{\"entry\":2,\"status\":2,\"hatch\":3,\"feed\":0,\"level\":1}]",
            "Achievements=[{\"Key\":0,\"Value\":299},{\"Key\":3,\"Value\":3}]");
        game.Do("tap BtnPet");
        // Level 3 modifiers give magnet and double coins 2 s each.
        Assert.Equal("Magnet +2 s|Double coins +2 s", game.Label("ModLabel1") + "|" + game.Label("ModLabel2"));
        game.Do("tap EggBtn");
        Assert.Equal("Lv.3", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.False(game.Active("Pet_1/FeedGroup/NextLevel"));
        // At the top level the next-level block is hidden, and feeding still counts progress (1 of
        // 99) without raising the level.
        game.Do("tap Pet_1/FeedGroup/FeedBtn");
        Assert.Equal("Lv.3", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.Equal("1/99", game.Label("Pet_1/FeedGroup/ProgressLabel"));

        // The second pet can be activated at level 1. Activating Puff after it leaves only Puff
        // selected.
        Assert.True(game.Active("Pet_2/FeedGroup/ActiveBtn"));
        game.Do("tap Pet_2/FeedGroup/ActiveBtn; tap Pet_1/FeedGroup/ActiveBtn");
        Assert.True(game.Active("Pet_1/FeedGroup/CallbackBtn"));
        Assert.True(game.Active("Pet_2/FeedGroup/ActiveBtn"));
        Assert.False(game.Active("Pet_2/FeedGroup/CallbackBtn"));

        // 299 of 300 leaves Pebble uncollected, while key 3 at 3 is enough to put Flare in the
        // hatch group at 0 of 3.
        game.Do("tap right_btn");
        Assert.Equal("299/300", game.Label("Pet_1/CollectGroup/ProgressLabel"));
        Assert.Equal("Flare", game.Label("Pet_2/HatchGroup/NameLabel"));
        Assert.Equal("0/3", game.Label("Pet_2/HatchGroup/ProgressLabel"));
        Assert.Empty(Simulation.Errors);

        // A level past the last row still draws the pet and its buttons, without feed progress.
        game = Boot(0, 0, "Pets=[{\"entry\":1,\"status\":2,\"hatch\":2,\"feed\":0,\"level\":4}]");
        game.Do("tap BtnPet; tap EggBtn");
        // Level 4 has no row, so the current-level block is hidden but the active button still
        // shows.
        Assert.Equal("Lv.4", game.Label("Pet_1/FeedGroup/LevelLabel"));
        Assert.False(game.Active("Pet_1/FeedGroup/CurLevel"));
        Assert.True(game.Active("Pet_1/FeedGroup/ActiveBtn"));
        Assert.Empty(Simulation.Errors);
    }
}
