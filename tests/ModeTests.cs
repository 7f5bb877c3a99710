/*
 * Drives whole runs of the game through the Play host. Each test boots from saves holding 5000
 * gold, taps and waits by command strings, then checks labels, shown panels, time scale, the
 * runner's z and saved JSON. Each test also requires that no error was logged. Boot forwards to
 * PetTests.Boot, so the saves share that file's guide and wallet keys. UntilDead and Z let a test
 * wait for death and watch whether the run moves. The "wait 3.1" after each death relies on the
 * result panel appearing between 2.9 and 3.1 seconds after dying, as the endless test pins down.
 */
using UnityEngine;
using Xunit;

public class ModeTests
{
    /// <summary>
    /// Gold is always 5000, which the gold checks start from (5005 is 5000 plus one run's 5 gold).
    /// A stages string becomes the saved "Stages" value; without one, nothing beyond
    /// PetTests.Boot's keys is saved.
    /// </summary>
    static Play Boot(int diamonds = 200, string stages = null)
    {
        return PetTests.Boot(5000, diamonds, stages == null ? new string[0] : new[] { "Stages=" + stages });
    }

    /// <summary>
    /// Steps one frame at a time until the game reports Dead. The 2000-frame cap means a run that
    /// never dies fails the assert instead of hanging the test.
    /// </summary>
    static void UntilDead()
    {
        for (int i = 0; i < 2000 && !GameMain.FixStatus(GameStatuses.Dead); i++) Simulation.Step();
        Assert.True(GameMain.FixStatus(GameStatuses.Dead));
    }

    /// <summary>
    /// The runner's world z. Comparing it across a wait tells a frozen run (same z) from a moving
    /// one, and gives its speed (25 per second after a continue).
    /// </summary>
    static float Z { get { return RunnerController.instance.transform.position.z; } }

    [Fact]
    public void UsingAnItemInARunStartsItsBuffAndWithNoneLeftTheShopOpensPaused()
    {
        var game = Boot();
        game.Do("tap BtnEndless;wait 3;tap ItemMagnet");
        Assert.Equal("1", game.Label("ItemMagnetLabel"));
        Assert.Equal("Magnet", game.Label("BuffTime/NameLabel"));
        // The first tap spends one of two magnets, and the saved Items list already shows item 2
        // with count 1.
        Assert.Contains("{\"ItemID\":2,\"entry\":2,\"count\":1}", game.Saved("Items"));

        game.Do("tap ItemMagnet");
        Assert.Equal("0", game.Label("ItemMagnetLabel"));
        // Used again while running, the magnet counts its 5 s once more from the start.
        game.Do("wait 3");
        Assert.Equal("Magnet", game.Label("BuffTime/NameLabel"));
        // With no magnet left, the tap opens the shop on its item page and sets time scale to 0.
        // The unchanged z after a second proves the run is frozen.
        game.Do("tap ItemMagnet");
        Assert.True(game.Shown("ShopPanel"));
        Assert.True(game.Active("ShopPanel/ItemPage"));
        Assert.False(game.Active("ShopPanel/RechargePage"));
        Assert.Equal(0f, Time.timeScale);
        float z = Z;
        game.Do("wait 1");
        Assert.Equal(z, Z);
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void PauseShowsTheRunTotalsContinueRunsOnAndMainMenuReturnsToSelect()
    {
        var game = Boot();
        game.Do("tap BtnEndless;wait 3.5;tap PauseBtn");
        Assert.True(game.Shown("PausePanel"));
        Assert.False(game.Shown("GamingPanel"));
        // Score 32 is distance 26 plus twice the gold of 3. The same rule gives 235 = 225 + 2×5
        // and 340 = 300 + 2×20 further down.
        Assert.Equal("26", game.Label("PausePanel/DistanceLabel"));
        Assert.Equal("3", game.Label("PausePanel/GoldLabel"));
        Assert.Equal("32", game.Label("PausePanel/ScoreLabel"));
        Assert.Equal(0f, Time.timeScale);
        float z = Z;
        game.Do("wait 1");
        Assert.Equal(z, Z);

        // Continuing restores time scale 1. One more second moves the distance from 26 to 51, that
        // is 25 per second.
        game.Do("tap PausePanel/ContinueBtn");
        Assert.True(game.Shown("GamingPanel"));
        Assert.Equal(1f, Time.timeScale);
        game.Do("wait 1");
        Assert.Equal("51", game.Label("GamingPanel/DistanceLabel"));

        // Main menu from the pause returns to the select panel in Ready state with time scale back
        // at 1. The second run must then match the first's 26 m and 3 gold at 3.5 s.
        game.Do("tap PauseBtn;tap MainBtn");
        Assert.True(game.Shown("SelectPanel"));
        Assert.False(game.Shown("PausePanel"));
        Assert.True(GameMain.FixStatus(GameStatuses.Ready));
        Assert.Equal(1f, Time.timeScale);
        // A new run starts afresh: same distance and gold as the first at the same time.
        game.Do("tap BtnEndless;wait 3.5");
        Assert.Equal("26", game.Label("GamingPanel/DistanceLabel"));
        Assert.Equal("3", game.Label("GamingPanel/GoldLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void DeathOpensTheFailPanelReliveForDiamondsThenCloseShowsTheRecordAndCreditsGold()
    {
        // 30 diamonds pay for one relive (leaving 10) but not a second, which is why the second
        // relive asks for money instead.
        var game = Boot(diamonds: 30);
        int feed = DataManager.instance.GetItemCount(ItemID.Feed), multiply = DataManager.instance.GetItemCount(ItemID.Multiply);
        // Left: obstacle (life 2); middle: treasure and coins; right: the step-2 QTE left unanswered kills.
        game.Do("tap BtnEndless;wait 2.5;key A;wait 1.5;key D;wait 4;key D");
        // Life_3 hidden after the left-lane obstacle shows that the hit cost a life.
        Assert.False(game.Active("Life/Life_3"));
        UntilDead();
        // The fail panel must still be hidden 2.9 s after death and shown by 3.1 s.
        game.Do("wait 2.9");
        Assert.False(game.Shown("EndlessFailPanel"));
        game.Do("wait 0.2");
        Assert.True(game.Shown("EndlessFailPanel"));

        // Relive takes 20 diamonds (30 to 10) and refills lives, so Life_3 shows again but Life_4
        // does not.
        game.Do("tap Btn_Relive");
        Assert.Equal(10, game.Money(MoneyTypes.Diamond));
        Assert.True(game.Shown("GamingPanel"));
        Assert.True(game.Active("Life/Life_3"));
        Assert.False(game.Active("Life/Life_4"));
        game.Do("wait 1");
        Assert.Equal("200", game.Label("GamingPanel/DistanceLabel"));

        UntilDead();
        // At the second death only 10 diamonds remain, so the relive becomes a pay prompt and
        // spends nothing.
        game.Do("wait 3.1;tap Btn_Relive");
        Assert.Equal("Pay 2 RMB to revive?", game.Label("PromptPanel/PopLabel"));
        Assert.Equal(10, game.Money(MoneyTypes.Diamond));

        // Cancelling the prompt and closing gives the record panel. Its score is 235 = distance
        // 225 + 2 × gold 5, with no bonus, plus a random reward of one item and 1 to 99 gold.
        game.Do("tap PromptPanel/BtnCancel;tap EndlessFailPanel/Btn_Close");
        Assert.True(game.Shown("EndlessRecordPanel"));
        Assert.Equal("5", game.Label("EndlessRecordPanel/GoldLabel"));
        Assert.Equal("225", game.Label("EndlessRecordPanel/DistanceLabel"));
        Assert.Equal("235", game.Label("EndlessRecordPanel/ScoreLabel"));
        Assert.Equal("Bonus +0", game.Label("ScoreAddLabel"));
        Assert.Equal("×1", game.Label("rewardItemLabel"));
        Assert.Matches("^×[1-9][0-9]?$", game.Label("rewardGoldLabel"));
        // The expected gold is 5000, plus the run's 5, plus the rolled reward read back from its
        // label. The reward item comes from the icon's sprite name, so either Feed or Multiply
        // passes, each checked against its own count from before the run.
        int gold = 5005 + int.Parse(game.Label("rewardGoldLabel").Substring(1));
        var item = System.Enum.Parse<ItemID>(game.Sprite("rewardItemIcon").Substring("Item_Icon_".Length));
        int count = (item == ItemID.Feed ? feed : multiply) + 1;
        Assert.Equal(gold, game.Money(MoneyTypes.Gold));
        Assert.Equal(count, DataManager.instance.GetItemCount(item));
        Assert.Contains("{\"Key\":2,\"Value\":" + gold + "}", game.Saved("Moneys"));

        game.Do("tap EndlessRecordPanel/Btn_Close");
        Assert.True(game.Shown("SelectPanel"));
        Assert.False(game.Shown("EndlessRecordPanel"));
        Assert.Equal(gold.ToString(), game.Label("SelectPanel/GoldLabel"));
        // Checking the same gold and item count after Restart shows that the reward reached the
        // saves, not just the screen.
        game.Restart();
        Assert.Equal(gold, game.Money(MoneyTypes.Gold));
        Assert.Equal(count, DataManager.instance.GetItemCount(item));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void StageOneRunToThreeStarsWinsKeepsTheRecordAndOpensStageTwo()
    {
        var game = Boot();
        // On fresh saves stage 1 can be selected and has no stars, while stage 2 is locked.
        // Tapping the lock opens no start panel.
        game.Do("tap BtnStage");
        Assert.True(game.Active("Stage_1/Select"));
        Assert.False(game.Active("Stage_1/star/star01/Full"));
        Assert.True(game.Active("Stage_2/Lock"));
        game.Do("tap Stage_2/Lock");
        Assert.False(game.Shown("StageStartPanel"));

        game.Do("tap Stage_1/Select");
        Assert.Equal("1", game.Label("StageStartPanel/StageLabel"));
        Assert.Equal("Run 100 m", game.Label("StageStartPanel/ObjectiveLabel"));

        game.Do("tap StartBtn");
        Assert.True(game.Shown("GamingPanel"));
        // The third objective bar targets 300, the mark for all three stars in this stage.
        Assert.Equal("300", game.Label("ObjectiveBar3/TargetLabel"));
        Assert.False(game.Active("ObjectiveBar1/Star"));
        // After 4.1 s the runner is past 100 m (shown as 103). That lights the first bar's star
        // and the first objective star, while bar 2 stays unstarred.
        game.Do("wait 4.1");
        Assert.Equal("Run 103 m", game.Label("ObjectiveValueLabel"));
        Assert.True(game.Active("ObjectiveBar1/Star"));
        Assert.False(game.Active("ObjectiveBar2/Star"));
        Assert.True(game.Active("ObjectiveStars/ObjectiveStar1"));
        Assert.Equal(0.035f, game.Host.Find("ObjectiveBar2/Bar").GetComponent<UISprite>().fillAmount, 3);

        // At 12 s in all the run reaches 300 m, stops by itself and opens the win panel with three
        // stars. Its score is 340 = 300 + 2 × 20 gold.
        game.Do("wait 7.9");
        Assert.True(game.Shown("StageWinPanel"));
        Assert.False(RunnerController.instance.running);
        Assert.True(game.Active("Stars/star3"));
        Assert.Equal("20", game.Label("StageWinPanel/GoldLabel"));
        Assert.Equal("340", game.Label("StageWinPanel/ScoreLabel"));

        game.Do("tap OkBtn");
        Assert.True(game.Shown("SelectPanel"));
        // The run's 20 gold and the gold rolled (seed 1) for its treasures.
        Assert.Equal(5058, game.Money(MoneyTypes.Gold));
        // The saved stage 1 entry holds score 340, the 300 m reached, and three stars both as
        // current and record.
        Assert.Contains("\"entry\":1,\"recScore\":340,\"objectiveCurArg\":300.0,\"objectiveCurStar\":3,\"objectiveRecStar\":3", game.Saved("Stages"));
        // Passing stage 1 marks it passed with three full stars and unlocks stage 2; stage 3 stays
        // locked.
        game.Do("tap BtnStage");
        Assert.True(game.Active("Stage_1/Pass"));
        Assert.True(game.Active("Stage_1/star/star03/Full"));
        Assert.True(game.Active("Stage_2/Select"));
        Assert.True(game.Active("Stage_3/Lock"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void StageDeathWithAStarWinsAndWithoutOneFailsToContinueOrClose()
    {
        // Stage 1 is saved as passed with record score 1000 and three stars, and stage 2 as passed
        // with one star, so stage 3 can be selected.
        var game = Boot(diamonds: 30, stages: "[{\"passFlag\":true,\"entry\":1,\"recScore\":1000,\"objectiveCurArg\":300.0,\"objectiveCurStar\":3,\"objectiveRecStar\":3},"
            + "{\"passFlag\":true,\"entry\":2,\"recScore\":10,\"objectiveCurArg\":10.0,\"objectiveCurStar\":1,\"objectiveRecStar\":1}]");
        // Right lane: the step-2 QTE left unanswered kills at ~174 m (stage 1: one star).
        game.Do("tap BtnStage;tap Stage_1/Pass;tap StartBtn;key D");
        UntilDead();
        // Dying past 100 m still earns one star, and one star counts as a win rather than a fail.
        game.Do("wait 3.1");
        Assert.True(game.Shown("StageWinPanel"));
        Assert.True(game.Active("Stars/star1"));
        Assert.False(game.Active("Stars/star2"));
        game.Do("tap CloseBtn");
        // The record score 1000 and three record stars are kept, while this run's 175-odd metres
        // and one star are stored as the current values.
        Assert.Matches("\"entry\":1,\"recScore\":1000,\"objectiveCurArg\":175\\.\\d+,\"objectiveCurStar\":1,\"objectiveRecStar\":3", game.Saved("Stages"));

        // Stage 3 (magnet time): no magnet in the right lane, so death without a star.
        game.Do("tap BtnStage;tap Stage_3/Select;tap StartBtn;key D");
        UntilDead();
        game.Do("wait 3.1");
        // No star means the fail panel. Its continue costs 20 diamonds (30 to 10) and resumes the
        // run.
        Assert.True(game.Shown("StageFailPanel"));
        Assert.Equal("3", game.Label("StageFailPanel/StageLabel"));
        game.Do("tap StageFailPanel/ContinueBtn");
        Assert.Equal(10, game.Money(MoneyTypes.Diamond));
        Assert.True(game.Shown("GamingPanel"));
        float z = Z;
        game.Do("wait 1");
        // Compared to 0 decimal places: after a second the runner is about 25 units further in z.
        Assert.Equal(z + 25, Z, 0);

        UntilDead();
        // Closing after the second death returns to select in Ready state. Stage 3 stays
        // selectable, and stage 2 still shows only its one star.
        game.Do("wait 3.1;tap StageFailPanel/CloseBtn");
        Assert.True(game.Shown("SelectPanel"));
        Assert.True(GameMain.FixStatus(GameStatuses.Ready));
        game.Do("tap BtnStage");
        Assert.True(game.Active("Stage_3/Select"));
        Assert.True(game.Active("Stage_2/star/star01/Full"));
        Assert.False(game.Active("Stage_2/star/star02/Full"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void TapOnTheMovingObstacleFiresAMissileThatDestroysIt()
    {
        var game = Boot();
        // Waits until the moving obstacle is on the track. Its z falling over 0.1 s shows it moves
        // toward smaller z, against the runner.
        game.Do("tap BtnEndless;wait 2.5;wait 15.1");
        var obstacle = Object.FindObjectOfType<MovingObstacle>();
        float z = obstacle.transform.position.z;
        game.Do("wait 0.1");
        Assert.True(obstacle.transform.position.z < z);
        // A touch away from the obstacle, near the top middle of the 800 by 480 screen, must fire
        // nothing.
        game.Do("touch 400 450");
        Assert.Null(Object.FindObjectOfType<Missile>());

        var cam = GameObject.FindWithTag("GameCamera").GetComponent<Camera>();
        // Touching the screen point 2 units above the obstacle fires a missile. Within a second
        // the missile is gone and the obstacle deactivated, while the run goes on.
        var p = cam.WorldToScreenPoint(obstacle.transform.position + Vector3.up * 2);
        game.Do("touch " + p.x + " " + p.y);
        Assert.NotNull(Object.FindObjectOfType<Missile>());
        game.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<Missile>());
        Assert.False(obstacle.gameObject.activeInHierarchy);
        Assert.True(RunnerController.instance.running);
        Assert.Empty(Simulation.Errors);
    }
}
