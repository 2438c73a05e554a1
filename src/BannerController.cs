/*
 * Each show method sets one trigger on bannerAnimator and then plays its clip through
 * gameTracker.playSound. The same trigger names appear again in two arrays, which the clear
 * methods use to reset pending triggers. gameTracker and bannerAnimator must be set before any
 * show, and uiManual before the manual is shown or hidden.
 */
using UnityEngine;

/// <summary>
/// The announcer: each banner appears through its trigger on the banner Animator, and its clip is
/// played through GameTracker.playSound. It also shows and hides the how-to-play panel.
/// </summary>
public class BannerController : MonoBehaviour
{
    public GameTracker gameTracker;
    public Animator bannerAnimator;
    public GameObject uiManual;

    public AudioClip roundFightClip;
    public AudioClip roundFight2Clip;
    public AudioClip roundFight3Clip;
    public AudioClip roundFight4Clip;
    public AudioClip youWinClip;
    public AudioClip youLoseClip;
    public AudioClip youDeadClip;
    public AudioClip finishHimClip;
    public AudioClip preFatalityClip;
    public AudioClip fatalityClip;
    public AudioClip headshotClip;
    public AudioClip doubleKillClip;
    public AudioClip trippleKillClip;
    public AudioClip monsterKillClip;
    public AudioClip monsterKill2Clip;

    /// <summary>
    /// These names must match the ones the show methods use, or clearing will miss a trigger. A new
    /// banner needs its name added to one of the arrays.
    /// </summary>
    private static readonly string[] roundTriggers = { "roundFight", "roundFight2", "roundFight3", "roundFight4" };
    private static readonly string[] otherTriggers = { "youWin", "youLose", "youDead", "finishHim", "preFatality", "fatality", "headshot", "doubleKill", "trippleKill", "monsterKill", "monsterKill2" };

    /// <summary>
    /// The trigger is set first, then the sound is played. The clip is passed on as it is, even if
    /// null.
    /// </summary>
    private void show(string trigger, AudioClip clip)
    {
        bannerAnimator.SetTrigger(trigger);
        gameTracker.playSound(clip);
    }

    public void showRoundFight() { show("roundFight", roundFightClip); }
    public void showRoundFight2() { show("roundFight2", roundFight2Clip); }
    public void showRoundFight3() { show("roundFight3", roundFight3Clip); }
    public void showRoundFight4() { show("roundFight4", roundFight4Clip); }
    public void showYouWin() { show("youWin", youWinClip); }
    public void showYouLose() { show("youLose", youLoseClip); }
    public void showYouDead() { show("youDead", youDeadClip); }
    public void showFinishHim() { show("finishHim", finishHimClip); }
    public void preFatality() { show("preFatality", preFatalityClip); }
    public void showFatality() { show("fatality", fatalityClip); }
    public void showHeadshot() { show("headshot", headshotClip); }
    public void SHOW_DOUBLE_KILL() { show("doubleKill", doubleKillClip); }
    public void SHOW_TRIPPLE_KILL() { show("trippleKill", trippleKillClip); }
    public void SHOW_MONSTER_KILL() { show("monsterKill", monsterKillClip); }
    public void SHOW_MONSTER_KILL2() { show("monsterKill2", monsterKill2Clip); }

    /// <summary>
    /// This resets all fifteen triggers: the four round triggers through clearTriggersRounds, then
    /// the eleven others.
    /// </summary>
    public void clearTriggers()
    {
        clearTriggersRounds();
        foreach (string trigger in otherTriggers)
        {
            bannerAnimator.ResetTrigger(trigger);
        }
    }

    /// <summary>
    /// Only the four round triggers are reset. Any other pending banner still plays.
    /// </summary>
    public void clearTriggersRounds()
    {
        foreach (string trigger in roundTriggers)
        {
            bannerAnimator.ResetTrigger(trigger);
        }
    }

    public void showUIManual()
    {
        uiManual.SetActive(true);
    }

    public void hideUIManual()
    {
        uiManual.SetActive(false);
    }
}
