/*
 * Runs the red dragon boss round end to end and checks its behaviour. Each test reaches the round
 * through ToDragonRound, then drives it with Do command strings (clicks, collisions, particle
 * hits, frame steps) and Seconds waits. It asserts on the dragon's flags, Animator booleans,
 * scrollbar sizes and audio sources. KillDragon is the shared way to bring the dragon down between
 * checks.
 */
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DragonTests : GameTest
{
    static RedDragonCustom Dragon => Get<RedDragonCustom>("redDragon");

    static void ToDragonRound()
    {
        RoundTests.PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel34", "frames 2");
    }

    static void KillDragon()
    {
        // Hits DragonLeftArm with the axe one frame at a time, stopping once the dragon is dead or
        // after prefatality; the cap of 300 hits means a dragon that never dies ends the loop, so
        // the caller's assertion fails instead of the test hanging.
        for (int i = 0; i < 300 && !Dragon.isDead && !Dragon.isAfterPrefatality; i++) Do("collide axe0 redDragon/DragonLeftArm", "frames 1");
    }

    [Fact]
    public void DragonFliesInLandsAndBreathesFire()
    {
        ToDragonRound();
        Assert.True(Obj("redDragon").activeSelf);
        Assert.True(Dragon.isFly);
        Vector3 start = Obj("redDragon").transform.position;
        Assert.Equal(109.1f, start.y, 2);
        Seconds(2f);
        Assert.True(Vector3.Distance(start, Obj("redDragon").transform.position) > 150f);
        // Polls in half-second steps, at most 120 times (60 seconds), until the fire effect is
        // running.
        for (int i = 0; i < 120 && !Get<FireBaseScript>("redDragon/fireDragon").Running; i++) Seconds(0.5f);
        Assert.True(Obj("redDragon/fireDragon").activeSelf);
        Assert.True(Get<Animator>("redDragon").GetBool("Drakaris"));
        Assert.Equal(-0.1f, Obj("redDragon").transform.position.y, 2);

        Do("particle redDragon/fireDragon MainCamera/MyHealthCollider", "particle redDragon/fireDragon zombie0/head");
        // One fire hit on the player's collider leaves the damage bar at 0.995, checked to 4
        // decimals.
        Assert.Equal(0.995f, Get<Scrollbar>("GameTracker/myDamageScroll").size, 4);
        Assert.True(Obj("MainCamera/MyHealthCollider/fire").activeSelf);
        Assert.True(Zombie("zombie0").isFiredZombie);
    }

    [Fact]
    public void HitsBurnTheDragonWhichDiesAndRespawns()
    {
        ToDragonRound();
        Weapons.pokeballgo[0].GetComponent<Pokeball>().toFireAxe();
        Do("collide axe0 redDragon/DragonLeftArm", "frames 1");
        Assert.True(Obj("redDragon/leftArmFirePrefabs").activeSelf);
        // One burning hit takes between 0.6/30 and 1.4/30 off the bar, so its size must lie
        // between about 0.9533 and 0.98.
        Assert.InRange(Get<Scrollbar>("redDragon/damageScroll").size, 1f - 1.4f / 30f, 1f - 0.6f / 30f);
        KillDragon();
        Assert.True(Dragon.isDead);
        Assert.True(Get<Animator>("redDragon").GetBool("Die"));
        Seconds(9.2f);
        Assert.False(Dragon.isDead);
        Assert.Equal(1f, Get<Scrollbar>("redDragon/damageScroll").size);
    }

    [Fact]
    public void DragonKilledWhileLandingDoesNotGoOnWithItsShow()
    {
        ToDragonRound();
        // Waits in 15-frame steps, at most 240 of them, until the Lands flag is set, so the kill
        // happens mid-landing.
        for (int i = 0; i < 240 && !Get<Animator>("redDragon").GetBool("Lands"); i++) Do("frames 15");
        KillDragon();
        Assert.True(Dragon.isDead);
        Seconds(3.9f);
        Assert.False(Get<Animator>("redDragon").GetBool("BattleStance"));
        Assert.True(Get<Animator>("redDragon").GetBool("Die"));
    }

    [Fact]
    public void PartsTouchingTheFloorPlayAHitSound()
    {
        ToDragonRound();
        foreach (string part in new[] { "DragonLeftArm", "DragonRightArm", "DragonLeftFoot", "DragonRightFoot", "DragonSheya", "DragonHvost" })
        {
            Do("collide redDragon/" + part + " floor");
            Assert.Contains(Obj("redDragon").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("hitSoundClip"));
            Do("frames 150");
        }
    }

    [Fact]
    public void DragonKilledMoreThanItsLivesGoesIntoPrefatality()
    {
        ToDragonRound();
        // Makes bossLives + 1 kills and waits for a respawn only between them; with bossLives 3
        // that is 4 kills and 3 waits, the last kill not followed by a respawn.
        for (int kill = 0; kill <= Tracker.bossLives; kill++)
        {
            KillDragon();
            if (kill < Tracker.bossLives) Seconds(9.2f);
        }
        Assert.True(Dragon.isPrefatality);
        Assert.True(Tracker.toFinishHim);
        Assert.True(Get<Animator>("redDragon").GetBool("IdleRestless"));
        Do("collide axe0 redDragon/DragonSheya", "frames 1");
        Assert.True(Dragon.deadAfterPrefatality);
    }
}
