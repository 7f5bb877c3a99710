/*
 * Plays endless runs frame by frame and checks timing, controls, platforms, weather, speed, buffs,
 * damage and QTEs against the bundled level data. Go taps Endless, steps the simulation until the
 * runner is running and returns a clock measured from that moment, so every check names a time
 * since the run began. Between clock calls game.Do sends keys or swipes. The checks then read
 * labels, cameras, render settings and the runner's position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// With the guide passed and a game already played, Endless skips both the guide and the first
    /// movie.
    /// </summary>
    static Play Passed() { return new Play(save: p => { p("PassGuide", 1); p("PlayGame", 1); }); }
    static RunnerController R { get { return RunnerController.instance; } }
    static float Speed { get { return DataManager.instance.GetSpeed(); } }
    /// <summary>
    /// Names of the platforms currently laid out, in the manager's order, joined with commas.
    /// </summary>
    static string Platforms { get { return string.Join(",", PlatformManager.CurPlatformManager.GetCurPlatforms().Select(p => p.name)); } }

    // Taps Endless (unless tapped) and runs until the runner starts; returns a clock from then on.
    static System.Action<float> Go(Play game, bool tap = true)
    {
        if (tap) game.Do("tap BtnEndless");
        // The loop is capped at 500 frames, so a runner that never starts makes the checks fail
        // instead of hanging the test.
        for (int i = 0; i < 500 && !R.running; i++) Simulation.Step();
        float t0 = Time.time;
        // Steps until the game clock is within 0.005 s of the target, so float drift in Time.time
        // does not cost an extra frame; a target already passed steps nothing.
        return t => { while (Time.time < t0 + t - 0.005f) Simulation.Step(); };
    }

    [Fact]
    public void FirstEndlessPlaysBeginThenLaunchMovieAndTheGuideShowsEachArrow()
    {
        var game = new Play();
        game.Do("tap BtnEndless");
        float tap = Time.time;
        Assert.True(game.Shown("CurtainPanel"));
        Assert.True(BeginScene.instance.lookCamera.enabled);
        Assert.False(LaunchScene.instance.lookCamera.enabled);
        game.Do("wait 2.1");
        Assert.False(BeginScene.instance.lookCamera.enabled);
        Assert.True(LaunchScene.instance.lookCamera.enabled);
        var at = Go(game, false);
        // On a first play the begin and launch movies together take about 4.3 to 4.6 s before the
        // runner starts.
        Assert.InRange(Time.time - tap, 4.3f, 4.6f);
        Assert.True(game.Shown("GamingPanel"));
        Assert.False(game.Shown("CurtainPanel"));
        Assert.Equal("Platform_Guide", Platforms);

        string[] arrows = { "Left", "Right", "Up", "Down" };
        // At each of these times only its own arrow is shown: Left at 1.6 s, Right 2.2, Up 2.8 and
        // Down 4.
        float[] times = { 1.6f, 2.2f, 2.8f, 4f };
        for (int i = 0; i < 4; i++)
        {
            at(times[i]);
            Assert.True(game.Shown("GuidePanel"));
            Assert.Equal(new[] { arrows[i] }, arrows.Where(a => game.Active("GuidePanel/" + a)));
            Assert.Contains("[GuidePanel] | sprites: Arrow_" + arrows[i], game.Host.Describe());
            // PassGuide is still 0 at the Up arrow and is 1 by the Down arrow.
            if (i == 2) Assert.Equal(0, PlayerPrefs.GetInt("PassGuide"));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("PassGuide"));
        at(6.1f);
        Assert.False(game.Active("GuidePanel/Down"));
        Assert.Empty(Simulation.Errors);

        game.Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("PlayGame"));
        game.Do("tap BtnEndless");
        tap = Time.time;
        // PlayGame is saved, so the begin movie is skipped and the launch camera is on at once;
        // the runner starts after only 2.2 to 2.6 s.
        Assert.False(BeginScene.instance.lookCamera.enabled);
        Assert.True(LaunchScene.instance.lookCamera.enabled);
        at = Go(game, false);
        Assert.InRange(Time.time - tap, 2.2f, 2.6f);
        Assert.Equal("Platform_1", Platforms);
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void KeysAndSwipesChangeLaneJumpAndRoll()
    {
        var game = Passed();
        var at = Go(game);
        float t = 0;
        string[] lanes = { "key A", "key D", "key D", "swipe -100 0", "swipe -100 0", "swipe 100 0" };
        // Lanes sit at x = -7, 0 and 7. A goes to -7, D back to 0, D to 7, two left swipes to -7
        // and a right swipe to 0, each settled within 0.3 s.
        int[] x = { -7, 0, 7, 0, -7, 0 };
        for (int i = 0; i < lanes.Length; i++)
        {
            game.Do(lanes[i]);
            at(t += 0.3f);
            Assert.Equal(x[i], R.transform.position.x, 1);
        }
        // Jump/roll lifts or lowers the plane 4 in 0.4 s and brings it back by 1 s.
        string[] moves = { "key W", "key S", "swipe 10 100", "swipe 10 -100" };
        for (int i = 0; i < moves.Length; i++)
        {
            game.Do(moves[i]);
            at(t += 0.45f);
            // Even entries (W, swipe up) lift the plane and odd ones (S, swipe down) lower it, so
            // the sign flips to test both against 3.5 to 4.
            Assert.InRange(R.plane.transform.localPosition.y * (i % 2 == 0 ? 1 : -1), 3.5f, 4f);
            at(t += 0.65f);
            Assert.Equal(0f, R.plane.transform.localPosition.y);
        }
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void LapsCountDistanceCoinsAndTreasureRecyclePlatformsChangeWeatherAndFinishPointsSpeedUp()
    {
        var game = Passed();
        var at = Go(game);
        Assert.Equal(25f, Speed);
        at(2);
        // At 25 units per second, 2 s gives a distance of 50.
        Assert.Equal("50", game.Label("DistanceLabel"));
        at(3.1f);
        Assert.Equal("5", game.Label("GoldLabel"));
        Assert.Equal("1", game.Label("TreasureLabel"));
        Assert.Equal("Platform_1,Platform_2", Platforms);
        // Kept so the test can later show that the step-1 platform is reused, not built again.
        var first = PlatformManager.CurPlatformManager.GetCurPlatforms()[0];
        Assert.False(RenderSettings.fog);
        Assert.Equal("Sky_1", RenderSettings.skybox.name);
        at(6.1f);
        Assert.True(RenderSettings.fog);
        Assert.Equal(new Color(0.7f, 0.7f, 0.8f, 1), RenderSettings.fogColor);
        Assert.Equal("Sky_2", RenderSettings.skybox.name);
        at(8.5f);
        Assert.Equal("Platform_2,Platform_3", Platforms);
        Assert.False(first.gameObject.activeSelf);
        at(11.5f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.6f, 1), RenderSettings.fogColor);
        Assert.Equal("20", game.Label("GoldLabel"));
        Assert.Equal("2", game.Label("TreasureLabel"));
        at(12.1f);
        Assert.False(RenderSettings.fog);
        Assert.Equal("Sky_1", RenderSettings.skybox.name);

        at(14.5f);
        game.Do("key D");
        at(15.1f);
        Assert.Equal("Platform_1,Platform_3", Platforms);
        // The same object as at 3.1 s: the deactivated platform has been reused for the new lap.
        Assert.Same(first, PlatformManager.CurPlatformManager.GetCurPlatforms()[0]);
        at(17);
        Assert.Equal(25f, Speed);
        at(17.3f);
        // The finish point adds 5 to the speed, and the runner's z starts again near 0 for the
        // next lap.
        Assert.Equal(30f, Speed);
        Assert.InRange(R.transform.position.z, 0, 10);
        // The reused step-1 platform has its Multiply and coins again.
        int gold = int.Parse(game.Label("GoldLabel"));
        at(20.8f);
        Assert.Equal(gold + 10, int.Parse(game.Label("GoldLabel")));
        game.Do("key A");
        at(29.2f);
        game.Do("key D");
        at(31.3f);
        Assert.Equal(30f, Speed);
        at(31.6f);
        // A second finish point adds another 5, from 30 to 35.
        Assert.Equal(35f, Speed);
        at(34.6f);
        game.Do("key A");
        at(35.3f);
        Assert.False(game.Active("tipsLabel"));
        at(35.8f);
        // The tip shows "1000" once the distance passes 1000 and is hidden again about 3 s later.
        Assert.Equal("1000", game.Label("tipsLabel"));
        Assert.InRange(int.Parse(game.Label("DistanceLabel")), 1000, 1010);
        at(38.9f);
        Assert.False(game.Active("tipsLabel"));
        Assert.Empty(Simulation.Errors);

        game.Do("tap PauseBtn;tap MainBtn");
        Assert.True(game.Shown("SelectPanel"));
        Go(game);
        // A new run from the select panel drops the finish-point bonuses, so the speed is 25
        // again.
        Assert.Equal(25f, Speed);
    }

    [Fact]
    public void AStepWithOnlyGuidePlatformsSpawnsNoPlatformOnceTheGuideIsPassed()
    {
        var game = Passed();
        // The loaded table is edited in place before the run, so step 2 holds only platform 1, the
        // guide platform.
        var step2 = DataManager.instance.endlessPlatformData.GetData(2).PlatformList;
        step2.Clear();
        step2.Add(1);
        Go(game)(3.1f);
        Assert.Equal("Platform_1", Platforms);
        // With the guide passed, platform 1 is left out, so step 2 spawns nothing and the lookup
        // of platform 0 logs the only error.
        Assert.Equal(new[] { "platform 0 is not exist!" }, Simulation.Errors);
    }

    [Fact]
    public void LeftLaneObstaclesBleedAndHurtThenMagnetSlowAndSprintBuffsRunTheirTime()
    {
        var game = Passed();
        var at = Go(game);
        System.Func<float> blood = () => game.Host.Find("TL_Blood").GetComponent<UISprite>().alpha;
        // Lives are counted as how many of Life_1 to Life_6 are shown.
        System.Func<int> lives = () => Enumerable.Range(1, 6).Count(i => game.Active("Life_" + i));
        game.Do("key A");
        at(1);
        Assert.Equal(3, lives());
        Assert.Equal(0f, blood());
        at(1.2f);
        // The first left-lane obstacle takes one of the 3 lives between 1 and 1.2 s and grants
        // InvincibleExBuff.
        Assert.Equal(2, lives());
        Assert.Contains("once Hurt", Simulation.Sounds);
        Assert.True(R.buffList.IsAffect<InvincibleExBuff>());
        at(1.7f);
        Assert.InRange(blood(), 0.9f, 1f);
        at(2.4f);
        Assert.Equal("Magnet", game.Label("BuffTime/NameLabel"));
        Assert.Equal("4s", game.Label("BuffTime/TimeLabel"));
        Assert.Equal("0", game.Label("GoldLabel"));
        at(3.3f);
        Assert.Equal(0f, blood());
        // By 3.3 s the overlay has faded and the buff is gone, so the next obstacle hurts again
        // and brings the lives to 1.
        Assert.False(R.buffList.IsAffect<InvincibleExBuff>());
        at(4);
        Assert.Equal(1, lives());
        // Magnet pulls the middle lane's coins at 100..120.
        at(5.4f);
        Assert.Equal("5", game.Label("GoldLabel"));
        // The magnet label counts down in whole seconds: 4s at 2.4 s, 1s at 5.4 s.
        Assert.Equal("1s", game.Label("BuffTime/TimeLabel"));

        at(6.9f);
        Assert.Equal(5f, Speed);
        at(7.4f);
        Assert.False(game.Active("BuffTime"));
        at(8.6f);
        Assert.Equal(5f, Speed);
        at(9);
        // Slow holds the speed at 5 until between 8.6 and 9 s, when it is back to 25; Sprint then
        // sets 55 for 5 s.
        Assert.Equal(25f, Speed);
        at(10.1f);
        Assert.Equal(55f, Speed);
        Assert.Equal("Sprint", game.Label("BuffTime/NameLabel"));
        Assert.Equal("5s", game.Label("BuffTime/TimeLabel"));
        game.Do("key D");
        at(15.7f);
        Assert.Equal(55f, Speed);
        // The sprint label reaches 0s while the speed is still 55; the speed is back to 25 only by
        // 16.1 s.
        Assert.Equal("0s", game.Label("BuffTime/TimeLabel"));
        at(16.1f);
        Assert.Equal(25f, Speed);
        Assert.False(game.Active("BuffTime"));
        Assert.Equal(1, lives());
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void RightLaneMultiplyDoublesCoinsInvincibleProtectsAndQteSucceedsOrKills()
    {
        var game = Passed();
        var at = Go(game);
        game.Do("key D");
        at(1);
        Assert.Equal("Double Coins", game.Label("BuffTime/NameLabel"));
        Assert.Equal("4s", game.Label("BuffTime/TimeLabel"));
        at(2.4f);
        // Five coins counted double give 10.
        Assert.Equal("10", game.Label("GoldLabel"));
        at(3.2f);
        Assert.Equal("Invincible", game.Label("BuffTime/NameLabel"));
        Assert.Equal("4s", game.Label("BuffTime/TimeLabel"));
        at(4.3f);
        Assert.Contains("once HitObstacle", Simulation.Sounds);
        Assert.True(game.Active("Life_3"));
        // Under Invincible an obstacle plays HitObstacle instead of Hurt and takes no life.
        Assert.Equal(0f, game.Host.Find("TL_Blood").GetComponent<UISprite>().alpha);

        at(6.8f);
        Assert.True(game.Shown("QtePanel"));
        Assert.True(game.Active("QtePanel/Up"));
        Assert.False(game.Active("QtePanel/Down"));
        Assert.Equal(5f, Speed);
        game.Do("key W");
        // The right QTE key stops the runner while the QTE movie plays; it runs again near z = 200
        // at speed 25.
        Assert.False(R.running);
        at(7.7f);
        Assert.False(R.running);
        for (int i = 0; i < 20 && !R.running; i++) Simulation.Step();
        Assert.InRange(R.transform.position.z, 199.5f, 200.5f);
        Assert.Equal(25f, Speed);
        at(8.3f);
        Assert.InRange(R.transform.position.z, 205, 215);
        Assert.False(game.Active("BuffTime"));
        Assert.False(R.buffList.IsAffect<InvincibleBuff>());

        // The next QTE (QteCamera, S) gets only an upward swipe, which still jumps: the runner dies on leaving it.
        at(8.6f);
        Assert.True(game.Active("QtePanel/Down"));
        Assert.Contains("sound: once ControlJump", game.Do("swipe 10 100"));
        for (int i = 0; i < 150 && R.running; i++) Simulation.Step();
        Assert.False(R.running);
        Assert.False(game.Shown("GamingPanel"));
        game.Do("wait 2.9");
        Assert.False(game.Shown("EndlessFailPanel"));
        game.Do("wait 0.2");
        // The fail panel appears between 2.9 and 3.1 s after the runner stops.
        Assert.True(game.Shown("EndlessFailPanel"));
        Assert.Empty(Simulation.Errors);
    }
}
