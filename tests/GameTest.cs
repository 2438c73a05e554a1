using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as the start does, and plays it through the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest() { Restart(); }

    /// <summary>A new start of the program: what it keeps in statics is gone, the saved file is read again.</summary>
    protected void Restart()
    {
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        CSharpscaling.ScaleTransform = null;
        Host.Start(prefs);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Do(line);
    }

    protected static void Seconds(float seconds) => Engine.RunFrames((int)Math.Ceiling(seconds * 60f - 0.001f));

    protected static GameObject Obj(string path) => Engine.Find(path);

    protected static T Get<T>(string path) => Engine.Find(path).GetComponent<T>();

    protected static GameTracker Tracker => Get<GameTracker>("GameTracker");
    protected static WeaponManager Weapons => Get<WeaponManager>("WeaponManager");
    protected static Zombie Zombie(string name) => Get<Zombie>(name);
    protected static Animator Banner => Get<Animator>("BannerController");
    /// <summary>The announcer clip played last (GameTracker's fifth AudioSource, the banner's).</summary>
    protected static string Announced => Tracker.gameObject.GetComponents<AudioSource>()[4].clip?.name;

    /// <summary>From the init screen through the play button into the game, its first round begun.</summary>
    protected static void Play()
    {
        Do("frames 2", "click PlaceRing/playButton", "frames 1");
        Seconds(1.1f);
    }

    /// <summary>A head shot on a zombie with the axe in hand.</summary>
    protected static void HeadShot(string zombie, string axe = "axe0") => Do("collide " + axe + " " + zombie + "/head");

    /// <summary>A swipe up the screen, as a user throws.</summary>
    protected static void Swipe() =>
        Do("touch Began 540 300", "frames 1", "touch Moved 540 600", "frames 1", "touch Ended 540 900", "frames 1");

    /// <summary>What the program prints while it does this.</summary>
    protected static string Capture(Action act)
    {
        TextWriter old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { act(); } finally { Console.SetOut(old); }
        return text.ToString();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.errors);
    }
}
