using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: launches the game, then runs frames at 30 a second of game time,
/// reading the player's input from standard input, one command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.PrefsFile = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "game.prefs");
        SceneBuilder.Launch();
        World.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            switch (p[0])
            {
                case "wait":
                    World.Run(float.Parse(p[1], CultureInfo.InvariantCulture));
                    break;
                case "press":
                    EngineHost.Press(Enum.Parse<KeyCode>(p[1]));
                    World.Frame();
                    break;
                case "release":
                    EngineHost.Release(Enum.Parse<KeyCode>(p[1]));
                    World.Frame();
                    break;
                case "click":
                    Click(p[1], p[2], p.Length > 3 ? p[3] : null);
                    World.Frame();
                    break;
                case "show":
                    // Placeholder parts without a text are left out.
                    foreach (var go in Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None))
                        if (go.transform.parent == null || World.TextOf(go) != "")
                            Console.WriteLine("  " + Path(go.transform) + " " + go.transform.position + World.TextOf(go));
                    break;
                default:
                    Console.WriteLine("unknown command: " + p[0]);
                    break;
            }
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// What a UI button's On Click does: that public method of the named object's component, only
    /// where a button of the loaded scenes is wired to it.
    /// </summary>
    static void Click(string objectName, string method, string arg)
    {
        foreach (var go in Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Where(g => g.name == objectName))
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null || !SceneBuilder.Buttons.Contains((c.GetType(), method)))
                    continue;
                var type = arg == null ? null : m.GetParameters()[0].ParameterType;
                m.Invoke(c, arg == null ? null : new[] { type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) });
                return;
            }
        Console.WriteLine("no button of the loaded scenes: " + objectName + " " + method);
    }
}
