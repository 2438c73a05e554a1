/*
 * Checks the how-to-play hints. The find, press, hold, move and release steps follow the player's
 * first throw, and kills bring the super weapon help and then the final texts, after which the
 * hints stop.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void HintsFollowFindPressHoldMoveAndRelease()
    {
        Play();
        Assert.True(Obj("WeaponManager/helpGO/helpStep00ToFind").activeSelf);
        // Once zombie0 is marked visible, the press hint replaces the find hint within 2.6
        // seconds.
        Do("set zombie0/renderer Renderer.isVisible true", "frames 2");
        Seconds(2.6f);
        Assert.True(Obj("WeaponManager/helpGO/helpStep01ToPress").activeSelf);
        Assert.False(Obj("WeaponManager/helpGO/helpStep00ToFind").activeSelf);

        Do("touch Began 540 300", "frames 1");
        Assert.True(Obj("WeaponManager/helpGO/helpStep02ToHold").activeSelf);
        Assert.True(Obj("WeaponManager/helpGO/helpStep02ToMove").activeSelf);
        Assert.True(Obj("WeaponManager/helpGO/helpStep02ToMoveVector").activeSelf);

        Do("touch Moved 540 620", "frames 1");
        Assert.True(Obj("WeaponManager/helpGO/helpStep03ToRelease").activeSelf);
        Assert.False(Obj("WeaponManager/helpGO/helpStep02ToHold").activeSelf);
        var arrow = Get<RectTransform>("WeaponManager/helpGO/helpStep02ToMoveVector");
        // The finger moved from y 300 to 620, which is 320 pixels. The arrow's height is that less
        // 120, which is 200.
        Assert.Equal(320f - 120f, arrow.sizeDelta.y, 3);

        Do("touch Ended 540 900", "frames 1");
        Assert.True(Get<UILineRenderer>("WeaponManager/helpGO/helpStep02ToMoveVector").hold);
        Assert.True(Get<Animator>("WeaponManager/helpGO/helpStep02ToMoveVector").GetBool("animate"));
        // After release the arrow holds and animates, disappears within 1.1 seconds, and half a
        // second later the find hint is back.
        Seconds(1.1f);
        Assert.False(Obj("WeaponManager/helpGO/helpStep02ToMoveVector").activeSelf);
        Seconds(0.5f);
        Assert.True(Obj("WeaponManager/helpGO/helpStep00ToFind").activeSelf);
    }

    [Fact]
    public void SuperWeaponHelpAfterThreeKillsAndFinalTextsAfterSix()
    {
        Play();
        RoundTests.Kill(2);
        Assert.False(Weapons.enableSuperWeaponHelp);
        RoundTests.Kill(1);
        Assert.True(Weapons.enableSuperWeaponHelp);
        Assert.False(Weapons.enableWeaponHelp);
        // The host raises the animation event, which shows the rotate-right hint.
        Do("event WeaponManager uiManualStep1SuperMovieBackToRight");
        Assert.True(Obj("WeaponManager/helpGO/helpStep04ToRotateRight").activeSelf);
        // Six kills end how-to-play mode and zombie detection. The final texts then follow each
        // other about ten seconds apart, and a new touch no longer shows the hold hint.
        RoundTests.Kill(3);
        Assert.False(Tracker.showHowToPlay);
        Assert.False(Zombie("zombie0").enableZombieDetect);
        Assert.True(Obj("WeaponManager/helpGO/helpStep05FinalText").activeSelf);
        Seconds(10.1f);
        Assert.False(Obj("WeaponManager/helpGO/helpStep05FinalText").activeSelf);
        Assert.True(Obj("WeaponManager/helpGO/helpStep06FinalText").activeSelf);
        Seconds(10.1f);
        Assert.False(Obj("WeaponManager/helpGO/helpStep06FinalText").activeSelf);
        Do("touch Began 540 300", "frames 1");
        Assert.False(Obj("WeaponManager/helpGO/helpStep02ToHold").activeSelf);
    }
}
