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
                int index = 0;
                foreach (string key in s_SceneTable.Keys)
                {
                    if (key == load.name)
                    {
                        break;
                    }
                    index++;
                }
                ActiveScene = new SceneData { name = load.name, buildIndex = index };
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
        // "array:<Field>:<n>" gives an array field n blank items and "prefab" takes the object out of
        // the scene as a prefab template (a field that references a prefab).
        internal static bool IsMark(string component)
        {
            return component.StartsWith("tag:") || component.StartsWith("array:") || component == "inactive" || component == "prefab";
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
                // "<Field>.<Field>" names an array inside a [Serializable] class field.
                string[] parts = component.Split(':');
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
                            items.SetValue(Blank(element, parts[1] + i, t.gameObject, 0, new List<Type>()), i);
                        }
                        f.SetValue(owner, items);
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
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private StandInPlayer.SceneData m_Data;

        internal Scene(StandInPlayer.SceneData data)
        {
            m_Data = data;
        }

        public string name
        {
            get { return m_Data != null ? m_Data.name : null; }
        }

        public int buildIndex
        {
            get { return m_Data != null ? m_Data.buildIndex : -1; }
        }

        public bool isLoaded
        {
            get { return m_Data != null; }
        }

        public bool IsValid()
        {
            return m_Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            return m_Data != null ? m_Data.roots.ToArray() : new GameObject[0];
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(StandInPlayer.ActiveScene);
        }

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
