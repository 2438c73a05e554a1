/*
 * Checks the init scene and its store from a fresh start with a temporary prefs file: the backdrop
 * camera, the play button into Main, every purchase path and the animated sprite. Two frames let
 * the scene start and the store become ready. Purchase tests either let the sandbox decline or
 * approve through ApproveForTest, then read the flags back through PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class InitTests : GameTest
{

    [Fact]
    public void BackdropTakesTheBackCameraAndFitsItsAspect()
    {
        Do("frames 2");
        var ring = Get<PlaceRingCamera>("PlaceRingCamera");
        Assert.True(ring.camAvailable);
        Assert.Equal("Back Camera", ring.background.texture.name);
        // The fit must match a 1080 by 1920 portrait feed, about 0.5625, to three places.
        Assert.Equal(1080f / 1920f, ring.fit.aspectRatio, 3);
    }

    [Fact]
    public void WithoutACameraTheDefaultBackdropStays()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        // An empty device list only takes effect on a restart. The finally block puts the list
        // back for later tests.
        WebCamTexture.devices = new WebCamDevice[0];
        try
        {
            Restart();
            Do("frames 2");
            var ring = Get<PlaceRingCamera>("PlaceRingCamera");
            Assert.False(ring.camAvailable);
            Assert.Equal("defaultBackground", ring.background.texture.name);
        }
        finally { WebCamTexture.devices = devices; }
    }

    [Fact]
    public void PlayButtonLoadsMain()
    {
        Do("frames 2");
        var backCam = (WebCamTexture)Get<PlaceRingCamera>("PlaceRingCamera").background.texture;
        Do("click PlaceRing/playButton", "frames 1");
        // Leaving the scene must stop the webcam texture that was taken before the click.
        Assert.False(backCam.isPlaying);
        Assert.Equal("Main", Engine.activeScene);
        Assert.NotNull(Obj("GameTracker"));
        Assert.Null(Obj("PlaceRingCamera"));
    }

    [Fact]
    public void UnpaidPurchasesFailAndHideTheWaitingWindow()
    {
        Do("frames 2");
        foreach (string button in new[] { "buyButtonGO", "buyButtonBossesGO", "buyButton600RocketGO", "buyAllButtonGO" })
        {
            Do("click Purchaser/" + button);
            Assert.True(Obj("Purchaser/waitingWindow").activeSelf);
            // The decline shows only in console output, so the frame is run under Capture.
            Assert.Contains("PaymentDeclined", Capture(() => Do("frames 1")));
            Assert.False(Obj("Purchaser/waitingWindow").activeSelf);
            Assert.True(Obj("Purchaser/" + button).activeSelf);
        }
        foreach (string key in new[] { "fireaxe", "bosses", "rocket600", "enableall" })
            Assert.Equal(0, PlayerPrefs.GetInt("com.jp.zombiexr." + key));
    }

    [Fact]
    public void ApprovedPurchaseHidesItsButtonAndStaysBoughtAfterARestart()
    {
        Do("frames 2");
        UnityPurchasing.ApproveForTest("com.jp.zombiexr.fireaxe");
        Assert.False(Obj("Purchaser/buyButtonGO").activeSelf);
        Assert.True(Obj("Purchaser/buyAllButtonGO").activeSelf);
        // Restart reads the same prefs file again, so the bought flag survives while the other
        // buttons stay visible.
        Restart();
        Do("frames 2");
        Assert.False(Obj("Purchaser/buyButtonGO").activeSelf);
        Assert.True(Obj("Purchaser/buyButtonBossesGO").activeSelf);
    }

    [Fact]
    public void BuyingAllHidesEveryButtonAndStoresEveryFlag()
    {
        Do("frames 2");
        UnityPurchasing.ApproveForTest("com.jp.zombiexr.enableall");
        foreach (string button in new[] { "buyButtonGO", "buyButtonBossesGO", "buyButton600RocketGO", "buyAllButtonGO" })
            Assert.False(Obj("Purchaser/" + button).activeSelf);
        foreach (string key in new[] { "fireaxe", "bosses", "rocket600", "enableall" })
            Assert.Equal(1, PlayerPrefs.GetInt("com.jp.zombiexr." + key));
    }

    [Fact]
    public void BuyingBeforeTheStoreIsReadyBuysNothing()
    {
        // After a single frame the store is not ready yet: the click logs a failure, no
        // purchase-failed callback follows, and the waiting window stays up.
        Do("frames 1");
        string log = Capture(() => Do("click Purchaser/buyButtonGO", "frames 1"));
        Assert.Contains("BuyProductID FAIL. Not initialized.", log);
        Assert.DoesNotContain("OnPurchaseFailed", log);
        Assert.True(Obj("Purchaser/waitingWindow").activeSelf);
    }

    [Fact]
    public void RestoreIsNotSupportedOnThisPlatform()
    {
        Do("frames 2");
        string log = Capture(() => Do("click Purchaser/buyButtonRESTORE", "frames 1"));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", log);
    }

    [Fact]
    public void GifAnimatorCyclesItsFrames()
    {
        var gif = Get<GifAnimator>("GifAnimator");
        Do("frames 1");
        // After 0.15 seconds the second frame shows, and 0.3 seconds later the first one is back.
        Seconds(0.15f);
        Assert.Same(gif.frames[1], gif.explosion.sprite);
        Seconds(0.3f);
        Assert.Same(gif.frames[0], gif.explosion.sprite);
    }
}
