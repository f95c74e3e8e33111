// Stand-in for the Unity engine (UnityEngine.dll): Resources, TextAsset, ScriptableObject. Texts and
// ScriptableObject values (JSON) are read from <dataPath>/Resources; prefabs are not here and are
// built from src/Resources/prefabs.txt (see Scenes.cs for the rules that stand in for their content);
// textures, sprites, sounds and other assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return Resources.DecodeText(m_Bytes); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the type's constructor runs, even a non-public one; Unity's CreateInstance also
            // calls the new object's Awake and OnEnable, which never happens in this stub.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }

    public sealed class Resources
    {
        private static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static Dictionary<string, string> s_Prefabs;
        // Every line, in order: a line whose path lies inside a prefab builds that part of its content,
        // as the scene table's lines do (Scenes.cs).
        private static List<KeyValuePair<string, string>> s_PrefabLines = new List<KeyValuePair<string, string>>();
        private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            Converters = { new JsonStringEnumConverter() }
        };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // The same path and type give the same object, as in Unity; a missing text or
        // ScriptableObject file gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (!s_Loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = Make(path, systemTypeInstance);
                s_Loaded[key] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, so the request is already done when it is returned,
            // unlike Unity, where LoadAsync finishes over later frames.
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path, type);
            request.m_Done = true;
            return request;
        }

        // Everything in the folder at path, or the one asset at path.
        public static Object[] LoadAll(string path)
        {
            List<Object> all = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (!file.EndsWith(".meta"))
                    {
                        all.Add(Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file)));
                    }
                }
            }
            else
            {
                all.Add(Load(path));
            }
            all.RemoveAll(a => a == null);
            return all.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the loaded-asset cache keeps every object, whereas Unity
            // frees assets that nothing references; the operation comes back already done.
            AsyncOperation operation = new AsyncOperation();
            operation.m_Done = true;
            return operation;
        }

        internal static void Clear()
        {
            s_Loaded.Clear();
            s_Prefabs = null;
            s_PrefabLines.Clear();
        }

        private static string Root
        {
            get { return StandInPlayer.DataPath + "/Resources"; }
        }

        private static Object Make(string path, Type type)
        {
            string file = FindFile(path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(object))
            {
                if (file != null)
                {
                    string ext = Path.GetExtension(file).ToLowerInvariant();
                    type = ext == ".png" || ext == ".jpg" ? ResolveAsset("Texture2D") : ext == ".mp3" || ext == ".ogg" || ext == ".wav" ? ResolveAsset("AudioClip") : typeof(TextAsset);
                }
                else if (IsPrefab(path))
                {
                    type = typeof(GameObject);
                }
                else
                {
                    return null;
                }
            }
            if (type == typeof(GameObject))
            {
                // Any GameObject load builds a prefab template, even for a path that names no
                // prefab at all, where Unity would give null.
                return BuildPrefab(path, last);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return BuildPrefab(path, last).GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                return file == null ? null : new TextAsset { name = last, m_Bytes = File.ReadAllBytes(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return file == null ? null : ReadScriptable(type, file, last);
            }
            if (type == null || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            // Any other concrete type with a parameterless constructor, such as a texture, sprite
            // or sound, yields a blank object named after the path's last part whether or not a
            // file exists, where Unity gives null for a missing asset.
            Object placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = last;
            return placeholder;
        }

        private static Type ResolveAsset(string name)
        {
            return typeof(Object).Assembly.GetType("UnityEngine." + name);
        }

        // A file <Resources>/<path>.<any extension>.
        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (!file.EndsWith(".meta") && Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                {
                    return file;
                }
            }
            return null;
        }

        private static Dictionary<string, string> Prefabs
        {
            get
            {
                if (s_Prefabs == null)
                {
                    s_Prefabs = new Dictionary<string, string>();
                    string file = Path.Combine(Root, "prefabs.txt");
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length == 2)
                            {
                                s_PrefabLines.Add(new KeyValuePair<string, string>(parts[0], parts[1].Trim()));
                                if (!s_Prefabs.ContainsKey(parts[0]) && !StandInPlayer.IsMark(parts[1].Trim()))
                                {
                                    s_Prefabs[parts[0]] = parts[1].Trim();
                                }
                            }
                        }
                    }
                }
                return s_Prefabs;
            }
        }

        // Untyped loads of paths that the prefab map names, that name a MonoBehaviour, or that lie in
        // a prefab folder are prefabs.
        private static bool IsPrefab(string path)
        {
            if (Prefabs.ContainsKey(path) || ScriptType(path.Substring(path.LastIndexOf('/') + 1)) != null)
            {
                return true;
            }
            foreach (string part in path.Split('/'))
            {
                if (part.Equals("prefab", StringComparison.OrdinalIgnoreCase) || part.Equals("prefabs", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static Type ScriptType(string name)
        {
            Type t = StandInPlayer.ResolveType(name);
            return t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
        }

        // A prefab template: not in any scene (Instantiate copies it), holding the component that the
        // prefab map names for the path, else the MonoBehaviour named like the path's last part.
        private static GameObject BuildPrefab(string path, string name)
        {
            GameObject go = new GameObject(name, true, null);
            go.m_Built = true;
            string typeName;
            Type type = Prefabs.TryGetValue(path, out typeName) ? StandInPlayer.ResolveType(typeName) : ScriptType(name);
            if (typeName != null && (type == null || !typeof(Component).IsAssignableFrom(type)))
            {
                Debug.LogError("The component type '" + typeName + "' for prefab '" + path + "' is not found");
            }
            else if (type != null)
            {
                StandInPlayer.AddBuilt(go, type, 0, new List<Type>());
            }
            foreach (KeyValuePair<string, string> line in s_PrefabLines)
            {
                if (line.Key.StartsWith(path + "/") || (line.Key == path && line.Value != typeName))
                {
                    StandInPlayer.BuildEntry(new List<GameObject> { go }, name + line.Key.Substring(path.Length), line.Value);
                }
            }
            return go;
        }

        // Serialized fields (public or [SerializeField]) from the JSON object's members of the same name.
        private static Object ReadScriptable(Type type, string file, string name)
        {
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = name;
            using (JsonDocument doc = JsonDocument.Parse(DecodeText(File.ReadAllBytes(file)), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                for (Type t = type; t != typeof(ScriptableObject); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        JsonElement value;
                        // Fields that hold engine objects are never filled, so such references
                        // stay at their defaults, unlike a Unity asset, which keeps its object
                        // references.
                        if (!Object.IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType) || !doc.RootElement.TryGetProperty(f.Name, out value))
                        {
                            continue;
                        }
                        try
                        {
                            f.SetValue(so, value.Deserialize(f.FieldType, s_Json));
                        }
                        catch (Exception e) when (e is JsonException || e is NotSupportedException || e is InvalidOperationException)
                        {
                            Debug.LogWarning("Resources: field '" + f.Name + "' of " + file + " is not read: " + e.Message);
                        }
                    }
                }
            }
            return so;
        }

        internal static string DecodeText(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes);
            return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
        }
    }
}
