/*
 * Runs the game from text commands, one line at a time, after Start has reset the engine,
 * registered the scenes and loaded "init". Do splits each line into words and sends the first word
 * to a branch: frames and physics pass straight to Engine, while clicks, touches and member reads
 * or writes go through local helpers. Click and the slider case of Set both use Usable, so a
 * control is reached only the way a user could reach it. Get and Set find a component member by
 * reflection through Member, and Format writes values in a culture-independent form.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of play: frames, fingers, UI presses, physics contacts, and reading state.
/// </summary>
public static class Host
{
    /// <summary>A fresh start: the engine reset, both scenes registered and "init" loaded.</summary>
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Scenes.Register();
        Engine.LoadScene("init");
    }

    public static void Do(string line)
    {
        // Empty entries are dropped, so "frames   10" gives two words. A blank line, or a line
        // whose first word starts with #, does nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        switch (w[0])
        {
            case "frames": Engine.RunFrames(int.Parse(w[1])); break;
            case "touch": Touch(w.Skip(1).ToArray()); break;
            case "click": Click(w[1]); break;
            case "set": Set(w[1], w[2], w[3]); break;
            case "get": Get(w[1], w[2]); break;
            case "collide": Engine.Collide(Find(w[1]), Find(w[2])); break;
            case "particle": Engine.Send(Find(w[1]), "OnParticleCollision", Find(w[2])); break;
            case "tap": Engine.Send(Find(w[1]), "OnMouseDown"); break;
            case "focus":
                // ToArray copies the objects first, so a handler that adds or removes objects
                // cannot disturb this loop.
                foreach (GameObject go in Engine.Objects.ToArray())
                    Engine.Send(go, "OnApplicationFocus", bool.Parse(w[1]));
                break;
            case "event":
                GameObject target = Find(w[1]);
                // An event is sent only to an object with an Animator. Otherwise a refusal is
                // printed and the rest of the line is ignored.
                if (target.GetComponent<Animator>() == null) { Console.WriteLine("refused: " + w[1] + " has no Animator"); break; }
                // Any words after the event name are passed on as strings, with no conversion.
                Engine.Send(target, w[2], w.Skip(3).ToArray<object>());
                break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// An unknown path throws, which ends the command. Click calls Engine.Find itself, so an
    /// unknown path there is only refused.
    /// </summary>
    static GameObject Find(string path) => Engine.Find(path) ?? throw new ArgumentException("no object " + path);

    static void Touch(string[] args)
    {
        var fingers = new System.Collections.Generic.List<UnityEngine.Touch>();
        bool overUI = false;
        // Arguments come in groups of phase, x and y, and a group may be followed by "ui". For
        // "Began 10 20 ui Moved 30 40": finger 0 is at (10,20) and overUI becomes true; i moves
        // 0→1→4, and finger 1 is at (30,40). "none" ends the list early.
        for (int i = 0; i < args.Length && args[i] != "none"; i += 3)
        {
            fingers.Add(new UnityEngine.Touch
            {
                fingerId = fingers.Count,
                phase = Enum.Parse<TouchPhase>(args[i]),
                position = new Vector2(float.Parse(args[i + 1], CultureInfo.InvariantCulture), float.Parse(args[i + 2], CultureInfo.InvariantCulture)),
            });
            if (i + 3 < args.Length && args[i + 3] == "ui") { overUI = true; i++; }
        }
        // There is one flag for the whole frame. It is true if any finger was marked "ui".
        EventSystem.current.pointerOverUI = overUI;
        Engine.SetTouches(fingers.ToArray());
    }

    /// <summary>A press as a user makes it: refused on what is hidden, disabled or not interactable.</summary>
    public static bool Click(string path)
    {
        GameObject go = Engine.Find(path);
        Selectable control = Usable(go);
        if (control == null)
        {
            Console.WriteLine("refused: click " + path);
            return false;
        }
        // The pressed object is selected before its handler runs, so the handler can read it.
        EventSystem.current.currentSelectedGameObject = go;
        if (control is Toggle toggle) toggle.isOn = !toggle.isOn;
        else ((Button)control).onClick.Invoke();
        return true;
    }

    /// <summary>The control of an object as a user can reach it: null while hidden, disabled or not interactable.</summary>
    static Selectable Usable(GameObject go)
    {
        Selectable control = go?.GetComponent<Selectable>();
        // A null object or a missing control gives null. Otherwise the object must be active in
        // the hierarchy, and the control must be enabled and interactable.
        return control != null && go.activeInHierarchy && control.enabled && control.interactable ? control : null;
    }

    static (object target, MemberInfo member) Member(string path, string typeAndMember)
    {
        GameObject go = Find(path);
        string[] tm = typeAndMember.Split('.');
        // The type name is matched against each component's class and its base classes, so
        // "Renderer" finds a MeshRenderer. The first match wins, and "GameObject" means the object
        // itself.
        object target = tm[0] == "GameObject" ? go
            : go.GetComponents<Component>().FirstOrDefault(c => Types(c.GetType()).Any(t => t.Name == tm[0]));
        if (target == null) throw new ArgumentException(path + " has no " + tm[0]);
        // Only public instance members count. If a name is overloaded, the first one found is
        // used.
        MemberInfo member = target.GetType().GetMember(tm[1], BindingFlags.Public | BindingFlags.Instance).FirstOrDefault()
            ?? throw new ArgumentException(tm[0] + " has no public " + tm[1]);
        return (target, member);
    }

    static System.Collections.Generic.IEnumerable<Type> Types(Type t)
    {
        for (; t != null; t = t.BaseType) yield return t;
    }

    static void Get(string path, string typeAndMember)
    {
        var (target, member) = Member(path, typeAndMember);
        if (member is MethodInfo)
        {
            Console.WriteLine("refused: get " + typeAndMember + " is a method");
            return;
        }
        // Only a field or a property reaches here, because methods were refused above.
        object value = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        Console.WriteLine(path + " " + typeAndMember + " = " + Format(value));
    }

    /// <summary>
    /// Floats are written with the invariant culture, and engine objects by their name.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        float f => f.ToString(CultureInfo.InvariantCulture),
        UnityEngine.Object o => o.name,
        _ => value.ToString(),
    };

    /// <summary>What a user or the device changes on a stand-in: a slider, the camera's pose, what is visible.</summary>
    static void Set(string path, string typeAndMember, string text)
    {
        var (target, member) = Member(path, typeAndMember);
        bool camera = typeAndMember.StartsWith("Transform.") && Find(path).GetComponent<Camera>() != null;
        // Only three kinds of write are allowed: a Transform member on an object that has a
        // Camera, Slider.value, and Renderer.isVisible.
        if (!camera && typeAndMember != "Slider.value" && typeAndMember != "Renderer.isVisible")
        {
            Console.WriteLine("refused: set " + typeAndMember + " is not a device's or user's");
            return;
        }
        // A slider must pass the same reach test as a click.
        if (typeAndMember == "Slider.value" && Usable(Find(path)) == null)
        {
            Console.WriteLine("refused: set " + path);
            return;
        }
        Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        // Vector3 and Quaternion values are three comma-separated numbers, and a Quaternion is
        // read as Euler degrees, so "0,90,0" gives Quaternion.Euler(0,90,0). Any other type goes
        // through Convert.ChangeType, so "0.5" becomes 0.5f.
        float[] n = type == typeof(Vector3) || type == typeof(Quaternion)
            ? text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
        object value = type == typeof(Vector3) ? new Vector3(n[0], n[1], n[2])
            : type == typeof(Quaternion) ? Quaternion.Euler(n[0], n[1], n[2])
            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        if (member is FieldInfo field) field.SetValue(target, value);
        else ((PropertyInfo)member).SetValue(target, value);
    }
}
