// The start: plays Unity's part. It loads the levels that Levels builds, runs frames with the
// stand-in's player loop and feeds them input from a script of commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
    static HashSet<string> built = new HashSet<string>();

    static Program()
    {
        PlayerLoop.levelBuilder = name =>
        {
            Levels.Build(name);
            built = new HashSet<string>(PlayerLoop.scene.Select(o => o.name));
        };
    }

    public static void Main(string[] args)
    {
        TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Run("scene menu");
        string line;
        while ((line = script.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        string[] w = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;

        bool on = w.Last() == "on";
        switch (w[0])
        {
            case "scene":
                PlayerLoop.LoadLevel(w[1]);
                break;
            case "frames":
                Input.touches = fingers.Select(f => new Touch { fingerId = f.Key, position = f.Value }).ToArray();
                for (int i = int.Parse(w[1]); i > 0; i--)
                    PlayerLoop.Frame();
                break;
            case "screen":
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                break;
            case "editor":
                Application.isEditor = on;
                break;
            case "sound":
                UserSettings.SoundEnabled = on;
                break;
            case "axis":
                Input.axes[w[1]] = Number(w[2]);
                break;
            case "touch":
                fingers[int.Parse(w[1])] = new Vector2(Number(w[2]), Number(w[3]));
                break;
            case "lift":
                fingers.Remove(int.Parse(w[1]));
                break;
            case "click":
                PlayerLoop.click = new Vector2(Number(w[1]), Number(w[2]));
                break;
            case "send":
                if (Find(w[1]) != null)
                    Find(w[1]).SendMessage(w[2]);
                break;
            case "enter":
            case "exit":
            case "hit":
            case "leave":
                Collider a = ColliderOf(w[1]), b = ColliderOf(w[2]);
                if (a != null && b != null)
                    PlayerLoop.Contact(a, b, w[0] == "enter" || w[0] == "exit", w[0] == "enter" || w[0] == "hit");
                break;
            case "ground":
                GameObject under = Find(w[1]);
                foreach (GameObject o in PlayerLoop.scene)
                    if (under != null && o.GetComponent<WheelCollider>() != null && o.transform.IsChildOf(under.transform))
                        o.GetComponent<WheelCollider>().isGrounded = on;
                break;
            case "tilt":
                if (Find(w[1]) != null)
                    Find(w[1]).transform.Rotate(Vector3.forward * Number(w[2]));
                break;
            case "show":
                Show(w[1]);
                break;
            default:
                PlayerLoop.Print("unknown command: " + line);
                break;
        }
    }

    public static GameObject Find(string name)
    {
        GameObject found = PlayerLoop.scene.FirstOrDefault(o => o.name == name);
        if (found == null)
            PlayerLoop.Print(name + (built.Contains(name) ? " is destroyed" : ": no such object"));
        return found;
    }

    static Collider ColliderOf(string name)
    {
        GameObject found = Find(name);
        if (found != null && found.GetComponent<Collider>() == null)
            PlayerLoop.Print(name + " has no collider");
        return found == null ? null : found.GetComponent<Collider>();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Whether the object is active, its pose, and the public fields and properties of its components.
    static void Show(string name)
    {
        GameObject found = Find(name);
        if (found == null)
            return;
        PlayerLoop.Print(name + (found.active ? ": active" : ": inactive") + ", position " + found.transform.position
            + ", rotation " + found.transform.rotation.eulerAngles);
        foreach (Component component in found.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Type type = component.GetType();
            IEnumerable<MemberInfo> members = type.GetFields().Cast<MemberInfo>().Concat(type.GetProperties())
                .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object));
            PlayerLoop.Print("  " + type.Name + ": " + string.Join(", ", members.Select(m => m.Name + " " + Format(m is FieldInfo
                ? ((FieldInfo)m).GetValue(component) : ((PropertyInfo)m).GetValue(component)))));
        }
    }

    static string Format(object value)
    {
        if (value is Array)
            return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : value.ToString();
    }
}
