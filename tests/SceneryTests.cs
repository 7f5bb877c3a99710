/*
 * Checks scenery that runs beside the game: scrolling water and cloud textures, the show camera's
 * viewport fit, the pet's animation cycle, the launch movie's dummy runner, the QTE camera switch
 * and fog and skybox per platform. Boot passes the guide and the first play and can give one pet
 * that is owned and chosen.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
    static Play Boot(string pet = null)
    {
        return new Play(save: p =>
        {
            p("PassGuide", 1); p("PlayGame", 1);
            // The pet is saved at status 2 and level 1 and chosen together with player 1.
            if (pet != null) { p("Pets", "[{\"entry\":" + pet + ",\"status\":2,\"level\":1}]"); p("Customs", "{\"selectPlayer\":1,\"selectPet\":" + pet + "}"); }
        });
    }

    [Fact]
    public void WaterAndCloudTexturesScrollAndWrapAroundDuringARun()
    {
        var game = Boot();
        game.Do("tap BtnEndless;wait 3");
        var water = Object.FindObjectOfType<AnimationUV2>().renderer.material;
        var cloud = Object.FindObjectOfType<AnimationUV3>().renderer.material;
        int wraps = 0;
        for (int i = 0; i < 110; i++)
        {
            // Expected offsets are worked out before the step: each frame adds 0.01 to water x and
            // cloud y.
            float x = water.mainTextureOffset.x + 0.01f, y = cloud.mainTextureOffset.y + 0.01f;
            Simulation.Step();
            // Past 1 the offset wraps to exactly 0, not to the remainder, and 110 steps of 0.01
            // make sure the water wraps at least once.
            if (x > 1) { x = 0; wraps++; }
            Assert.Equal(x, water.mainTextureOffset.x, 1e-4);
            Assert.Equal(y > 1 ? 0 : y, cloud.mainTextureOffset.y, 1e-4);
        }
        Assert.True(wraps > 0);
        Assert.Equal(0, water.mainTextureOffset.y);
        Assert.Equal(0, cloud.mainTextureOffset.x);
    }

    [Fact]
    public void ShowCameraFitsTheFrameCornersOnScreen()
    {
        Boot();
        var cam = ShowScene.instance.showCamera;
        Assert.True(cam.enabled);
        // Frame camera: fov 60, corners +-2 at 10 ahead, 800x480 screen.
        Assert.Equal(0.396077, cam.rect.x, 1e-4);
        Assert.Equal(0.326795, cam.rect.y, 1e-4);
        Assert.Equal(0.207846, cam.rect.width, 1e-4);
        Assert.Equal(0.346410, cam.rect.height, 1e-4);
        Assert.Equal(0.346410, cam.orthographicSize, 1e-4);
        // Raising the top-left corner to 4 leaves the bottom edge where it was; after one frame
        // the height is 6/11.547 ≈ 0.5196, and the orthographic size follows the rect height.
        cam.transform.parent.Find("Frame/TopLeft").localPosition = new Vector3(-2, 4, 10);
        Simulation.Step();
        Assert.Equal(0.326795, cam.rect.y, 1e-4);
        Assert.Equal(0.519615, cam.rect.height, 1e-4);
        Assert.Equal(0.519615, cam.orthographicSize, 1e-4);
    }

    [Fact]
    public void TheSelectedPetIdlesThenShowsOffThenIdlesAgain()
    {
        var game = Boot("2");
        game.Do("tap BtnEndless");
        var pet = RunnerController.instance.transform.Find("Plane/PetPoint/Pet").GetComponent<Animation>();
        Assert.True(pet.IsPlaying("Idle"));
        // The pet stays on Idle for about 3 s from the tap, plays Show by 3.2 s and is back on
        // Idle by 4.3 s.
        game.Do("wait 2.8");
        Assert.True(pet.IsPlaying("Idle"));
        Assert.False(pet.IsPlaying("Show"));
        game.Do("wait 0.4");
        Assert.True(pet.IsPlaying("Show"));
        game.Do("wait 1.1");
        Assert.True(pet.IsPlaying("Idle"));
        Assert.False(pet.IsPlaying("Show"));
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void LaunchMovieShowsTheRunnerDummyOnlyWhileItsPathPlays()
    {
        var game = Boot();
        var dummy = LaunchScene.instance.transform.Find("Runner").gameObject;
        Assert.False(dummy.activeSelf);
        game.Do("tap BtnEndless;wait 0.5");
        Assert.True(dummy.activeSelf);
        Assert.True(dummy.GetComponent<Animation>().IsPlaying("Fly"));
        game.Do("wait 1.1");
        Assert.False(dummy.activeSelf);
    }

    [Fact]
    public void QteCameraMoveLooksThroughItsOwnCameraThenBackToTheGameCamera()
    {
        var game = Boot();
        // D steers into the right lane, whose first QTE comes about 6.8 s later; W answers it, and
        // S answers the second QTE, which is on the QteCamera move.
        game.Do("tap BtnEndless;wait 2.5;key D;wait 6.8");
        Assert.True(game.Shown("QtePanel"));
        game.Do("key W;wait 1.9");
        Assert.True(game.Shown("QtePanel"));
        game.Do("key S;wait 0.5");
        var gameCamera = RunnerController.instance.transform.Find("GameCamera").GetComponent<Camera>();
        var look = Object.FindObjectOfType<MotionMovieWithCamera>().lookCamera;
        Assert.True(look.enabled);
        Assert.False(gameCamera.enabled);
        game.Do("wait 1");
        Assert.False(look.enabled);
        Assert.True(gameCamera.enabled);
        Assert.Empty(Simulation.Errors);
    }

    [Fact]
    public void EachPlatformSetsItsFogAndSkybox()
    {
        var game = Boot();
        game.Do("tap BtnEndless");
        Assert.False(RenderSettings.fog);
        Assert.Equal("Sky_1", RenderSettings.skybox.name);
        // Times count from the tap and so include the runner's start: Sky_2 with fog by 9 s, Sky_1
        // without fog by 15 s.
        game.Do("wait 9");
        Assert.True(RenderSettings.fog);
        Assert.Equal(new Color(0.7f, 0.7f, 0.8f, 1), RenderSettings.fogColor);
        Assert.Equal("Sky_2", RenderSettings.skybox.name);
        game.Do("wait 6");
        Assert.False(RenderSettings.fog);
        Assert.Equal("Sky_1", RenderSettings.skybox.name);
    }
}
