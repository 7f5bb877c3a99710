/*
 * Checks game rules against the running game: stat formulas, a missing level row, the finish-point
 * speed bonus, stage objective stars, status-handler order and table loading. Most tests boot a
 * fresh game with a save that has passed the guide and already played. They make a few moves, then
 * read DataManager, GameMain or the loaded tables and compare them with numbers worked out from
 * the bundled data. Checking Simulation.Errors at the end makes any error logged on the way fail
 * the test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Boots with the guide passed and a game already played; owned players, current choices and
    /// pets are given as JSON strings, and pets default to none.
    /// </summary>
    static Play Boot(string players, string customs, string pets = "[]")
    {
        return new Play(save: p => { p("PassGuide", 1); p("PlayGame", 1); p("Players", players); p("Customs", customs); p("Pets", pets); });
    }

    [Fact]
    public void StatsAreBasePlusAddsTimesOnePlusMulsAndFractionalBonusesCount()
    {
        // Player 1 level 4: SprintTime Mul 0.5; pet 3 level 3: MultiplyTime +2, SprintTime +2.
        var game = Boot("[{\"entry\":1,\"level\":4}]", "{\"selectPlayer\":1,\"selectPet\":3}", "[{\"entry\":3,\"status\":2,\"level\":3}]");
        game.Do("tap BtnEndless;wait 2.6");
        var gamer = DataManager.instance.RunningGamer;
        // With a base of 5, as MagnetTime shows, SprintTime is (5 + 2) × (1 + 0.5) = 10.5 and
        // MultiplyTime is 5 + 2 = 7.
        Assert.Equal(10.5f, (float)gamer.GetState(ModifyStateType.SprintTime));
        Assert.Equal(7f, (float)gamer.GetState(ModifyStateType.MultiplyTime));
        Assert.Equal(5f, (float)gamer.GetState(ModifyStateType.MagnetTime));

        // Player 3 level 3: AdditionGold +2; the first 5 coins of the middle lane.
        game = Boot("[{\"entry\":3,\"level\":3}]", "{\"selectPlayer\":3,\"selectPet\":0}");
        game.Do("tap BtnEndless;wait 3.9");
        gamer = DataManager.instance.RunningGamer;
        // During the run the gold is the raw coin count; the +2 bonus only enters the pause totals
        // below.
        Assert.Equal(5, gamer.GetGold());
        Assert.Equal(2, (int)gamer.GetState(ModifyStateType.AdditionGold));
        // Fractional bonuses count; only the product is truncated: 5 * 2.5 = 12.5 gives 12.
        gamer.GetState(ModifyStateType.AdditionGold).TotalValue = 2.5f;
        gamer.GetState(ModifyStateType.AdditionScore).TotalValue = 0.5f;
        game.Do("tap PauseBtn");
        // 5 coins plus trunc(5 × 2.5) = 5 + 12 gives 17.
        Assert.Equal("17", game.Label("PausePanel/GoldLabel"));
        int score = gamer.GetDistance() + 34;
        // The score follows the same rule: a score s with a 0.5 bonus becomes s + s / 2, and
        // integer division drops the half.
        Assert.Equal("" + (score + score / 2), game.Label("PausePanel/ScoreLabel"));
        // UpdateScore returns the same 17, and afterwards GetScore holds the score with its bonus.
        Assert.Equal(17, DataManager.instance.UpdateScore());
        Assert.Equal(score + score / 2, gamer.GetScore());
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void ASaveWithNoPlayerLoadsAndALevelWithNoRowRunsWithNoLifeSoTheFirstHitKills()
    {
        // No player owned and none chosen: loading goes on and the gift player is offered.
        var game = Boot("[]", "{\"selectPlayer\":0,\"selectPet\":0}");
        Assert.Equal("Ace", game.Label("SelectPanel/NameLabel"));
        Assert.Empty(Simulation.Errors);

        // Level 6 has no row: the run starts with no life, and the left lane's obstacle kills.
        game = Boot("[{\"entry\":1,\"level\":6}]", "{\"selectPlayer\":1,\"selectPet\":0}");
        // The wait lets the run start; key A then steers into the left lane, whose first obstacle
        // is reached within the next 1.5 s.
        game.Do("tap BtnEndless;wait 2.6;key A;wait 1.5");
        Assert.True(GameMain.FixStatus(GameStatuses.Dead));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void FinishPointBonusAddsOnceToTheBaseAndToBuffSpeeds()
    {
        Boot("[{\"entry\":1,\"level\":1}]", "{\"selectPlayer\":1,\"selectPet\":0}").Do("tap BtnEndless;wait 2.6");
        var data = DataManager.instance;
        // A run starts at base speed 25, and SetAddSpeed adds the finish-point bonus of 5 once,
        // giving 30.
        data.SetAddSpeed();
        Assert.Equal(30f, data.GetSpeed());
        // Buff speeds keep the bonus: slow 5 + 5 = 10 and sprint 55 + 5 = 60, and ResetSpeed goes
        // back to 25 + 5, not to 25.
        data.ModifySpeed(GlobalDefine.SlowRunSpeed);
        Assert.Equal(10f, data.GetSpeed());
        data.ModifySpeed(GlobalDefine.SprintAddSpeed);
        Assert.Equal(60f, data.GetSpeed());
        data.ResetSpeed();
        Assert.Equal(30f, data.GetSpeed());
    }

    [Fact]
    public void ObjectiveStarsRiseAtExactThresholdsOnlyForTheStagesTypeInStageMode()
    {
        var game = new Play(save: p => { p("PassGuide", 1); p("PlayGame", 1); });
        var dm = DataManager.instance;
        int starEvents = 0;
        GameMain.RegisterGameEvent(GameEvent.CheckStar, () => starEvents++);
        dm.SelectStage = 1;
        // Outside a stage run a RunDistance report is ignored, so the stage's progress stays at 0.
        dm.ActiveStage(1);
        dm.CheckObjective(ObjectiveType.RunDistance, 300);
        Assert.Equal(0, dm.GetStage(1).objectiveCurArg);

        // Stage 1: RunDistance 100 / 200 / 300.
        game.Do("tap PackagePanel/CloseBtn;tap BtnStage;tap Select;tap StartBtn");
        var stage = dm.GetStage(1);
        dm.ActiveStage(1);
        starEvents = 0;
        // Each tuple is (objective, amount, expected stars, expected star events), and the amounts
        // add up: CollectCoin does not count for this stage, 99 stays below 100, one more reaches
        // exactly 100 for star one, 199 stays below 200, 200 gives star two, and 299 stays below
        // 300.
        foreach (var step in new[] { (ObjectiveType.CollectCoin, 500f, 0, 0), (ObjectiveType.RunDistance, 99f, 0, 0), (ObjectiveType.RunDistance, 1f, 1, 1),
            (ObjectiveType.RunDistance, 99f, 1, 1), (ObjectiveType.RunDistance, 1f, 2, 2), (ObjectiveType.RunDistance, 99f, 2, 2) })
        {
            dm.CheckObjective(step.Item1, step.Item2);
            Assert.Equal(step.Item3, stage.objectiveCurStar);
            Assert.Equal(step.Item4, starEvents);
        }
        // Two stars leave the stage running; the last 1 reaches 300, which gives the third star
        // and switches the status to Success.
        Assert.True(GameMain.FixStatus(GameStatuses.Run));
        dm.CheckObjective(ObjectiveType.RunDistance, 1);
        Assert.Equal(3, stage.objectiveCurStar);
        Assert.True(GameMain.FixStatus(GameStatuses.Success));
        game.Do("wait 1");
        Assert.True(game.Shown("StageWinPanel"));
    }

    [Fact]
    public void StatusHandlersRunLowerPriorityFirstAndEqualOnesInRegistrationOrder()
    {
        // No play is needed, and with frames other than 1000 Play skips its finished-loading
        // check.
        new Play(frames: 1);
        var order = "";
        // Priority -3 runs first, then the two default ones in registration order, then the two at
        // 5, so the default sorts between -3 and 5.
        GameMain.RegisterStatusHandler(GameStatuses.Exit, () => order += "a", 5);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, () => order += "b");
        GameMain.RegisterStatusHandler(GameStatuses.Exit, () => order += "c", 5);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, () => order += "d", -3);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, () => order += "e");
        GameMain.SetStatus(GameStatuses.Exit);
        Assert.Equal("dbeac", order);
        GameMain.SetStatus(GameStatuses.Dead);
        Assert.True(GameMain.FixStatus(GameStatuses.Dead));
    }

    [Fact]
    public void TablesKeepTheFirstOfDuplicateKeysAndSplitPlatformLists()
    {
        new Play();
        var dm = DataManager.instance;
        // Platform lists come back as int arrays; a missing key, such as step 9 or platform 0,
        // gives null instead of throwing.
        Assert.Equal(new[] { 1, 2 }, dm.endlessPlatformData.GetData(1).PlatformList);
        Assert.Equal(new[] { 4 }, dm.stagePlatformData.GetData(new KeyValuePair<int, int>(2, 3)).PlatformList);
        Assert.Equal(new[] { 1, 2, 3 }, StagePlatformData.GetStageSteps(2));
        // Of step 1's platforms 1 and 2, only 2 counts as normal.
        Assert.Equal(new[] { 2 }, EndlessPlatformData.GetNormalPlatforms(1));
        Assert.Null(dm.endlessPlatformData.GetData(9));
        Assert.Null(dm.platformData.GetData(0));
        Assert.Empty(Simulation.Errors);

        var table = new GameObject("T").AddComponent<StagePlatformData>();
        table.entries = new[]
        {
            new StagePlatformDataEntry { stage = 1, step = 2, platforms = "3;7;12" },
            new StagePlatformDataEntry { stage = 2, step = 1, platforms = "4" },
            new StagePlatformDataEntry { stage = 1, step = 2, platforms = "5" },
        };
        // Init still succeeds on a duplicate key: the first row for [1, 2] wins and its "3;7;12"
        // is split on semicolons. The later row is dropped and one error is logged.
        Assert.True(table.Init());
        Assert.Equal(new[] { 3, 7, 12 }, table.GetData(new KeyValuePair<int, int>(1, 2)).PlatformList);
        Assert.Equal(new[] { 4 }, table.GetData(new KeyValuePair<int, int>(2, 1)).PlatformList);
        Assert.Null(table.GetData(new KeyValuePair<int, int>(2, 2)));
        Assert.Equal(2, table.GetAll().Length);
        Assert.Contains("Duplicated key [1, 2]", Assert.Single(Simulation.Errors));
    }
}
