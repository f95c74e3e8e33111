/*
 * Drives the game's scripts from typed commands. Start hands StandInPlayer the source folder found
 * by FindSourcePath, the persistent data path and the Scenes table, loads the Login scene and runs
 * a first stretch of frames. After that, Execute handles each line: it splits the line into words,
 * keeping double-quoted runs whole, and then prints the active object tree, clicks an object,
 * calls a public method, sends pause or resume, or waits. Every command and every object-typed
 * method argument looks objects up by path through Find. Most commands end with one
 * StandInPlayer.Frame, so their effects run before the next line is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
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
                // The log viewer, kept across scenes.
                "Reporter", "Reporter",
                // The test-user button: each copy logs in as the user it names.
                "Canvas/LoginController/TestUserBtn", "UnityEngine.UI.Button",
                "Canvas/LoginController/TestUserBtn", "call:m_OnClick:LoginController.OnLoginTestUser:LoginController/TestUserBtn",
                // The inspector's MainCanvas is the MainControl prefab, whose loading page and video skip panel
                // start hidden.
                "Canvas/LoginController/MainCanvas/FullLoadingMask", "inactive",
                "Canvas/LoginController/MainCanvas/videoPlayer/skipPanel", "inactive",
                "Canvas/LoginController/MainCanvas/FullLoadingMask", "array:FloorBgs:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:StarIconSetting.SourceIcon:9",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:AttributeIconSetting.SourceIcon:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:AttributeBigIconSetting.SourceIcon:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:AttributeJgBgIconSetting.SourceIcon:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:SingleBigStarIconSetting.SourceRotationIcon:9",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:CardPackIconSetting.SourceIcon:9",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:EnhanceIconSetting.SourceIcon:4",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:GrantIconSetting.SourceIcon:4",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:BreakAwakeStoneIconSetting.AwakeIcon:5",
                "Canvas/LoginController/MainCanvas/MainSourceManager/SourceIconBreak", "SourceIcon.SourceIconBreak",
                "Canvas/LoginController/MainCanvas/MainSourceManager/SourceIconCh", "SourceIcon.SourceIconCh",
                "Canvas/LoginController/MainCanvas/MainSourceManager/SourceIconGas", "SourceIcon.SourceIconGas",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:SepIconSetting.SourceIcon:6",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:BuffIconSetting.SourceIcon:4",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:OfficePointIconSetting.SourceIcon:6",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "array:FriendshipIconSetting.SourceIcon:7",
                "Canvas/LoginController/MainCanvas/MainSourceManager/SourceIconBreak", "SourceIcon.SourceIconBreak",
                "Canvas/LoginController/MainCanvas/MainSourceManager", "prefab",
                "Canvas/LoginController/MainCanvas", "prefab") },
            { "Loading", Scene("Canvas", "tag:MainCanvas", "Canvas/LoadingController", "LoadingController") },
            { "Main", Scene("Canvas", "tag:MainCanvas", "Canvas/MainMenuController", "MainMenuController",
                // The top bar: level and experience, gold, money, stamina, and the player's name.
                "Canvas/MainMenuController/MainMenuTop/AddObjs0", "TopBarLevelObj",
                "Canvas/MainMenuController/MainMenuTop/AddObjs1", "TopBarGoldObj",
                "Canvas/MainMenuController/MainMenuTop/AddObjs2", "TopBarMoneyObj",
                "Canvas/MainMenuController/MainMenuTop/AddObjs3", "TopBarStaminaObj",
                "Canvas/MainMenuController/MainMenuTop", "Assets.Main.Scripts.MainMenuTop",
                "Canvas/MainMenuController/MainMenuTop", "array:AddObjs:4",
                // The bottom bar's card pack button.
                "Canvas/MainMenuController/BottomPanel/Button_CardPack", "UnityEngine.UI.ButtonEx",
                "Canvas/MainMenuController/BottomPanel/Button_CardPack", "call:m_OnClick:MainMenuController.GoDrawCard",
                "Canvas/SubUI", "") },
            { "BattleV2", Scene("Canvas", "tag:MainCanvas", "Canvas/BVController", "BVController",
                // The tray prefab and its two factories, the player's core and the team prefabs.
                "Canvas/BVController/ShapeManager/SourceMainBox/Factory0", "Battle.View.BVShapeFactory",
                "Canvas/BVController/ShapeManager/SourceMainBox/Factory1", "Battle.View.BVShapeFactory",
                "Canvas/BVController/ShapeManager/SourceMainBox", "Battle.View.BVMainShapeBox",
                "Canvas/BVController/ShapeManager/SourceMainBox", "array:Factory:2",
                "Canvas/BVController/ShapeManager/SourceMainBox/ShapeDump0", "UnityEngine.BoxCollider2D",
                "Canvas/BVController/ShapeManager/SourceMainBox/ShapeDump1", "UnityEngine.BoxCollider2D",
                "Canvas/BVController/ShapeManager/SourceMainBox", "array:ShapeDump:2",
                "Canvas/BVController/ShapeManager/SourceMainBox", "prefab",
                "Canvas/BVController/PlayManager/SourceUserObjLong", "Battle.View.BVUserObj",
                "Canvas/BVController/PlayManager/SourceUserObjLong", "prefab",
                "Canvas/BVController/PlayManager/SourcePlayerTeam", "Battle.View.BVPlayerTeam",
                "Canvas/BVController/PlayManager/SourcePlayerTeam", "prefab",
                // The battle's icons (attributes, classes, abilities, buffers, states) and the map's parts.
                "Canvas/BVController/Source", "array:MapAttributeSetting.SourceIcon:6",
                "Canvas/BVController/Source", "array:AttributeSmallIconSetting.SourceIcon:6",
                "Canvas/BVController/Source", "array:AttributeIconSetting.SourceIcon:6",
                "Canvas/BVController/Source", "array:AttributeHpBarSetting.SourceIcon:6",
                "Canvas/BVController/Source", "array:SepIconSetting.SourceIcon:6",
                "Canvas/BVController/Source", "array:AbilityIconSetting.SourceIcon:8",
                "Canvas/BVController/Source", "array:BufIconSetting.SourceIcon:8",
                "Canvas/BVController/Source", "array:StateLevelSetting.SourceIcon:4",
                "Canvas/BVController/ShapeManager/AttributeSquareSource", "Battle.View.BVMapAttributeObj",
                "Canvas/BVController/ShapeManager/AttributeSquareSource", "prefab",
                "Canvas/BVController/ShapeManager/FloorSource", "Battle.View.BVMapFloorObj",
                "Canvas/BVController/ShapeManager/FloorSource", "prefab",
                "Canvas/BVController/ShapeManager/PlayerSource", "Battle.View.BVMapPlayerObj",
                "Canvas/BVController/ShapeManager/PlayerSource", "prefab",
                "Canvas/BVController/ShapeManager/PlayerInfoSource", "Battle.View.BVMapPlayerInfoObj",
                "Canvas/BVController/ShapeManager/PlayerInfoSource", "prefab",
                "Canvas/BVController/MonsterManager/SourceBuilding", "Battle.View.BVBuildingObj",
                "Canvas/BVController/MonsterManager/SourceBuilding", "prefab",
                "Canvas/BVController/MapManager/BlockPanel/SourceBlockObj", "Battle.View.BVMapBlockObj",
                "Canvas/BVController/BattleMsgManager/ComboMsg", "Battle.View.BVComboMsg",
                "Canvas/BVController/BattleMsgManager", "ref:ComboMsg:BVController/BattleMsgManager/ComboMsg",
                "Canvas/BVController/EffectManager/DebugEffectSetting", "Battle.View.DebugEffectSetting",
                "Canvas/BVController/BattleInfoManager/Round/UIRound", "UnityEngine.UI.Text",
                "Canvas/BVController/BattleInfoManager", "ref:UIRound:BVController/BattleInfoManager/Round/UIRound",
                "Canvas/BVController/BattleInfoManager/Time/UITime", "UnityEngine.UI.Text",
                "Canvas/BVController/BattleInfoManager", "ref:UITime:BVController/BattleInfoManager/Time/UITime") },
        };

    /// <summary>
    /// The scene Start loads, matching the Login key of Scenes.
    /// </summary>
    public const string FirstScene = "Login";

    /// <summary>
    /// Pairs a flat argument list two by two into (path, type-or-mark) entries, in the order given.
    /// For example, Scene("Canvas", "tag:MainCanvas", "Canvas/X", "X") gives two pairs. The count
    /// must be even: with an odd count, the last pathAndType[i + 1] reads past the end and throws.
    /// </summary>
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
        // Walks up from the program's base directory one parent at a time, as far as the file
        // system root. The first ancestor that holds src/Game.csproj wins, so a nearer copy hides
        // any farther one.
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
            {
                return Path.Combine(dir.FullName, "src");
            }
        }
        // Reached only when no ancestor up to the root holds the project, so startup stops here
        // with the searched starting folder in the message.
        throw new DirectoryNotFoundException("src/Game.csproj not found above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Sets the engine up and loads the first scene.
    /// </summary>
    public static void Start(string persistentDataPath)
    {
        // FindSourcePath runs first and throws here if the project is missing, so no scene is ever
        // loaded without a source folder. Setup gets the folder, data path and scene table before
        // the first LoadScene.
        StandInPlayer.Setup(FindSourcePath(), persistentDataPath, Scenes);
        UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
        // Runs for 1, the same amount wait uses when no number is given, so frames have run before
        // the first command is read.
        StandInPlayer.Run(1f);
    }

    /// <summary>
    /// Runs one command line; false when it was quit.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Blanks are trimmed first, so an indented "# note" still counts as a comment line and
        // returns true without running a frame.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        // A path holding spaces is given in double quotes ("item [0]").
        var quoted = System.Text.RegularExpressions.Regex.Replace(line, "\"([^\"]*)\"", m => m.Groups[1].Value.Replace(' ', '\u0001'));
        var parts = quoted.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Replace('\u0001', ' ')).ToArray();
        // parts[0] is the command. A click or send without enough words does nothing, but still
        // falls through to the single Frame at the end.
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
                    Send(parts[1], parts[2], parts.Skip(3).ToArray(), output);
                }
                break;
            case "pause":
            case "resume":
                // As the device does when the game goes to the background and comes back.
                StandInPlayer.SendToAll("OnApplicationPause", parts[0] == "pause");
                break;
            case "wait":
                // The optional amount is parsed with the invariant culture, so "0.5" works in any
                // locale. wait returns at once and skips the extra Frame below.
                StandInPlayer.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
                return true;
            default:
                // Unknown words also return before the Frame, so a typo never advances the game.
                output.WriteLine("unknown command: " + parts[0]);
                return true;
        }
        // Reached after tree, click, send, pause and resume (including click or send with missing
        // words), giving exactly one frame before the next line.
        StandInPlayer.Frame();
        return true;
    }

    /// <summary>
    /// With no path, prints every active root object whose hideFlags are None. With a path, prints
    /// only that object's subtree, found through Find, so "name#n" parts work here too.
    /// </summary>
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
        var obj = Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        Print(obj.transform, 0, output);
    }

    /// <summary>
    /// Prints one line per node, indented two spaces per depth. The line adds the node's Text in
    /// quotes when not empty (newlines shown as \n), an input field's text, and button and toggle
    /// states. Example: a child at depth 1 with an interactable Button and Text "OK" prints as two
    /// spaces, its name, "OK" in quotes and [button]. Only children whose own activeSelf is true
    /// are visited, so an inactive object hides its whole subtree.
    /// </summary>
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

    /// <summary>
    /// The command entry for click; Press does the work. Only exceptions thrown while pressing are
    /// caught here, and the command loop keeps reading lines afterwards.
    /// </summary>
    static void Click(string path, TextWriter output)
    {
        try
        {
            Press(path, output);
        }
        catch (Exception e)
        {
            // As Unity does with an exception in an event handler: logged, and the frames go on.
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Finds the object and gathers every MonoBehaviour on it that implements IPointerClickHandler.
    /// Each one that is active and enabled is called with a fresh PointerEventData on
    /// EventSystem.current.
    /// </summary>
    static void Press(string path, TextWriter output)
    {
        var obj = Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        // As a pointer click in Unity: every pointer-click handler of the object gets the click (a
        // Button's raises onClick, a Toggle's switches it), each deciding for itself what it does.
        var handlers = obj.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList();
        if (handlers.Count == 0)
        {
            output.WriteLine("no button, toggle or click handler: " + path);
            return;
        }
        // Only a printed note; the loop below still calls every enabled handler.
        var control = Get<Selectable>(obj);
        if (control != null && !control.IsInteractable())
        {
            output.WriteLine("not interactable: " + path);
        }
        foreach (var handler in handlers)
        {
            // Handlers on disabled components or inactive objects are skipped.
            if (((Behaviour)handler).isActiveAndEnabled)
            {
                handler.OnPointerClick(new PointerEventData(EventSystem.current));
            }
        }
    }

    /// <summary>
    /// Looks through the object's MonoBehaviours in GetComponents order. It uses the first one with
    /// a public instance method of that name taking exactly arg.Length parameters, and never tries
    /// later components, even when conversion fails. Example: send Canvas Foo 3 true passes "3" and
    /// "true" to a two-parameter Foo, each word converted to its parameter's type by Convert.
    /// </summary>
    static void Send(string path, string method, string[] arg, TextWriter output)
    {
        var obj = Find(path);
        if (obj == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        foreach (var component in obj.GetComponents<MonoBehaviour>())
        {
            var info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == arg.Length);
            if (info == null)
            {
                continue;
            }
            object[] args;
            try
            {
                // A bad number, an unknown enum name or a missing object at a path is reported
                // here, and the method is not called.
                args = arg.Select((x, i) => Convert(x, info.GetParameters()[i].ParameterType)).ToArray();
            }
            catch (Exception e)
            {
                output.WriteLine("argument not converted for " + method + ": " + e.Message);
                return;
            }
            object result;
            try
            {
                // Exceptions thrown inside the called method arrive wrapped in
                // TargetInvocationException; its inner exception is the one logged.
                result = info.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does with an exception in an event handler: logged, and the frames go on.
                Debug.LogException(e.InnerException);
                return;
            }
            // Calling an IEnumerator method only builds the iterator, so it is started as a
            // coroutine on the component that owns the method. Any other result is discarded.
            if (result is IEnumerator routine)
            {
                component.StartCoroutine(routine);
            }
            return;
        }
        // Reached when no component has a method with this name and argument count, so a wrong
        // number of arguments also lands here.
        output.WriteLine("no public method " + method + " on " + path);
    }

    /// <summary>
    /// GameObject.Find, where a part "name#n" takes the n-th (from 0) active child of that name.
    /// </summary>
    static GameObject Find(string path)
    {
        if (!path.Contains('#'))
        {
            return GameObject.Find(path);
        }
        IEnumerable<Transform> level = StandInPlayer.RootObjects.Select(x => x.transform);
        Transform found = null;
        // Leading and trailing slashes are trimmed, so "/Canvas/List#1" and "Canvas/List#1" find
        // the same object.
        foreach (var part in path.Trim('/').Split('/'))
        {
            // Only the text after the last '#' is read as the index.
            var at = part.LastIndexOf('#');
            var name = at < 0 ? part : part.Substring(0, at);
            // Only active objects are counted. So item#1 is the second active child named item,
            // even when inactive ones sit between them.
            var same = level.Where(x => x.gameObject.activeSelf && x.name == name).ToList();
            // A part without '#' takes the first match; text after '#' that is not an integer
            // makes int.Parse throw.
            var index = at < 0 ? 0 : int.Parse(part.Substring(at + 1), CultureInfo.InvariantCulture);
            // Too few matches, including none, fails the whole lookup with null.
            if (index >= same.Count)
            {
                return null;
            }
            found = same[index];
            // The next part is matched among the found object's children, in sibling order.
            level = Enumerable.Range(0, found.childCount).Select(found.GetChild);
        }
        return found.gameObject;
    }

    /// <summary>
    /// The component there, if any; unlike GetComponent, it never adds the stand-in content's own.
    /// </summary>
    static T Get<T>(GameObject obj) where T : Component
    {
        // GetComponents<T> also matches subclasses of T. The first one in component order is used,
        // and null comes back when there is none.
        return obj.GetComponents<T>().FirstOrDefault();
    }

    /// <summary>
    /// Turns one command word into a value of the parameter's type. Enums are read by member name,
    /// Json by parsing, GameObject or Component by path. Anything else goes through
    /// Convert.ChangeType with the invariant culture, for example "1.5" for a float or "true" for a
    /// bool.
    /// </summary>
    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
        {
            // Enum.Parse here is case-sensitive and also accepts a numeric string.
            return Enum.Parse(type, arg);
        }
        if (type == typeof(Json))
        {
            return Json.Parse(arg);
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            // An object by its path, as for the commands; a component as the one of that type there.
            var obj = Find(arg);
            // For a component type, the first component whose runtime type is that type or derives
            // from it is taken. Any missing result becomes the ArgumentException below, which Send
            // reports.
            var found = obj == null ? null : type == typeof(GameObject) ? obj : (object)obj.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (found == null)
            {
                throw new ArgumentException("no " + type.Name + " at " + arg);
            }
            return found;
        }
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
