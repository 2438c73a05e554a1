/*
 * Checks the pause menu of the Main scene and what its controls do to time, music, lighting, the
 * camera and the zombies. Most tests enter with Play, pause with buttonPause, act on a control and
 * resume with buttonPlay. Developer-only toggles need iamDeveloper set first. The host refuses
 * commands on controls that are never shown, so for those the test sets the component itself and
 * also checks the refusal.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Single throws unless GameTracker has exactly one looping AudioSource, so every read of Music
    /// also checks that.
    /// </summary>
    static AudioSource Music => Tracker.gameObject.GetComponents<AudioSource>().Single(a => a.loop);

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        Play();
        Do("click GameTracker/buttonPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Obj("GameTracker/pauseBack").activeSelf);
        Assert.True(Obj("BannerController/uiManual").activeSelf);
        float time = Time.time;
        Seconds(2f);
        Assert.Equal(time, Time.time);
        // The host prints a refusal instead of clicking the pause button while the game is already
        // paused.
        Assert.Equal("refused: click GameTracker/buttonPause", Capture(() => Do("click GameTracker/buttonPause")).Trim());
        Do("click GameTracker/buttonPlay", "frames 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Tracker.isPause);
        Assert.False(Obj("BannerController/uiManual").activeSelf);
        Assert.True(Time.time > time);
    }

    [Fact]
    public void CheatCodeScreenKeepsTheGamePaused()
    {
        Play();
        // The cheat code screen hides the pause panel and the manual but keeps timeScale at zero.
        // Leaving it brings the pause panel and the volume slider back.
        Do("click GameTracker/buttonPause", "click GameTracker/cheatCodeBTN");
        Assert.False(Obj("GameTracker/pauseBack").activeSelf);
        Assert.False(Obj("BannerController/uiManual").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("click GameTracker/cheatCodeOutBTN");
        Assert.True(Obj("GameTracker/pauseBack").activeSelf);
        Assert.True(Obj("GameTracker/volumeSlider").activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void SlidersSetTheMusicVolumeAndTheShadows()
    {
        Play();
        Do("click GameTracker/buttonPause", "set GameTracker/volumeSlider Slider.value 0.3");
        // While paused, the music is held at 0.75 / 5 = 0.15 whatever the slider says. Resuming
        // applies the slider's 0.3.
        Assert.Equal(0.75f / 5f, Music.volume, 4);
        Do("click GameTracker/buttonPlay");
        Assert.Equal(0.3f, Music.volume, 4);
        // The shadow slider is never shown: a user cannot move it, so the test moves it itself.
        Assert.StartsWith("refused", Capture(() => Do("set GameTracker/shadowSlider Slider.value 0.4")));
        Get<Slider>("GameTracker/shadowSlider").value = 0.4f;
        Assert.Equal(0.4f, Get<Light>("directionalLight").shadowStrength, 4);
    }

    [Fact]
    public void MusicFollowsTheLevelTheRoundAndNextSong()
    {
        RoundTests.PlayWithBosses();
        // Clip names are "music" followed by a number; Substring(5) drops the five letters, so
        // "music7" gives 7. Level 1 plays songs 0 to 11, and next song stays within that range.
        Assert.InRange(int.Parse(Music.clip.name.Substring(5)), 0, 11);
        Assert.True(Music.isPlaying);
        Do("click GameTracker/buttonPause", "click GameTracker/nextSongBTN");
        Assert.InRange(int.Parse(Music.clip.name.Substring(5)), 0, 11);
        Do("click GameTracker/buttonPlay");
        RoundTests.Kill(10);
        // Ten kills reach the boss round, which plays song 16 or 17. Level 4 plays songs 12 to 15.
        Assert.Contains(Music.clip.name, new[] { "music16", "music17" });
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel44");
        Assert.InRange(int.Parse(Music.clip.name.Substring(5)), 12, 15);
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel34");
        // A boss button leaves the game paused, so the volume is the paused 0.15.
        Assert.Equal(0.75f / 5f, Music.volume, 4);
    }

    [Fact]
    public void ExitGoesBackToInitAndRestartReloadsMain()
    {
        Play();
        GameTracker first = Tracker;
        Do("click GameTracker/buttonPause");
        // RestartGame is called directly while paused. One frame later a new GameTracker exists
        // and time runs again.
        Tracker.RestartGame();
        Do("frames 1");
        Assert.NotSame(first, Tracker);
        Assert.Equal(1f, Time.timeScale);
        Do("click GameTracker/buttonPause", "click GameTracker/exitGameBTN", "frames 1");
        // Exiting from a paused game loads the init scene with timeScale back at one.
        Assert.Equal("init", Engine.activeScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Obj("PlaceRing/playButton"));
    }

    [Fact]
    public void DisablingZombiesAndLosingFocus()
    {
        Play();
        Tracker.disableZombieHandler();
        Assert.False(Obj("zombie0").activeSelf);
        Assert.False(Obj("zombie1").activeSelf);
        Do("focus true");
        Assert.False(Tracker.isPause);
        // Gaining focus leaves the game running. Losing it pauses the game and stops time.
        Do("focus false");
        Assert.True(Tracker.isPause);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void DeveloperTogglesShowOnlyForDevelopers()
    {
        Play();
        Do("click GameTracker/buttonPause");
        // Without iamDeveloper the god toggle stays hidden, while the clear-blood toggle is shown
        // to everyone.
        Assert.False(Obj("GameTracker/godOnTGL").activeSelf);
        Assert.True(Obj("GameTracker/clearBloodRoundTGL").activeSelf);
        Do("click GameTracker/buttonPlay");
        Tracker.iamDeveloper = true;
        Do("click GameTracker/buttonPause");
        Assert.True(Obj("GameTracker/godOnTGL").activeSelf);
        Assert.True(Obj("GameTracker/freezeYTGL").activeSelf);
    }

    [Fact]
    public void BloodOffLeavesNoSplatter()
    {
        Play();
        Tracker.iamDeveloper = true;
        Do("collide axe0 zombie0/body");
        Assert.NotNull(Obj("FX_BloodSplatter_2(Clone)"));
        Seconds(7.6f);
        // ClearBlood removes the first hit's splatter, so the final check sees only what the
        // second hit would make.
        Tracker.ClearBlood();
        Do("frames 1", "click GameTracker/buttonPause", "click GameTracker/bloodIsOnTGL", "click GameTracker/buttonPlay");
        Assert.False(Tracker.bloodIsOn);
        Do("collide axe0 zombie1/body", "frames 1");
        Assert.Null(Obj("FX_BloodSplatter_2(Clone)"));
    }

    [Fact]
    public void DebugInfoShowsTheReadouts()
    {
        Play();
        Tracker.iamDeveloper = true;
        Do("click GameTracker/buttonPause", "click GameTracker/displayDebugInfoTGL", "click GameTracker/buttonPlay", "frames 1");
        Assert.True(Obj("GameTracker/debugInfoGroup").activeSelf);
        Assert.StartsWith("(0.00, 27.00, 0.00)", Get<Text>("GameTracker/debugTextOutputCameraValue").text);
        Assert.StartsWith("zmb1: (", Get<Text>("GameTracker/zmb1POS").text);
    }

    [Fact]
    public void FreezeYPinsTheCameraAtTwentySeven()
    {
        Play();
        Do("set MainCamera Transform.position 3,10,4", "frames 1");
        // With freeze on by default, a camera set to height 10 is put back at 27 on the next
        // frame, keeping x and z.
        Assert.Equal(new Vector3(3f, 27f, 4f), Obj("MainCamera").transform.position);
        Tracker.iamDeveloper = true;
        Do("click GameTracker/buttonPause", "click GameTracker/freezeYTGL", "click GameTracker/buttonPlay");
        // Turning freeze off hides its label, and from then on the camera keeps the height it is
        // given.
        Assert.False(Obj("GameTracker/freezYLabel").activeSelf);
        Do("set MainCamera Transform.position 3,10,4", "frames 1");
        Assert.Equal(10f, Obj("MainCamera").transform.position.y);
    }

    [Fact]
    public void SurfaceEstimationTurnsFreezeYOff()
    {
        // A device that estimates horizontal surfaces.
        Engine.LoadScene("Main");
        // Main is loaded directly, without init, so the capability is set before the scene's first
        // frames run. Horizontal estimation then turns freeze off.
        Get<XRController>("XRController").capabilities.horizontalOnly = true;
        Do("frames 2", "set MainCamera Transform.position 3,10,4", "frames 1");
        Assert.False(Tracker.freezeY);
        Assert.Equal(10f, Obj("MainCamera").transform.position.y);
    }

    [Fact]
    public void DetectSunOffRestoresTheLight()
    {
        Play();
        // The toggle is never shown, so the test flips it itself.
        Transform sun = Obj("GameTracker/sunlightControllerTransform").transform;
        // The sun's angles from before detection are kept, and turning detection off restores them
        // after the change.
        Vector3 stored = sun.eulerAngles;
        Get<Toggle>("GameTracker/detectSunTGL").isOn = true;
        sun.eulerAngles = new Vector3(30f, 60f, 0f);
        Get<Toggle>("GameTracker/detectSunTGL").isOn = false;
        Assert.False(Tracker.detectSun);
        Assert.Equal(stored, sun.eulerAngles);
        Assert.StartsWith("refused", Capture(() => Do("set GameTracker/detectSunTGL Toggle.isOn true")));
    }

    [Fact]
    public void SurfaceShowWorldSwitchAndRecenter()
    {
        Play();
        Tracker.iamDeveloper = true;
        Do("click GameTracker/buttonPause", "click GameTracker/surfaceShowTGL", "click GameTracker/buttonPlay");
        Assert.False(Get<MeshRenderer>("GameTracker/surfaceRenderer").enabled);

        Assert.Equal(CameraClearFlags.SolidColor, Get<Camera>("MainCamera").clearFlags);
        Do("click GameTracker/changeWorld1GO");
        Assert.True(Tracker.noCameraMode);
        // The first world button switches the camera to the skybox with one of the two skies and
        // hides itself. The second hides the sky boxes.
        Assert.Equal(CameraClearFlags.Skybox, Get<Camera>("MainCamera").clearFlags);
        Assert.Contains(RenderSettings.skybox, new[] { Tracker.sky1, Tracker.sky2 });
        Assert.True(Obj("GameTracker/skyBoxesGO").activeSelf);
        Assert.False(Obj("GameTracker/changeWorld1GO").activeSelf);
        Do("click GameTracker/changeWorld2GO");
        Assert.False(Obj("GameTracker/skyBoxesGO").activeSelf);

        Do("set MainCamera Transform.position 5,27,5", "set MainCamera Transform.rotation 0,90,0", "click GameTracker/recenterBTN", "frames 1");
        // Recenter puts the camera back at (0, 27, 0) with yaw zero.
        Assert.Equal(new Vector3(0f, 27f, 0f), Obj("MainCamera").transform.position);
        Assert.Equal(0f, Obj("MainCamera").transform.eulerAngles.y, 3);
    }
}
