/*
 * Checks game startup through the Play harness. One case covers a first launch: the loading bar,
 * then the select and package panels, and the starting player that gets saved. The other covers a
 * launch that loads everything from asset bundles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartDrawsTheLoadingBarThenSelectWithTheGiftsAndThePackageOffer()
    {
        var game = new Play(frames: 60);
        Assert.True(game.Host.Loading);
        Assert.Equal(3, GUI.Draws.Count);
        // Expects the third recorded draw to have a texture-coordinate width of 0.5, to three
        // decimals, after the 60 frames given to Play.
        Assert.Equal(0.5f, GUI.Draws[2].texCoords.width, 3);
        Simulation.Step(100);

        Assert.Equal(new[] { "PackagePanel", "SelectPanel" }, game.Host.ShownViews().Select(v => v.name));
        Assert.Equal("Ace", game.Label("SelectPanel/NameLabel"));
        Assert.True(game.Active("BtnUpgrade"));
        Assert.False(game.Active("BtnBuy"));
        Assert.Contains("\"entry\":1,\"level\":1", game.Saved("Players"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));

        game.Do("tap PackagePanel/CloseBtn");
        Assert.False(game.Shown("PackagePanel"));
        // After the package panel is closed, a restart must show it again and raise PlayCount to
        // 2.
        game.Restart();
        Assert.True(game.Shown("PackagePanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayCount"));
        // Players must still hold exactly one entry. Splitting on "entry" gives one more piece
        // than there are matches, so two pieces means one entry.
        Assert.Equal(1, game.Saved("Players").Split("entry").Length - 1);
    }

    [Fact]
    public void StartsFromAssetBundlesPackedInTheApk()
    {
        var game = new Play(bundles: true);
        Assert.True(game.Shown("SelectPanel"));
        Assert.Equal("Ace", game.Label("SelectPanel/NameLabel"));
        Assert.Empty(Simulation.Errors);
    }
}
