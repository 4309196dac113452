// The host: does the engine's part for the game's scripts. It loads the scene named on the command
// line, then reads one command a line from standard input and runs one frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into engine actions for the game's scripts, and runs one frame after every
/// line so each command's effects settle before the next one is read.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: Host SCENE [DATA_DIR]   (SCENE: MapEditor, Game or Main)");
            return 1;
        }
        // Set before the first scene load, so any script reading it while the scene loads sees the
        // chosen directory; without a second argument it defaults to a folder in the temp
        // directory.
        Application.persistentDataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "game-data");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Scenes.Build is set as the builder for scene names before the first LoadScene.
        Engine.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene(args[0]);
        // The first frame runs before any command is read, just as each later command is followed
        // by one.
        Engine.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped entirely and get no frame.
            if (line.Trim().Length == 0)
                continue;
            try
            {
                // Split with a limit of three keeps spaces in the last part: "type MapName my map"
                // gives type, MapName and "my map".
                Run(line.Trim().Split(' ', 3));
            }
            catch (Exception e)
            {
                // An exception from any command is printed and the loop goes on; the frame after
                // the command still runs.
                Console.WriteLine("Error: " + e.Message);
            }
            Engine.RunFrame();
        }
        return 0;
    }

    static void Run(string[] words)
    {
        // Missing words become empty strings, so a command short of arguments fails in its own
        // parsing or lookup, not here.
        string arg = words.Length > 1 ? words[1] : string.Empty;
        string rest = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            case "scene": SceneManager.LoadScene(arg); break;
            case "click": Send<IPointerClickHandler>(arg, h => h.OnPointerClick(new PointerEventData())); break;
            case "down": Send<IPointerDownHandler>(arg, h => h.OnPointerDown(new PointerEventData())); break;
            case "enter": Send<IPointerEnterHandler>(arg, h => h.OnPointerEnter(new PointerEventData())); break;
            case "exit": Send<IPointerExitHandler>(arg, h => h.OnPointerExit(new PointerEventData())); break;
            case "up": Send<IPointerUpHandler>(arg, h => h.OnPointerUp(new PointerEventData())); break;
            case "type": Find(arg).GetComponent<InputField>().text = rest; break;
            case "pick": Find(arg).GetComponent<Dropdown>().value = int.Parse(rest); break;
            // Only the exact word "on" activates; anything else deactivates.
            case "active": Find(arg).SetActive(rest == "on"); break;
            case "gui": Engine.guiClick = new Vector2(Number(arg), Number(rest)); break;
            case "wait":
                // The frame after the command counts as the first step: with frameTime 0.5 and
                // "wait 2", the loop runs at t = 0.5, 1.0 and 1.5, three frames, plus the one
                // after the command makes four, or two seconds.
                for (float t = Engine.frameTime; t < Number(arg); t += Engine.frameTime)
                    Engine.RunFrame();
                break;
            case "set": Set(arg.Split('.'), rest); break;
            case "pref": PlayerPrefs.SetString(arg, rest); break;
            case "show": Show(Find(arg), arg); break;
            // The PlayerPrefs file is read as JSON into a sorted dictionary, so keys print in
            // order; nothing prints if the file does not exist yet.
            case "prefs":
                if (File.Exists(PlayerPrefs.FilePath))
                    foreach (var pair in JsonSerializer.Deserialize<SortedDictionary<string, string>>(File.ReadAllText(PlayerPrefs.FilePath)))
                        Console.WriteLine(pair.Key + " = " + pair.Value);
                break;
            default: Console.WriteLine("Unknown command: " + words[0]); break;
        }
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Finds an object by path from the scene's roots, inactive ones included; a part "#N" is the
    /// Nth child.
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            // The first part is matched among the scene roots; each later part among the children
            // of the previous match.
            IEnumerable<GameObject> candidates = found == null ? Engine.Roots()
                : Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i).gameObject);
            // "#N" is zero-based and also works on roots. In MapEditor, "Tools/#2" is REMOVE_2,
            // after BRICK and REMOVE_1. A name takes the first sibling that has it; an index past
            // the end throws.
            found = part.StartsWith("#") ? candidates.ElementAt(int.Parse(part.Substring(1))) : candidates.FirstOrDefault(o => o.name == part);
            if (found == null)
                throw new ArgumentException("no object " + path);
        }
        return found;
    }

    /// <summary>
    /// Pointer events reach only an active object, as in the engine.
    /// </summary>
    static void Send<T>(string path, Action<T> handle)
    {
        GameObject go = Find(path);
        // activeInHierarchy is false also when a parent is inactive; otherwise every component
        // implementing T on the object itself, not on its children, gets the event.
        if (!go.activeInHierarchy)
            Console.WriteLine(path + " is not active");
        else
            foreach (T handler in go.GetComponents<T>())
                handle(handler);
    }

    static void Set(string[] path, string value)
    {
        // The first word is a simple type name, looked for in the game's assembly first, then the
        // engine's; if neither has it, First throws.
        Type type = new[] { typeof(Data_Manager).Assembly, typeof(Application).Assembly }
            .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == path[0])).First(t => t != null);
        // A null target means the second word must name a static member, e.g.
        // "Data_Manager.Instance.m_Coin" reads the static Instance, then sets m_Coin on it.
        object target = null;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        for (int i = 1; i < path.Length; i++)
        {
            FieldInfo field = type.GetField(path[i], flags);
            // A field wins over a property of the same name; a word that is neither throws when
            // its type is read.
            PropertyInfo property = field == null ? type.GetProperty(path[i], flags) : null;
            Type memberType = field != null ? field.FieldType : property.PropertyType;
            if (i < path.Length - 1)
            {
                target = field != null ? field.GetValue(target) : property.GetValue(target);
                // The next word is looked up on the runtime type of the value just read, so a null
                // value in the middle of the path throws.
                type = target.GetType();
                continue;
            }
            // Enums are parsed by member name; everything else goes through Convert.ChangeType,
            // e.g. "true" for a bool, "2.5" for a float.
            object converted = memberType.IsEnum ? Enum.Parse(memberType, value) : Convert.ChangeType(value, memberType, CultureInfo.InvariantCulture);
            if (field != null)
                field.SetValue(target, converted);
            else
                property.SetValue(target, converted);
        }
    }

    static void Show(GameObject go, string path)
    {
        // "(inactive)" reflects only the object's own flag, not its parents'.
        Console.WriteLine(path + (go.activeSelf ? string.Empty : " (inactive)"));
        foreach (Component component in go.GetComponents<Component>().Where(c => !(c is Transform)))
            Console.WriteLine("    " + component.GetType().Name + " " + component);
        // Children are printed depth first with paths in the form Find takes; with duplicate
        // sibling names, Find reaches only the first.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            Show(child, path + "/" + child.name);
        }
    }
}
