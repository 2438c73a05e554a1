/*
 * Drives the running program from a fresh start through the host's commands to check four helper
 * behaviours: an explosion's lifetime, pinch scaling after a tap, the axe's looping sound, and
 * when blood splatters are cleared. Each timing is checked by a pair of waits that bracket the
 * expected moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void ExplosionDestroysItselfAfterItsLife()
    {
        Play();
        // Six fire-axe points are added directly, without kills, before the launcher is switched
        // on and fired with a single touch.
        for (int i = 0; i < 6; i++) Weapons.addPointToFireAxe();
        Do("click WeaponManager/switchWeaponBTRocket", "frames 1", "touch Began 540 900", "frames 1", "touch none");
        Do("collide Rocket(Clone)/fireball zombie0/head", "frames 1");
        Assert.NotNull(Obj("ExplosionFireScale(Clone)"));
        // Seconds(4.9f) runs 294 frames and Seconds(0.2f) runs 12 more, so the clone must vanish
        // between 4.9 and 5.1 seconds after the hit.
        Seconds(4.9f);
        Assert.NotNull(Obj("ExplosionFireScale(Clone)"));
        Seconds(0.2f);
        Assert.Null(Obj("ExplosionFireScale(Clone)"));
    }

    [Fact]
    public void TappedObjectScalesWithAPinch()
    {
        Play();
        Do("touch Began 400 900 Began 600 900", "frames 1", "touch Moved 300 900 Moved 700 900", "frames 1");
        Assert.Equal(Vector3.one, Obj("scalableObject").transform.localScale);
        Do("touch none", "tap scalableObject");
        Do("touch Began 400 900 Began 600 900", "frames 1", "touch Moved 300 900 Moved 700 900", "frames 1");
        // After the tap, touches spreading from 200 to 400 pixels apart double the scale, and
        // closing back to 200 returns it to one.
        Assert.Equal(new Vector3(2f, 2f, 2f), Obj("scalableObject").transform.localScale);
        Do("touch Moved 400 900 Moved 600 900", "frames 1");
        Assert.Equal(Vector3.one, Obj("scalableObject").transform.localScale);
    }

    [Fact]
    public void AxeLoopSoundRepeatsItsSegmentUntilTheAxeHits()
    {
        Play();
        Do("frames 1");
        Swipe();
        AudioSource loop = Obj("axe0").GetComponents<AudioSource>().Single(a => a.clip.name == "weaponLoop");
        for (int i = 0; i < 60; i++)
        {
            Do("frames 1");
            Assert.True(loop.isPlaying);
            // The playhead must stay within the first half second plus one frame of 1/60, so the
            // sound keeps returning to the start of its segment.
            Assert.InRange(loop.time, 0f, 0.5f + 1f / 60f);
        }
        Do("collide axe0 zombie0/body");
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void BloodSplattersAreClearedAtTheNextRoundWhenAskedAndAtALevelRestart()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/clearBloodRoundTGL", "click GameTracker/buttonPlay");
        // Nine kills leave the round running with its splatters. The tenth ends the round, and the
        // splatters must then be gone between 4.9 and 5.1 seconds later.
        RoundTests.Kill(9);
        Assert.NotNull(Obj("FX_BloodSplatter_2(Clone)"));
        RoundTests.Kill(1);
        Seconds(4.9f);
        Assert.NotNull(Obj("FX_BloodSplatter_2(Clone)"));
        Seconds(0.2f);
        Assert.Null(Obj("FX_BloodSplatter_2(Clone)"));

        Do("click GameTracker/buttonPause", "click GameTracker/clearBloodRoundTGL", "click GameTracker/buttonPlay");
        Assert.False(Tracker.clearBloodAfterRound);
        HeadShot("zombie0");
        Do("frames 1");
        Assert.NotNull(Obj("FX_BloodSplatter_2(Clone)"));
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel14", "frames 1");
        Assert.Null(Obj("FX_BloodSplatter_2(Clone)"));
    }
}
