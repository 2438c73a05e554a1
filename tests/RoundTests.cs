/*
 * Checks rounds and levels: kills end each round, the boss round follows three regular ones, boss
 * buttons jump to a level's boss round, a killed boss leads to finish-him and the next level, and
 * kills drive streaks and counters. Kill and PlayWithBosses are shared with the other test
 * classes. PlayWithBosses approves the bosses purchase, which the boss buttons rely on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>Head shots on the regular zombies that stand, waiting for respawns, until n have died.</summary>
    internal static void Kill(int n)
    {
        // Each pass either shoots the first standing regular zombie or, when none is standing,
        // waits half a second for respawns. The 5000-pass bound makes the assert fail instead of
        // the loop hanging.
        for (int tries = 0; n > 0 && tries < 5000; tries++)
        {
            Zombie target = new[] { "zombie0", "zombie1", "zombie2", "zombie3" }.Select(Zombie)
                .FirstOrDefault(z => z.gameObject.activeInHierarchy && !z.isDead && !z.isPrefatality);
            if (target == null) { Seconds(0.5f); continue; }
            HeadShot(target.name);
            Do("frames 1");
            if (target.isDead) n--;
        }
        Assert.Equal(0, n);
    }

    /// <summary>The bosses purchase, approved by this test's own call, then into the game.</summary>
    internal static void PlayWithBosses()
    {
        // Two frames first, as in the init tests, so the store is ready when the purchase is
        // approved.
        Do("frames 2");
        UnityPurchasing.ApproveForTest("com.jp.zombiexr.bosses");
        Play();
    }

    [Fact]
    public void RoundsFollowTheKillsUpToTheBossRound()
    {
        Play();
        Assert.True(Banner.GetBool("roundFight"));
        Seconds(1.2f);
        Assert.Equal("00:01", Get<Text>("GameTracker/timerText").text);

        // Rounds 1 and 2 end after 10 kills each and round 3 after 20. Five seconds after each
        // round ends, the next round's banner and its new zombie appear.
        Kill(10);
        Assert.True(Tracker.afterRoundTime);
        Assert.True(Banner.GetBool("youWin"));
        Seconds(5.1f);
        Assert.True(Banner.GetBool("roundFight2"));
        Assert.True(Obj("zombie2").activeSelf);
        Assert.False(Tracker.afterRoundTime);

        Kill(10);
        Seconds(5.1f);
        Assert.True(Banner.GetBool("roundFight3"));
        Assert.True(Obj("zombie3").activeSelf);

        Kill(20);
        Seconds(5.1f);
        Assert.True(Banner.GetBool("roundFight4"));
        Assert.True(Obj("zombieBoss").activeSelf);
        Assert.Equal(1f, Tracker.respownWeaponTime);
    }

    [Fact]
    public void RoundEndedWhileDeadShowsTheLoseBanner()
    {
        Play();
        Kill(9);
        // Dead after nine kills, the round's tenth kill shows the lose banner instead of the win
        // one.
        PlayerTests.Hit(201);
        Assert.Equal("youDeadClip", Announced);
        Seconds(2f);
        Kill(1);
        Assert.True(Banner.GetBool("youLose"));
        Assert.False(Banner.GetBool("youWin"));
    }

    [Theory]
    [InlineData("toStartLevel24", 2, new[] { "zombieBossSubZero" }, new[] { "zombieBoss", "zombieBoss2", "redDragon" })]
    [InlineData("toStartLevel34", 3, new[] { "redDragon" }, new[] { "zombieBoss", "zombieBossSubZero", "zombieBoss2" })]
    [InlineData("toStartLevel44", 4, new[] { "zombieBoss2", "zombieBossSubZero" }, new[] { "zombieBoss", "redDragon" })]
    public void BossButtonsStartTheBossRoundOfTheirLevel(string button, int level, string[] bosses, string[] others)
    {
        PlayWithBosses();
        Do("click GameTracker/buttonPause");
        Assert.True(Obj("GameTracker/toBossButtons").activeSelf);
        Do("click GameTracker/toBossButtons/" + button, "frames 1");
        Assert.Equal(level, Tracker.gameLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Banner.GetBool("roundFight4"));
        Assert.All(bosses, b => Assert.True(Obj(b).activeSelf));
        Assert.All(others, b => Assert.False(Obj(b).activeSelf));
    }

    [Fact]
    public void BossButtonsStayHiddenWithoutTheBossesPurchase()
    {
        Play();
        Do("click GameTracker/buttonPause");
        Assert.False(Obj("GameTracker/toBossButtons").activeSelf);
        // Passing through the cheat code screen must not bring the hidden boss buttons back, and
        // clicking one leaves level 1 without its boss.
        Do("click GameTracker/cheatCodeBTN", "click GameTracker/cheatCodeOutBTN");
        Assert.False(Obj("GameTracker/toBossButtons").activeSelf);
        Do("click GameTracker/toBossButtons/toStartLevel14");
        Assert.Equal(1, Tracker.gameLevel);
        Assert.False(Obj("zombieBoss").activeSelf);
    }

    [Fact]
    public void KilledBossLeadsToFinishHimAndTheNextLevel()
    {
        PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel14", "frames 1");
        Zombie boss = Zombie("zombieBoss");
        // The boss must go down bossLives + 1 times. Each time up to 50 head shots are tried, with
        // 7.6 seconds between downs for it to return.
        for (int kills = 0; kills <= Tracker.bossLives; kills++)
        {
            for (int i = 0; i < 50 && !boss.isDead && !boss.isPrefatality; i++) { HeadShot("zombieBoss"); Do("frames 1"); }
            if (kills < Tracker.bossLives) Seconds(7.6f);
        }
        Assert.True(Tracker.toFinishHim);
        Assert.True(Banner.GetBool("finishHim"));
        Assert.All(new[] { "zombie0", "zombie1", "zombie2", "zombie3", "zombieBoss" }, z => Assert.True(Zombie(z).isPrefatality));

        // Finish-him puts all five zombies into prefatality. Head shots on all of them lead to the
        // fatality banner, then to level 2 with the kill count reset.
        foreach (string z in new[] { "zombie0", "zombie1", "zombie2", "zombie3", "zombieBoss" }) HeadShot(z);
        Do("frames 1");
        Seconds(3.1f);
        Assert.True(Banner.GetBool("fatality"));
        Seconds(8f);
        Assert.Equal(2, Tracker.gameLevel);
        Assert.False(Tracker.toFinishHim);
        Assert.Equal("0", Get<Text>("GameTracker/totalKilledText").text);
    }

    [Fact]
    public void FatalityShotFiresTheFatalityRocketInSlowMotion()
    {
        PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel14", "frames 1");
        // Prefatality is set directly and six points arm the launcher, so one touch fires the
        // fatality rocket, which slows time within a second.
        Tracker.prefatalityAllZombie();
        Zombie("zombieBoss").ToPrefatality();
        for (int i = 0; i < 6; i++) Weapons.addPointToFireAxe();
        Do("click WeaponManager/switchWeaponBTRocket", "frames 1", "touch Began 540 900", "frames 1");
        Assert.NotNull(Obj("RocketFatality(Clone)"));
        Assert.True(Banner.GetBool("preFatality"));
        Seconds(1f);
        Assert.True(Time.timeScale < 1f);
    }

    [Fact]
    public void KillStreaksHeadshotsAndCountersAndTheAllTimeCountSurvivesARestart()
    {
        // Level 3 has all four zombies up at once.
        PlayWithBosses();
        Do("click GameTracker/buttonPause", "click GameTracker/toBossButtons/toStartLevel34");
        // Waits 2.1 seconds for the level's zombies to come up before the kill streak starts.
        Seconds(2.1f);
        Kill(1);
        // Four kills in a row announce a head shot, then a double, a triple and a monster kill.
        Assert.Equal("headshotClip", Announced);
        Kill(1);
        Assert.Equal("doubleKillClip", Announced);
        Kill(1);
        Assert.Equal("trippleKillClip", Announced);
        Kill(1);
        Assert.StartsWith("monsterKill", Announced);
        Assert.Equal("45", Get<Text>("GameTracker/totalKilledText").text);
        string allTime = Get<Text>("GameTracker/totalKilledForAllTimeText").text;
        Assert.Equal("5", allTime);

        // The all-time count survives a restart, which reads the same prefs file again.
        Restart();
        Play();
        Assert.Equal(allTime, Get<Text>("GameTracker/totalKilledForAllTimeText").text);
    }
}
