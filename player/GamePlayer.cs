using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine player's part: points the stand-in engine at src/, hands it the scene table,
/// loads the first scene and runs frames; typed commands drive it.
/// </summary>
public static class GamePlayer
{
    /// <summary>
    /// The scenes' objects, as the scene files would hold them: scene -> (object path, component type, or
    /// the stand-in's "tag:", "inactive", "array:" and "prefab" marks).
    /// </summary>
    public static readonly Dictionary<string, IList<KeyValuePair<string, string>>> Scenes =
        new Dictionary<string, IList<KeyValuePair<string, string>>>
        {
            { "Login", Scene("Canvas", "tag:MainCanvas", "Canvas/LoginController", "LoginController",
                // The inspector's MainCanvas is the MainControl prefab, whose loading page starts hidden.
                "Canvas/LoginController/MainCanvas/FullLoadingMask", "inactive",
                "Canvas/LoginController/MainCanvas/FullLoadingMask", "array:FloorBgs:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:StarIconSetting.SourceIcon:9",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "prefab",
                "Canvas/LoginController/MainCanvas", "prefab") },
            { "Loading", Scene("Canvas", "tag:MainCanvas", "Canvas/LoadingController", "LoadingController") },
            { "Main", Scene("Canvas", "tag:MainCanvas", "Canvas/MainMenuController", "MainMenuController",
                "Canvas/SubUI", "") },
            { "BattleV2", Scene("Canvas", "tag:MainCanvas", "Canvas/BVController", "BVController") },
        };

    public const string FirstScene = "Login";

    static IList<KeyValuePair<string, string>> Scene(params string[] pathAndType)
    {
        var list = new List<KeyValuePair<string, string>>();
        for (int i = 0; i < pathAndType.Length; i += 2)
        {
            list.Add(new KeyValuePair<string, string>(pathAndType[i], pathAndType[i + 1]));
        }
        return list;
    }

    /// <summary>
    /// The folder that holds Game.csproj: Application.dataPath.
    /// </summary>
    public static string FindSourcePath()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
            {
                return Path.Combine(dir.FullName, "src");
            }
        }
        throw new DirectoryNotFoundException("src/Game.csproj not found above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Sets the engine up and loads the first scene.
    /// </summary>
    public static void Start(string persistentDataPath)
    {
        StandInPlayer.Setup(FindSourcePath(), persistentDataPath, Scenes);
        UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
        StandInPlayer.Run(1f);
    }

    /// <summary>
    /// Runs one command line; false when it was quit.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        var parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "quit":
                return false;
            case "tree":
                Tree(parts.Length > 1 ? parts[1] : null, output);
                break;
            case "click":
                if (parts.Length > 1)
                {
                    Click(parts[1], output);
                }
                break;
            case "send":
                if (parts.Length > 2)
                {
                    Send(parts[1], parts[2], parts.Length > 3 ? parts[3] : null, output);
                }
                break;
            case "wait":
                StandInPlayer.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
                return true;
            default:
                output.WriteLine("unknown command: " + parts[0]);
                return true;
        }
        StandInPlayer.Frame();
        return true;
    }

    static void Tree(string path, TextWriter output)
    {
        if (path == null)
        {
            foreach (var root in StandInPlayer.RootObjects.Where(x => x.activeSelf && x.hideFlags == HideFlags.None))
            {
                Print(root.transform, 0, output);
            }
            return;
        }
        var obj = GameObject.Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        Print(obj.transform, 0, output);
    }

    static void Print(Transform node, int depth, TextWriter output)
    {
        var line = new string(' ', depth * 2) + node.name;
        var text = Get<Text>(node.gameObject);
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        }
        var input = Get<InputField>(node.gameObject);
        if (input != null)
        {
            line += " [input \"" + input.text + "\"]";
        }
        var button = Get<Button>(node.gameObject);
        if (button != null)
        {
            line += button.interactable ? " [button]" : " [button disabled]";
        }
        var toggle = Get<Toggle>(node.gameObject);
        if (toggle != null)
        {
            line += toggle.isOn ? " [toggle on]" : " [toggle off]";
        }
        output.WriteLine(line);
        for (int i = 0; i < node.childCount; i++)
        {
            var child = node.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Print(child, depth + 1, output);
            }
        }
    }

    static void Click(string path, TextWriter output)
    {
        var obj = GameObject.Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        var button = Get<Button>(obj);
        var toggle = Get<Toggle>(obj);
        if (button != null)
        {
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                output.WriteLine("not interactable: " + path);
            }
        }
        else if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            output.WriteLine("no button or toggle: " + path);
        }
    }

    static void Send(string path, string method, string arg, TextWriter output)
    {
        var obj = GameObject.Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        foreach (var component in obj.GetComponents<MonoBehaviour>())
        {
            var info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (info == null)
            {
                continue;
            }
            var args = arg == null ? new object[0] : new[] { Convert(arg, info.GetParameters()[0].ParameterType) };
            var result = info.Invoke(component, args);
            if (result is IEnumerator routine)
            {
                component.StartCoroutine(routine);
            }
            return;
        }
        output.WriteLine("no public method " + method + " on " + path);
    }

    /// <summary>
    /// The component there, if any; unlike GetComponent, it never adds the stand-in content's own.
    /// </summary>
    static T Get<T>(GameObject obj) where T : Component
    {
        return obj.GetComponents<T>().FirstOrDefault();
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
