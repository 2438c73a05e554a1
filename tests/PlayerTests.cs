/*
 * Checks the player's health and the effects of being hit: screen blood, tinnitus slow motion, god
 * mode, death, fire and the slow-motion button. Hit collides zombie0's body with the camera's
 * health collider and runs one frame per hit. Health reads the size of the damage scroll bar.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    internal static void Hit(int times)
    {
        for (int i = 0; i < times; i++) Do("collide zombie0/body MainCamera/MyHealthCollider", "frames 1");
    }

    static float Health => Get<Scrollbar>("GameTracker/myDamageScroll").size;

    [Fact]
    public void HitsLowerHealthAndShowBloodOnTheScreenForAMoment()
    {
        Play();
        Hit(1);
        // One hit takes 0.005 from a full bar of 1.
        Assert.Equal(0.995f, Health, 4);
        Assert.True(Obj("BloodSplatter/bloodImage").activeSelf);
        Seconds(1.1f);
        Assert.False(Obj("BloodSplatter/bloodImage").activeSelf);
    }

    [Fact]
    public void EightQuickHitsBringTinnitusSlowMotion()
    {
        Play();
        // Seven hits leave time at full speed. The eighth starts slow motion with the tinnitus
        // sound, and nine seconds later time is back at one.
        Hit(7);
        Assert.Equal(1f, Time.timeScale);
        Hit(1);
        Do("frames 5");
        Assert.True(Time.timeScale < 1f);
        Assert.Contains(Tracker.gameObject.GetComponents<AudioSource>(), a => a.clip?.name == "sfxTinnitusClip" && a.isPlaying);
        Seconds(9f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GodModeTakesNoHealth()
    {
        Play();
        Tracker.iamDeveloper = true;
        Do("click GameTracker/buttonPause", "click GameTracker/godOnTGL", "click GameTracker/buttonPlay");
        Assert.True(Tracker.iAmGod);
        Hit(3);
        Assert.Equal(1f, Health);
        Assert.True(Obj("BloodSplatter/bloodImage").activeSelf);
    }

    [Fact]
    public void DeathShowsItsBannerAndRestartsAtLevelOne()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel24");
        // At 0.005 a hit, 201 hits come to 1.005, past the full bar, so the player dies.
        Hit(201);
        Assert.Equal("youDeadClip", Announced);
        Assert.True(Health <= 0f);
        // Twelve seconds after death the game is back at level 1 with full health and the
        // how-to-play hints, and the level 2 boss is gone.
        Seconds(12f);
        Assert.Equal(1, Tracker.gameLevel);
        Assert.Equal(1f, Health);
        Assert.True(Tracker.showHowToPlay);
        Assert.False(Obj("zombieBossSubZero").activeSelf);
    }

    [Fact]
    public void BurningZombieSetsThePlayerOnFireForFourSeconds()
    {
        Play();
        Zombie("zombie0").BeginFireEffect();
        Hit(1);
        // A hit from a burning zombie lights the player's fire, which goes out between 3.5 and 4.1
        // seconds later.
        Assert.True(Obj("MainCamera/MyHealthCollider/fire").activeSelf);
        Seconds(3.5f);
        Assert.True(Obj("MainCamera/MyHealthCollider/fire").activeSelf);
        Seconds(0.6f);
        Assert.False(Obj("MainCamera/MyHealthCollider/fire").activeSelf);
    }

    [Fact]
    public void SlowMotionRampsDownAndBackWithThePitch()
    {
        Play();
        AudioSource music = Tracker.gameObject.GetComponents<AudioSource>().Single(a => a.loop);
        Do("click GameTracker/slowMotionBTN", "frames 20");
        // After 20 frames time is near 0.3. The music, the zombie's fire sound and the axe all
        // take that value as their pitch.
        Assert.InRange(Time.timeScale, 0.27f, 0.33f);
        Assert.Equal(Time.timeScale, music.pitch);
        Assert.Equal(Time.timeScale, Get<AudioSource>("zombie0/fire").pitch);
        Assert.Equal(Time.timeScale, Get<AudioSource>("axe0").pitch);
        Do("click GameTracker/slowMotionBTN", "frames 20");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, music.pitch);
        // Leaving slow motion, or pausing and resuming while in it, restores fixedDeltaTime 0.02
        // and sets time and pitch back to one.
        Assert.Equal(0.02f, Time.fixedDeltaTime);

        // A pause and resume in slow motion also brings it all back.
        Do("click GameTracker/slowMotionBTN", "frames 20", "click GameTracker/buttonPause", "click GameTracker/buttonPlay");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, music.pitch);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }
}
