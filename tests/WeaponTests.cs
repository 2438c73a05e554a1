/*
 * Checks the weapons through touches and collisions: thrown axes and their respawn, the fire axe,
 * the rocket launcher and the meteor strike. Thrown counts an axe as in flight when its rigidbody
 * moves faster than 1 unit per second, so an axe in hand or stopped by a hit reads false.
 * RoundTests.Kill earns the kills that each special weapon needs.
 */
using System.Linq;
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : GameTest
{
    static bool Thrown(string axe) => Get<Rigidbody>(axe).velocity.magnitude > 1f;

    [Fact]
    public void SwipeThrowsTheAxeAndTheNextComesAfterTheRespawnTime()
    {
        Play();
        Vector3 inHand = Obj("axe0").transform.position;
        Swipe();
        Assert.True(Thrown("axe0"));
        Assert.Contains(Obj("axe0").GetComponents<AudioSource>(), a => a.clip.name == "weaponLoop" && a.isPlaying);
        Seconds(0.5f);
        // Half a second after the throw the axe has flown more than 10 units. The next axe is
        // absent at 0.5 seconds and in hand, still, by 1.6, and the thrown axe is gone by 4.1.
        Assert.True(Vector3.Distance(inHand, Obj("axe0").transform.position) > 10f);
        Assert.False(Obj("axe1").activeSelf);
        Seconds(1.1f);
        Assert.True(Obj("axe1").activeSelf);
        Assert.False(Thrown("axe1"));
        Seconds(2.5f);
        Assert.False(Obj("axe0").activeSelf);
    }

    [Fact]
    public void SixThrowsCycleBackToTheFirstAxeInHand()
    {
        Play();
        for (int i = 0; i < 6; i++)
        {
            Swipe();
            // Six throws, each followed by 1.6 seconds, come round to axe0 in hand again.
            Seconds(1.6f);
        }
        Assert.True(Obj("axe0").activeSelf);
        Assert.False(Thrown("axe0"));
        Swipe();
        Assert.True(Thrown("axe0"));
    }

    [Fact]
    public void SkySwitchPutsTheThrownAxeBackInHand()
    {
        Play();
        Swipe();
        // Switching the sky returns the thrown axe to the hand, and no further axe comes out while
        // it waits.
        Do("click GameTracker/switchSkyBTN", "frames 1");
        Assert.True(Obj("axe0").activeSelf);
        Assert.False(Thrown("axe0"));
        Seconds(1.6f);
        Assert.False(Obj("axe1").activeSelf);
        Swipe();
        Assert.True(Thrown("axe0"));
    }

    [Fact]
    public void AxeBackFromTheLauncherStaysInHandUntilThrown()
    {
        Play();
        RoundTests.Kill(6);
        Swipe();
        Do("click WeaponManager/switchWeaponBTRocket");
        Seconds(2f);
        // After two seconds on the launcher and three back on axes, axe0 is in hand and a swipe
        // throws it.
        Do("click WeaponManager/switchWeaponBTAxe");
        Seconds(3f);
        Assert.True(Obj("axe0").activeSelf);
        Swipe();
        Assert.True(Thrown("axe0"));
    }

    [Fact]
    public void TapsDownSwipesAndTouchesOnTheUIThrowNothing()
    {
        Play();
        // A tap that moves 5 pixels, a swipe down from y 900 to 300, and an upward swipe marked as
        // over the UI all leave the axe unthrown. Swipe goes from 300 to 900.
        Do("touch Began 540 900", "frames 1", "touch Ended 540 905", "frames 1");
        Do("touch Began 540 900", "frames 1", "touch Moved 540 600", "frames 1", "touch Ended 540 300", "frames 1");
        Do("click GameTracker/slowMotionBTN", "touch Began 540 300 ui", "frames 1", "touch Ended 540 900 ui", "frames 1");
        Assert.False(Thrown("axe0"));
    }

    [Fact]
    public void ThrownAxeHitsDamageAndTheFloorPlaysTheDropSound()
    {
        Play();
        Swipe();
        Do("collide axe0 zombie0/body", "frames 1");
        // A body hit lowers the zombie's bar and stops the axe. The floor then plays the drop
        // sound.
        Assert.True(Get<Scrollbar>("zombie0/damageScroll").size < 1f);
        Assert.False(Thrown("axe0"));
        Do("collide axe0 floor");
        Assert.Contains(Obj("axe0").GetComponents<AudioSource>(), a => a.clip.name == "dropWeapon" && a.isPlaying);
    }

    [Fact]
    public void FireAxeChargesFromKillsBurnsAndDoublesDamage()
    {
        Play();
        Assert.False(Get<Button>("WeaponManager/toFireAxeButton").enabled);
        RoundTests.Kill(6);
        Assert.True(Get<Button>("WeaponManager/toFireAxeButton").enabled);
        Assert.Equal("1x", Get<Text>("WeaponManager/toFireAxeText").text);
        Seconds(7.6f);
        // The axe in hand is the first active one that is not in flight.
        int current = Enumerable.Range(0, 6).First(i => Obj("axe" + i).activeSelf && !Thrown("axe" + i));
        string axe = "axe" + current;
        Do("click WeaponManager/toFireAxeButton");
        Assert.True(Get<Pokeball>(axe).isFire);
        Assert.True(Get<FireBaseScript>(axe + "/fire").Running);
        Assert.False(Get<Button>("WeaponManager/toFireAxeButton").enabled);
        Swipe();
        Zombie target = new[] { "zombie0", "zombie1" }.Select(Zombie).First(z => !z.isDead);
        Do("collide " + axe + " " + target.name + "/body", "frames 1");
        Assert.True(target.firePrefabs.activeSelf);
        Assert.True(target.isFiredZombie);
        // A burning hit leaves the bar within 0.41 of zero, and the zombie's fire is out within
        // 11.1 seconds.
        Assert.InRange(Get<Scrollbar>(target.name + "/damageScroll").size, -0.41f, 0.41f);
        Seconds(11.1f);
        Assert.False(target.firePrefabs.activeSelf);
    }

    [Fact]
    public void RocketLauncherFiresOneRocketPerHalfSecondAndSwitchesBackWhenEmpty()
    {
        Play();
        Assert.False(Get<Button>("WeaponManager/switchWeaponBTRocket").interactable);
        RoundTests.Kill(6);
        Assert.Equal(6, Weapons.currentRocketCounts);
        Do("click WeaponManager/switchWeaponBTRocket", "frames 1");
        Assert.True(Weapons.rocketLauncher.activeSelf);
        Assert.DoesNotContain(Weapons.pokeballgo, axe => axe.activeSelf);
        // Two touches one frame apart fire only one rocket, so the count drops from 6 to 5.
        Do("touch Began 540 900", "frames 1", "touch none", "touch Began 540 900", "frames 1", "touch none");
        Assert.Equal(5, Weapons.currentRocketCounts);
        GameObject rocket = Obj("Rocket(Clone)");
        Vector3 from = rocket.transform.position;
        Do("frames 10");
        Assert.True(Vector3.Distance(from, rocket.transform.position) > 5f);

        Do("collide Rocket(Clone)/fireball zombie0/body", "frames 1");
        Assert.True(Zombie("zombie0").isFiredZombie);
        Assert.NotNull(Obj("ExplosionFireScale(Clone)"));

        // 31 frames at 60 per second is about 0.52 seconds, past the half-second gap, so each of
        // the five touches fires and the count reaches 0.
        for (int i = 0; i < 5; i++) Do("frames 31", "touch Began 540 900", "frames 1", "touch none");
        Assert.Equal(0, Weapons.currentRocketCounts);
        Do("touch Began 540 900", "frames 1", "touch none");
        // A touch with no rockets left plays the launcher's only sound, and within a second the
        // axes are back.
        Assert.True(Weapons.rocketLauncher.GetComponents<AudioSource>().Single().isPlaying);
        Seconds(1f);
        Assert.False(Weapons.rocketLauncher.activeSelf);
        Assert.Contains(Weapons.pokeballgo, axe => axe.activeSelf);
    }

    [Fact]
    public void MeteorStrikeAfterTwentyFiveKillsRunsFifteenSecondsAndBurns()
    {
        Play();
        RoundTests.Kill(24);
        Assert.False(Get<Button>("WeaponManager/meteorButton").enabled);
        RoundTests.Kill(1);
        // The meteor button becomes enabled on the 25th kill, not the 24th.
        Assert.True(Get<Button>("WeaponManager/meteorButton").enabled);
        Do("click WeaponManager/meteorButton", "frames 2");
        Assert.True(Obj("MeteorSwarm").activeSelf);
        Assert.True(Get<MeteorSwarmScript>("MeteorSwarm").Running);
        GameObject meteor = Obj("Meteor(Clone)");
        Assert.Equal("meteor", meteor.tag);
        // While the swarm runs, the host refuses a second click.
        Assert.Equal("refused: click WeaponManager/meteorButton", Capture(() => Do("click WeaponManager/meteorButton")).Trim());

        Zombie target = new[] { "zombie0", "zombie1", "zombie2", "zombie3" }.Select(Zombie).First(z => z.gameObject.activeInHierarchy && !z.isDead);
        Do("collide Meteor(Clone) " + target.name + "/body", "frames 1");
        Assert.True(target.isFiredZombie);
        Seconds(15f);
        // A meteor hit sets the zombie on fire, and 15 seconds after the strike began the swarm is
        // gone.
        Assert.False(Obj("MeteorSwarm").activeSelf);
    }
}
