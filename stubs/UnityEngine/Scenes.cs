// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement) and for the scene and prefab
// content, which isn't here. Scenes and prefabs are built from tables (the start program's scene
// table, src/Resources/prefabs.txt): each table path makes its GameObjects and adds the named
// component. To stand in for the content, three rules apply to whatever the tables build:
// - serialized fields (public or [SerializeField]) of a UnityEngine.Object type get blank objects of
//   that type named after the field, as children of the component's object (a GameObject, or a child
//   holding a new component of the field's type); arrays and lists stay empty, strings "" and
//   [Serializable] classes new, as Unity's loading leaves them;
// - Transform.Find of a missing path under an object built this way makes a blank child;
// - GetComponent of an engine component (Text, Image, Button, ...) on such an object adds it.
// The tables' lines can also give what these rules can't know, with marks in place of a component type
// (see BuildEntry): which objects start inactive, array items, prefab references, wired events, links
// and texts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        private sealed class PendingLoad
        {
            public string name;
            public AsyncOperation operation;
        }

        // How many levels of components made for blank fields get blank objects of their own.
        private const int BlankDepth = 3;

        private static List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
        private static HashSet<Assembly> s_Indexed = new HashSet<Assembly>();
        private static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();

        // Loads happen at the start of the next frame, as in Unity.
        internal static AsyncOperation QueueLoad(string name)
        {
            if (!s_SceneTable.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            PendingLoad load = new PendingLoad { name = name, operation = new AsyncOperation() };
            s_PendingLoads.Add(load);
            return load.operation;
        }

        private static void LoadPendingScenes()
        {
            while (s_PendingLoads.Count > 0)
            {
                PendingLoad load = s_PendingLoads[0];
                s_PendingLoads.RemoveAt(0);
                foreach (GameObject root in ActiveScene.roots.ToArray())
                {
                    DestroyNow(root);
                }
                ActiveScene = new SceneData();
                List<GameObject> roots = new List<GameObject>();
                foreach (KeyValuePair<string, string> entry in s_SceneTable[load.name])
                {
                    BuildEntry(roots, entry.Key, entry.Value);
                }
                // The scene is woken once it is whole, its objects' parts before their owners.
                foreach (GameObject root in roots)
                {
                    Place(root, ActiveScene, true);
                }
                load.operation.m_Done = true;
            }
        }

        // Makes the objects along path (reusing those there) and adds the component there. In place of
        // a component type, "tag:<Tag>" sets the object's tag, "inactive" makes it start inactive,
        // "array:<Field>:<n>" gives an array field n blank items, "prefab" takes the object out of
        // the scene as a prefab template (a field that references a prefab), "none" leaves the
        // field that the object was made for empty, "call:<Event>:<Component>.<Method>[:<path or int>]" wires an
        // event as the inspector does, "ref:<Field>:<path>" links a field to an object of the same prefab or scene, "text:<value>"
        // sets a label's text and "value:<Field>:<value>" a string or int field.
        internal static bool IsMark(string component)
        {
            return component.StartsWith("tag:") || component.StartsWith("array:") || component == "inactive" || component == "prefab" || component == "none" || component.StartsWith("call:") || component.StartsWith("ref:") || component.StartsWith("text:") || component.StartsWith("value:");
        }

        internal static void BuildEntry(List<GameObject> roots, string path, string component)
        {
            Transform t = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t == null ? roots.ConvertAll(r => r.transform) : t.m_Children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    next = NewBuilt(part, t).transform;
                    if (t == null)
                    {
                        roots.Add(next.gameObject);
                    }
                }
                t = next;
            }
            if (string.IsNullOrEmpty(component))
            {
                return;
            }
            if (component.StartsWith("tag:"))
            {
                t.gameObject.tag = component.Substring(4);
                return;
            }
            if (component == "inactive")
            {
                t.gameObject.m_ActiveSelf = false;
                return;
            }
            if (component.StartsWith("array:"))
            {
                // "array:<Field>:<n>": the array field of that object's component holds n blank items;
                // "<Field>.<Field>" names an array inside a [Serializable] class field. An item whose
                // object is already built as the child "<Field><i>" is that child's component (or object);
                // "array:<Field>:<n>:<Name>[:<first>]" names the items "<Name><first + i>" instead (a
                // <Name> holding a path takes items built there).
                string[] parts = component.Split(':');
                string itemName = parts.Length > 3 ? parts[3] : parts[1];
                int first = parts.Length > 4 ? int.Parse(parts[4]) : 0;
                string[] names = parts[1].Split('.');
                foreach (Component c in t.gameObject.m_Components)
                {
                    object owner = c;
                    FieldInfo f = c.GetType().GetField(names[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    for (int k = 1; k < names.Length && f != null; k++)
                    {
                        owner = f.GetValue(owner);
                        f = owner != null ? owner.GetType().GetField(names[k], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                    }
                    if (f != null && f.FieldType.IsArray)
                    {
                        Type element = f.FieldType.GetElementType();
                        Array items = Array.CreateInstance(element, int.Parse(parts[2]));
                        for (int i = 0; i < items.Length; i++)
                        {
                            object item = null;
                            Transform at = t;
                            foreach (string part in (itemName + (first + i)).Split('/'))
                            {
                                at = at != null ? at.m_Children.Find(c => c.name == part) : null;
                            }
                            if (at != null && typeof(Component).IsAssignableFrom(element))
                            {
                                item = at.GetComponent(element);
                            }
                            else if (at != null && element == typeof(GameObject))
                            {
                                item = at.gameObject;
                            }
                            items.SetValue(item ?? Blank(element, itemName + (first + i), t.gameObject, 0, new List<Type>()), i);
                        }
                        f.SetValue(owner, items);
                    }
                }
                return;
            }
            if (component == "none")
            {
                // A field left empty in the prefab: the blank object made for it goes and the field is null.
                foreach (Component c in t.parent.gameObject.m_Components)
                {
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        object v = f.GetValue(c);
                        if (v == (object)t.gameObject || (v is Component k && k.gameObject == t.gameObject))
                        {
                            f.SetValue(c, null);
                        }
                    }
                }
                t.Detach();
                return;
            }
            if (component.StartsWith("text:"))
            {
                // "text:<value>": the text that the label holds in the prefab.
                t.gameObject.GetComponent<UI.Text>().text = component.Substring(5);
                return;
            }
            if (component.StartsWith("value:"))
            {
                // "value:<Field>:<value>": the string or int field of that object's component holds the value.
                string[] parts = component.Split(new[] { ':' }, 3);
                foreach (Component c in t.gameObject.m_Components)
                {
                    FieldInfo f = null;
                    for (Type ct = c.GetType(); ct != null && f == null; ct = ct.BaseType)
                    {
                        f = ct.GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    }
                    if (f != null && (f.FieldType == typeof(string) || f.FieldType == typeof(int)))
                    {
                        f.SetValue(c, Convert.ChangeType(parts[2], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                return;
            }
            if (component.StartsWith("ref:"))
            {
                // "ref:<Field>:<path>": the field of that object's component links the object at the path
                // under the root (or its component of the field's type), as the inspector links it; the
                // blank object made for the field goes.
                string[] parts = component.Split(':');
                Transform target = t.root;
                foreach (string name in parts[2].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    target = target.m_Children.Find(c => c.name == name);
                }
                foreach (Component c in t.gameObject.m_Components)
                {
                    FieldInfo f = c.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null)
                    {
                        object old = f.GetValue(c);
                        GameObject blank = old is Component k ? k.gameObject : old as GameObject;
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target.gameObject : target.gameObject.GetComponent(f.FieldType));
                        if (blank != null && blank != target.gameObject && blank.transform.m_Parent == t)
                        {
                            blank.transform.Detach();
                        }
                    }
                }
                return;
            }
            if (component.StartsWith("call:"))
            {
                // "call:<Event>:<Component>.<Method>[:<path or int>]": the event field of that object's component calls
                // the method of the named component on the object or a parent, as the inspector wires it;
                // with a path, the method gets the object at the path under the root as its argument; with a
                // whole number in its place, that int.
                string[] parts = component.Split(':');
                int dot = parts[2].LastIndexOf('.');
                int number;
                int? intArgument = parts.Length > 3 && int.TryParse(parts[3], out number) ? number : (int?)null;
                Transform argument = parts.Length > 3 && intArgument == null ? t.root : null;
                foreach (string name in argument != null ? parts[3].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
                {
                    argument = argument.m_Children.Find(c => c.name == name);
                }
                Component target = null;
                for (Transform p = t; p != null && target == null; p = p.parent)
                {
                    target = p.gameObject.m_Components.Find(k => k.GetType().Name == parts[2].Substring(0, dot));
                }
                foreach (Component c in t.gameObject.m_Components)
                {
                    FieldInfo f = null;
                    for (Type ct = c.GetType(); ct != null && f == null; ct = ct.BaseType)
                    {
                        f = ct.GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    }
                    if (f != null && f.GetValue(c) is Events.UnityEventBase e)
                    {
                        e.AddPersistentListener(target, parts[2].Substring(dot + 1), argument != null ? argument.gameObject : null, intArgument);
                    }
                }
                return;
            }
            if (component == "prefab")
            {
                // A field that references a prefab, not a scene object: out of the scene, a template.
                t.Detach();
                return;
            }
            Type type = ResolveType(component);
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("The component type '" + component + "' for '" + path + "' is not found");
                return;
            }
            // A component the object already holds (made for a field, past the blank depth) gets its
            // empty fields filled instead of a second one.
            Component held = t.gameObject.GetComponent(type);
            if (held != null && held.GetType() == type)
            {
                FillFields(held, 0, new List<Type> { type });
                return;
            }
            AddBuilt(t.gameObject, type, 0, new List<Type>());
        }

        private static GameObject NewBuilt(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true, null);
            go.m_Built = true;
            if (parent != null)
            {
                go.transform.SetParentRaw(parent);
            }
            return go;
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject go = NewBuilt(name, null);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        internal static Component AddBuilt(GameObject go, Type type, int depth, List<Type> chain)
        {
            Component c = go.AddComponent(type);
            chain.Add(type);
            FillFields(c, depth, chain);
            chain.RemoveAt(chain.Count - 1);
            return c;
        }

        private static void FillFields(Component c, int depth, List<Type> chain)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    object value = Blank(f.FieldType, f.Name, c.gameObject, depth, chain);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        private static object Blank(Type type, string name, GameObject owner, int depth, List<Type> chain)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (!typeof(Object).IsAssignableFrom(type))
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                return ctor != null && !type.IsValueType ? ctor.Invoke(null) : null;
            }
            if (depth >= BlankDepth || type.IsAbstract || type.ContainsGenericParameters)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return NewBuilt(name, owner.transform);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return NewBuilt(name, owner.transform).transform;
            }
            if (typeof(Component).IsAssignableFrom(type) && chain.Contains(type))
            {
                // A field of a type being built above it refers back to that component, as a prefab's
                // wiring between a panel and its parts does.
                for (Transform t = owner.transform; t != null; t = t.parent)
                {
                    Component up = t.gameObject.GetComponent(type);
                    if (up != null)
                    {
                        return up;
                    }
                }
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return AddBuilt(NewBuilt(name, owner.transform), type, chain.Contains(type) ? BlankDepth : depth + 1, chain);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        // A type by full name, else by simple name (the game's own first), over the loaded
        // assemblies and the game's.
        internal static Type ResolveType(string name)
        {
            if (s_Indexed.Count == 0)
            {
                try
                {
                    Assembly.Load("Assembly-CSharp");
                }
                catch (Exception)
                {
                }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (s_Indexed.Add(a))
                {
                    Index(a);
                }
            }
            Type found;
            return s_Types.TryGetValue(name, out found) || s_TypesByName.TryGetValue(name, out found) ? found : null;
        }

        private static void Index(Assembly a)
        {
            Type[] types;
            try
            {
                types = a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            bool game = a.GetName().Name == "Assembly-CSharp";
            foreach (Type t in types)
            {
                if (t == null || !typeof(Object).IsAssignableFrom(t))
                {
                    continue;
                }
                s_Types[t.FullName] = t;
                Type known;
                if (!s_TypesByName.TryGetValue(t.Name, out known) || (game && known.Assembly.GetName().Name != "Assembly-CSharp"))
                {
                    s_TypesByName[t.Name] = t;
                }
            }
        }
    }

    public partial class GameObject
    {
        internal StandInPlayer.SceneData SceneOf()
        {
            return transform.root.gameObject.m_Scene;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandInPlayer.QueueLoad(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return StandInPlayer.QueueLoad(sceneName);
        }
    }
}
