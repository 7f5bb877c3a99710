/*
 * Runs end-to-end scenarios built with PetTests.Boot: progress surviving a restart, the Android
 * back key and More Game with and without the SDK flag, the about panel, and the sound for each
 * game state and action. Do takes semicolon-separated taps, keys and waits. The checks read
 * labels, active flags, saved JSON and the Simulation's sound, error and quit records.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SystemTests
{
    [Fact]
    public void PlayersItemsPetsStagesMoneyRecordsChoiceAndAchievementsSurviveARestart()
    {
        // Boot gets two numbers and a preset Records value. Later checks expect the diamond label
        // to read 200 and Records to come back unchanged.
        var game = PetTests.Boot(5000, 200, "Records={\"distance\":500,\"score\":900}");
        game.Do("tap BtnPet; tap EggBtn");
        game.Do("tap Pet_2/HatchGroup/HatchBtn; tap Pet_2/HatchGroup/HatchBtn; tap Pet_2/HatchGroup/HatchBtn; tap Pet_2/FeedGroup/ActiveBtn; tap EggPanel/CloseBtn; tap BtnLeft; tap BtnBuy");
        game.Do("tap BtnStage; tap Stage_1/Select; tap StartBtn; wait 13; tap OkBtn");
        int gold = game.Money(MoneyTypes.Gold);
        // Gold is kept here so the checks after the restart can compare exact amounts rather than
        // a lower bound.
        Assert.True(gold > 4020);

        game.Restart();
        Assert.Equal("Blaze", game.Label("SelectPanel/NameLabel"));
        Assert.True(game.Active("BtnUpgrade"));
        Assert.Equal(gold + "|200", game.Label("SelectPanel/GoldLabel") + "|" + game.Label("SelectPanel/DiamondLabel"));
        Assert.Equal(gold, game.Money(MoneyTypes.Gold));
        // Moneys is saved as key/value pairs. Key 2 must hold the gold read before the restart and
        // key 3 must hold 200.
        Assert.Equal("[{\"Key\":2,\"Value\":" + gold + "},{\"Key\":3,\"Value\":200}]", game.Saved("Moneys"));
        Assert.Equal("{\"distance\":500,\"score\":900}", game.Saved("Records"));
        Assert.Equal("[{\"Key\":0,\"Value\":300},{\"Key\":3,\"Value\":2}]", game.Saved("Achievements"));
        Assert.Contains("{\"entry\":2,\"level\":1}", game.Saved("Players"));
        Assert.Equal("{\"selectPlayer\":2,\"selectPet\":2}", game.Saved("Customs"));

        game.Do("tap BtnStage");
        // Passing stage 1 in the first half must leave it marked passed with its third star full,
        // and stage 2 selectable.
        Assert.True(game.Active("Stage_1/Pass"));
        Assert.True(game.Active("Stage_1/star/star03/Full"));
        Assert.True(game.Active("Stage_2/Select"));
        game.Do("tap ReturnBtn; tap BtnPet; tap EggBtn");
        Assert.Equal("0", game.Label("EggPanel/HatchLabel"));
        Assert.True(game.Active("Pet_2/FeedGroup/CallbackBtn"));
        Assert.Equal("0/2", game.Label("Pet_1/HatchGroup/ProgressLabel"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void AndroidBackClosesTheActivityWithSdkAndAsksToQuitWithout()
    {
        var game = PetTests.Boot();
        Assert.Contains("java: CloseGame()", game.Do("key Escape"));
        Assert.Contains("java: MoreGame()", game.Do("tap BtnMoreGame"));
        Assert.False(game.Shown("PromptPanel"));
        // On the editor platform Escape makes no java call. The platform goes back to Android at
        // once so later steps act as on a device.
        Application.platform = RuntimePlatform.WindowsEditor;
        Assert.DoesNotContain("java:", game.Do("key Escape"));
        Application.platform = RuntimePlatform.Android;

        // With isSDK cleared, More Game makes no java call and Escape opens a quit prompt instead
        // of closing.
        game.Host.Main.isSDK = false;
        Assert.DoesNotContain("java:", game.Do("tap BtnMoreGame"));
        game.Do("key Escape");
        Assert.Equal("Quit the game?", game.Label("PromptPanel/PopLabel"));
        game.Do("tap BtnCancel");
        Assert.False(game.Shown("PromptPanel"));
        Assert.True(game.Shown("SelectPanel"));
        Assert.False(Simulation.Quitted);
        // Players must not be in the prefs file yet. It is expected there only once the quit is
        // confirmed with BtnEnter.
        Assert.DoesNotContain("\"Players\"", File.ReadAllText(game.Prefs));
        game.Do("key Escape; tap BtnEnter");
        Assert.True(Simulation.Quitted);
        Assert.Contains("\"Players\"", File.ReadAllText(game.Prefs));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void AboutPanelOpensAndCloses()
    {
        var game = PetTests.Boot();
        game.Do("tap BtnAbout");
        Assert.True(game.Shown("AboutPanel"));
        game.Do("tap EnterBtn");
        Assert.False(game.Shown("AboutPanel"));
        Assert.True(game.Shown("SelectPanel"));
    }

    [Fact]
    public void EachStateAndActionPlaysItsSound()
    {
        var game = PetTests.Boot();
        // Heard records the sound count, runs the commands, and returns only the sounds added
        // after that count. Duplicates are dropped and first-heard order is kept, so each check
        // sees just what those commands caused.
        string[] Heard(string commands)
        {
            int n = Simulation.Sounds.Count;
            game.Do(commands);
            return Simulation.Sounds.Skip(n).Distinct().ToArray();
        }
        Assert.Equal(new[] { "loop BackgroundReady" }, Simulation.Sounds);
        Assert.Equal(new[] { "loop BackgroundRun" }, Heard("tap BtnEndless; wait 2.5"));
        Assert.Equal(new[] { "once ControlSwitchLane" }, Heard("key A"));
        Assert.Equal(new[] { "once HitObstacle", "once AddInvincible", "once Hurt" }, Heard("wait 1.3"));
        Assert.Equal(new[] { "once ControlSwitchLane", "once HitCoin", "once AddInvincible", "once HitObstacle" }, Heard("key D; wait 0.3; key D; wait 2.7"));
        Assert.Equal(new[] { "once AddMultiply", "once AddMagent", "once ControlJump" }, Heard("tap ItemMultiply; tap ItemMagnet; key W"));
        // The sounds from this wait are not checked. Running it outside Heard keeps them out of
        // the next comparison.
        game.Do("wait 1.1");
        Assert.Equal(new[] { "once ControlRoll", "once AddSprint" }, Heard("key S; tap ItemSprint"));
        Assert.Equal(new[] { "once HitCoin", "once BackgroundDead" }, Heard("wait 9"));
        Assert.Equal(new[] { "once BackgroundExit" }, Heard("tap Btn_Close"));
        Assert.Equal(new[] { "loop BackgroundReady" }, Heard("tap Btn_Close"));
        Assert.Equal(new[] { "loop BackgroundRun" }, Heard("tap BtnStage; tap Stage_1/Select; tap StartBtn"));
        Assert.Equal(new[] { "once HitCoin", "once HitTreasure", "once BackgroundWin" }, Heard("wait 13"));
        Assert.Equal(new[] { "once BackgroundExit", "loop BackgroundReady" }, Heard("tap OkBtn"));
        // Every SoundTypes name must have been heard at least once in the whole test. Each is
        // matched by the text after the "loop" or "once" prefix and its space.
        Assert.All(Enum.GetNames(typeof(SoundTypes)), n => Assert.Contains(Simulation.Sounds, s => s.EndsWith(" " + n)));
        Assert.Empty(Simulation.Errors);
    }
}
