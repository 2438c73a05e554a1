/*
 * Play-mode xunit facts for zombie behaviour, built on the GameTest helpers. Each test begins with
 * Play or RoundTests.PlayWithBosses, drives the scene, advances time with Seconds and then checks
 * animator flags, object activity, scrollbar sizes, audio and positions. The behaviours covered
 * are approaching and screaming, off-screen arrows versus the HUD target, the health bar's
 * timeout, hit sounds, boss damage, death and respawn, and severed limbs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ZombieTests : GameTest
{
    /// <summary>
    /// Straight-line distance from the MainCamera object to the named zombie, so a falling value
    /// means the zombie is closing in on the camera.
    /// </summary>
    static float Distance(string zombie) => Vector3.Distance(Obj("MainCamera").transform.position, Obj(zombie).transform.position);

    [Fact]
    public void HurtZombieWalksUpAndScreamsWithinRange()
    {
        Play();
        float start = Distance("zombie0");
        Do("collide axe0 zombie0/body", "frames 1");
        Assert.True(Get<Animator>("zombie0").GetBool("walk"));
        Seconds(2f);
        // In two seconds the zombie must close more than two units, which is an average above one
        // unit per second.
        Assert.True(Distance("zombie0") < start - 2f);
        Seconds(20f);
        // At 22 seconds in, the zombie must be within 32 units and screaming.
        Assert.True(Distance("zombie0") < 32f);
        Assert.True(Get<Animator>("zombie0").GetBool("scream"));
        // The position one second later must be unchanged, so a screaming zombie stands still.
        Vector3 stopped = Obj("zombie0").transform.position;
        Seconds(1f);
        Assert.Equal(stopped, Obj("zombie0").transform.position);
    }

    [Fact]
    public void OffScreenZombieShowsAnArrowAndASeenOneItsTarget()
    {
        Play();
        // At the start zombie0 is off-screen, so one of the two side arrows is active and the HUD
        // target is hidden.
        Assert.True(Obj("zombie0/arrowLeft").activeSelf || Obj("zombie0/arrowRight").activeSelf);
        Assert.False(Obj("zombie0/hudTarget").activeSelf);
        Do("set zombie0/renderer Renderer.isVisible true", "frames 2");
        Assert.True(Zombie("zombie0").rendererIsVisible);
        Assert.True(Obj("zombie0/hudTarget").activeSelf);
        Assert.False(Obj("zombie0/arrowLeft").activeSelf || Obj("zombie0/arrowRight").activeSelf);
    }

    [Fact]
    public void BodyHitShowsTheHealthBarForFourSeconds()
    {
        Play();
        Do("collide axe0 zombie0/body", "frames 1");
        float size = Get<Scrollbar>("zombie0/damageScroll").size;
        // A body hit must leave roughly 29% to 71% of the bar, and the zombie stays alive.
        Assert.InRange(size, 0.29f, 0.71f);
        Assert.True(Obj("zombie0/damageScrollGO").activeSelf);
        Assert.False(Zombie("zombie0").isDead);
        // Just past four seconds, the bar must be hidden again.
        Seconds(4.1f);
        Assert.False(Obj("zombie0/damageScrollGO").activeSelf);
    }

    [Fact]
    public void PartsTouchingTheFloorPlayTheirHitSounds()
    {
        Play();
        foreach (string part in new[] { "head", "body", "upperarmR", "footDownR" })
            Do("collide zombie0/" + part + " floor");
        AudioSource[] sounds = Obj("zombie0").GetComponents<AudioSource>();
        // A body-part clip and a separate head clip must both be playing.
        Assert.Contains(sounds, a => a.isPlaying && a.clip.name.StartsWith("hitSoundClip"));
        Assert.Contains(sounds, a => a.isPlaying && a.clip.name.StartsWith("hitHeadSoundClip"));
    }

    [Fact]
    public void BossTakesATenthOfEachHit()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel14", "frames 1");
        HeadShot("zombieBoss");
        Do("frames 1");
        // After a headshot the boss keeps about 86–88% of its bar; the 0.001 allows for float
        // rounding.
        Assert.InRange(Get<Scrollbar>("zombieBoss/damageScroll").size, 0.86f, 0.88f + 0.001f);
        Assert.False(Zombie("zombieBoss").isDead);
    }

    [Fact]
    public void HeadShotKillsAndTheZombieRespawnsElsewhere()
    {
        Play();
        HeadShot("zombie0");
        Do("frames 1");
        Assert.True(Zombie("zombie0").isDead);
        Assert.False(Obj("zombie0/damageScrollGO").activeSelf);
        Seconds(6.1f);
        // 6.1 seconds after death the body is parked at a fixed far-away point.
        Assert.Equal(new Vector3(-2000f, -1000f, -2000f), Obj("zombie0").transform.position);
        Seconds(1.5f);
        Assert.False(Zombie("zombie0").isDead);
        // After another 1.5 seconds it is alive with a full bar.
        Assert.Equal(1f, Get<Scrollbar>("zombie0/damageScroll").size);
        Vector3 p = Obj("zombie0").transform.position;
        // The respawn point must lie outside the central box, at |x| ≥ 55 or |z| ≥ 75.
        Assert.True(System.Math.Abs(p.x) >= 55f || System.Math.Abs(p.z) >= 75f);
    }

    [Fact]
    public void CrawlersRespawnWithASeveredBleedingLeg()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel34");
        Zombie zombie = Zombie("zombie0");
        // Each pass is one kill plus a 7.6-second respawn wait (6.1 + 1.5). The loop is capped at
        // 20 passes so it cannot run forever.
        for (int i = 0; i < 20 && !Get<Animator>("zombie0").GetBool("crowl"); i++)
        {
            HeadShot("zombie0");
            Seconds(7.6f);
        }
        Assert.True(Get<Animator>("zombie0").GetBool("crowl"));
        // If the right lower foot is still active, the severed side is the left.
        string side = Obj("zombie0/footDownR").activeSelf ? "L" : "R";
        Assert.False(Obj("zombie0/footDown" + side).activeSelf);
        Assert.True(Obj("zombie0/footDown" + side + "Blood").activeSelf || Obj("zombie0/footMiddle" + side + "Blood").activeSelf);
    }

    [Fact]
    public void SeveredPartsBleedUntilTheZombieRespawns()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel14", "frames 1");
        Tracker.prefatalityAllZombie();
        Do("collide axe0 zombie0/upperarmR", "collide axe0 zombie0/head", "frames 1");
        Assert.False(Obj("zombie0/upperarmR").activeSelf);
        // Losing the upper arm also hides the forearm below it.
        Assert.False(Obj("zombie0/forearmR").activeSelf);
        Assert.True(Obj("zombie0/upperarmRBlood").activeSelf);
        Assert.False(Obj("zombie0/head").activeSelf);
        Assert.True(Obj("zombie0/headBlood").activeSelf);
        Assert.True(Zombie("zombie0").deadAfterPrefatality);
        // A round restart must restore the head and clear every blood marker.
        Tracker.roundCompleteReStart();
        Assert.True(Obj("zombie0/head").activeSelf);
        Assert.False(Obj("zombie0/headBlood").activeSelf);
        Assert.False(Obj("zombie0/upperarmRBlood").activeSelf);
    }
}
