// Does Unity's part for the game: builds the rooms and prefabs (Rooms), opens room_load, runs frames
// at a fixed step and takes typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const string Usage = "commands: tap OBJECT[#N] METHOD [ARG], joy [X Y], wait SECONDS, put OBJECT[#N] X Y Z, show";

    public static void Main()
    {
        // Rooms must be registered first, because Engine.Load runs the builder stored under the
        // room's name.
        Rooms.Register();
        Engine.Load("room_load");
        Console.WriteLine(Usage);
        // Reading stops when ReadLine returns null at the end of input, and each line runs as soon
        // as it is read.
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Execute(string line)
    {
        // Runs of spaces count as one separator, so a blank or all-space line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "tap" when words.Length == 3 || words.Length == 4:
                    Tap(Find(words[1]), words[2], words.Length == 4 ? words[3] : null);
                    // A tap moves the clock not at all, but ending the frame removes objects the
                    // button destroyed and loads a room it asked for before the next command.
                    Engine.EndFrame();
                    break;
                case "joy" when words.Length == 1:
                    UltimateJoystick.Release("Movement");
                    break;
                case "joy" when words.Length == 3:
                    UltimateJoystick.Hold("Movement", Number(words[1]), Number(words[2]));
                    break;
                case "wait" when words.Length == 2:
                    // Seconds become whole frames of Time.deltaTime (0.02 s): wait 1 runs 50
                    // frames and wait 9.9 runs 495, while zero or a negative time runs none.
                    for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--) Engine.Frame();
                    break;
                case "put" when words.Length == 5:
                    // Sets the world position, which the engine stores as an offset from the
                    // parent's position when there is a parent.
                    Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "show" when words.Length == 1:
                    Console.WriteLine("room " + Application.loadedLevelName);
                    foreach (var root in Engine.Objects.Where(go => go.transform.parent == null)) Show(root, "  ");
                    break;
                default:
                    throw new ArgumentException("cannot read '" + line + "'; " + Usage);
            }
        }
        catch (Exception e)
        {
            // A method called through reflection throws a TargetInvocationException wrapping the
            // real error, so the inner message is printed and the loop goes on with the next line.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>The active object of that name; NAME#N is the N-th of them, counted from 0.</summary>
    static GameObject Find(string name)
    {
        var parts = name.Split('#');
        // The index is parsed as a float and truncated, so Cat#1 picks the second active Cat in
        // creation order.
        int n = parts.Length > 1 ? (int)Number(parts[1]) : 0;
        return Engine.Objects.Where(go => go.name == parts[0] && go.activeInHierarchy).ElementAtOrDefault(n)
            ?? throw new ArgumentException("no active object " + name);
    }

    /// <summary>
    /// Invariant culture keeps 1.5 readable whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
        ? value : throw new ArgumentException("not a number: " + word);

    static void Tap(GameObject target, string method, string arg)
    {
        bool found = false;
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            var parameters = info?.GetParameters();
            // Skips scripts without such a public method, methods needing two or more arguments,
            // and one-argument methods when no argument was typed and the parameter has no
            // default.
            if (info == null || parameters.Length > 1 || parameters.Length == 1 && arg == null && !parameters[0].HasDefaultValue) continue;
            found = true;
            // Every matching script on the object is called, and a typed argument is passed as a
            // string.
            info.Invoke(script, parameters.Select(p => arg ?? p.DefaultValue).ToArray());
        }
        if (!found) throw new ArgumentException(target.name + " has no button " + method);
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!go.active) return;
        string line = indent + go.name + " " + go.transform.position;
        Vector3 angles = go.transform.localRotation.eulerAngles;
        if (angles.x != 0 || angles.y != 0 || angles.z != 0) line += " rot " + angles;
        if (go.GetComponent<Text>() != null) line += " text \"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<Renderer>() != null) line += " material " + go.GetComponent<Renderer>().material?.name;
        if (go.GetComponent<Animator>() != null)
            line += " animator " + string.Join(",", go.GetComponent<Animator>().integers.Select(p => p.Key + "=" + p.Value));
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
    }
}
