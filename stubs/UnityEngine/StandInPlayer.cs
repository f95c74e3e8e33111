// Stand-in for the Unity player loop: the frame loop and game clock, the objects' lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and the host API that the start
// program and the tests drive the stand-in engine with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        internal sealed class SceneData
        {
            public List<GameObject> roots = new List<GameObject>();
        }

        // Frames a second of the game clock: each frame advances it by a fixed step, so runs are
        // repeatable.
        public const int FrameRate = 30;
        public const float FrameTime = 1f / FrameRate;

        private static string s_DataPath = "";
        private static string s_PersistentDataPath = "";
        private static IDictionary<string, IList<KeyValuePair<string, string>>> s_SceneTable = new Dictionary<string, IList<KeyValuePair<string, string>>>();
        internal static SceneData ActiveScene = new SceneData();
        internal static SceneData KeptScene = new SceneData();
        private static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // Every Debug.Log* line: message, stack trace (exceptions only) and level.
        public static event Action<string, string, LogType> LogReceived;

        // Number of errors and exceptions logged since the start or the last Reset.
        public static int ErrorCount { get; private set; }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        internal static string DataPath
        {
            get { return s_DataPath; }
        }

        internal static string PersistentDataPath
        {
            get { return s_PersistentDataPath; }
        }

        // dataPath: the game's folder (Application.dataPath, Resources under it); persistentDataPath:
        // where PlayerPrefs and caches are kept; sceneTable: scene name -> (object path, component type
        // name) pairs that SceneManager.LoadScene builds the scene from.
        public static void Setup(string dataPath, string persistentDataPath, IDictionary<string, IList<KeyValuePair<string, string>>> sceneTable)
        {
            s_DataPath = Path.GetFullPath(dataPath).Replace('\\', '/').TrimEnd('/');
            s_PersistentDataPath = Path.GetFullPath(persistentDataPath).Replace('\\', '/').TrimEnd('/');
            Directory.CreateDirectory(s_PersistentDataPath);
            s_SceneTable = sceneTable ?? new Dictionary<string, IList<KeyValuePair<string, string>>>();
            PlayerPrefs.Load();
        }

        // Runs one frame: pending scene loads, Start, Update, coroutines, LateUpdate, end-of-frame
        // coroutines, then the destroys that are due.
        public static void Frame()
        {
            // In the engine a frame lasts its time: while a download is on the network, the frames go no
            // faster than the game clock, so a wait lets its reply come.
            if (WWW.Fetching > 0)
            {
                System.Threading.Thread.Sleep(1000 / FrameRate);
            }
            Time.Advance();
            LoadPendingScenes();
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.m_Running && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        started = true;
                        Send(mb, "Start");
                    }
                }
            }
            Broadcast("Update");
            Coroutine.Resume(false);
            Broadcast("LateUpdate");
            Coroutine.Resume(true);
            DestroyDue();
        }

        // Runs frames for that much game time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * FrameRate - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static GameObject Find(string path)
        {
            return GameObject.Find(path);
        }

        // The active scene's root objects, then those kept by DontDestroyOnLoad.
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                List<GameObject> roots = new List<GameObject>(ActiveScene.roots);
                roots.AddRange(KeptScene.roots);
                return roots;
            }
        }

        // Drops every object (their OnDisable and OnDestroy run), the scenes, coroutines, loaded
        // resources and the clock, so that the game can boot again in the same process.
        public static void Reset()
        {
            foreach (GameObject go in RootObjects)
            {
                DestroyNow(go);
            }
            foreach (MonoBehaviour mb in s_Behaviours)
            {
                mb.m_Destroyed = true;
            }
            s_Behaviours.Clear();
            s_Destroys.Clear();
            s_PendingLoads.Clear();
            Coroutine.Clear();
            Resources.Clear();
            Time.Reset();
            Prime31.GoogleIAB.Forget();
            UnityEngine.Advertisements.Advertisement.Forget();
            ActiveScene = new SceneData();
            KeptScene = new SceneData();
            ErrorCount = 0;
            QuitRequested = false;
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                ErrorCount++;
            }
            Console.WriteLine("[" + type + "] " + message + (string.IsNullOrEmpty(stackTrace) ? "" : Environment.NewLine + stackTrace));
            Action<string, string, LogType> handler = LogReceived;
            if (handler != null)
            {
                handler(message, stackTrace, type);
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_Running && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        // Unity calls a message method whatever its access, declared on the class or a base class.
        private static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, withArgument ? name + "(arg)" : name);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= (withArgument ? 1 : 0) && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls the message if the behaviour has it (with no parameter, or with the argument if it
        // takes one); an exception is logged and the frame goes on.
        internal static bool Send(MonoBehaviour mb, string message, object arg = null, bool withArgument = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, withArgument);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string message, object arg)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    received |= Send((MonoBehaviour)c, message, arg, true);
                }
            }
            return received;
        }

        // Sends OnApplicationPause/OnApplicationQuit style messages to every live behaviour.
        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    Send(mb, message, arg, true);
                }
            }
        }

        // Brings the behaviours under go in line with whether they are active: Awake the first time,
        // OnEnable and OnDisable as they switch. Parents go first, or children first for scene loads.
        internal static void RefreshActivation(GameObject go, bool childrenFirst = false)
        {
            if (!childrenFirst)
            {
                RefreshObject(go);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                RefreshActivation(child.gameObject, childrenFirst);
            }
            if (childrenFirst)
            {
                RefreshObject(go);
            }
        }

        private static void RefreshObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    RefreshBehaviour((MonoBehaviour)c);
                }
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null)
            {
                return;
            }
            if (!mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            bool run = mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;
            if (run && !mb.m_Running)
            {
                mb.m_Running = true;
                Send(mb, "OnEnable");
            }
            else if (!run && mb.m_Running)
            {
                mb.m_Running = false;
                Send(mb, "OnDisable");
            }
            if (!mb.m_GameObject.activeInHierarchy)
            {
                Coroutine.Stop(mb, c => true);
            }
        }

        // Puts a root object built outside any scene (clone, scene object) into a scene and wakes it.
        internal static void Place(GameObject root, SceneData scene, bool childrenFirst = false)
        {
            root.m_Scene = scene;
            scene.roots.Add(root);
            RefreshActivation(root, childrenFirst);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go == null || go.SceneOf() == KeptScene)
            {
                return;
            }
            // Only a root can be kept: a child asked to be kept leaves its parent.
            go.transform.Detach();
            go.m_Scene = KeptScene;
            KeptScene.roots.Add(go);
        }

        // Active objects of the loaded scenes, parents before children.
        internal static IEnumerable<GameObject> AllActiveObjects()
        {
            Stack<GameObject> stack = new Stack<GameObject>();
            List<GameObject> roots = (List<GameObject>)RootObjects;
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i]);
            }
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (!go.m_ActiveSelf || go.m_Destroyed)
                {
                    continue;
                }
                yield return go;
                List<Transform> children = go.transform.m_Children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    stack.Push(children[i].gameObject);
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in new List<GameObject>(AllActiveObjects()))
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        private static void DestroyDue()
        {
            List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= Time.time);
            s_Destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
            {
                DestroyNow(d.Key);
            }
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed || obj.m_DestroyPending)
            {
                return;
            }
            obj.m_DestroyPending = true;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.Detach();
                Teardown(go);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                obj.m_DestroyPending = false;
                return;
            }
            if (c != null)
            {
                Retire(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        private static void Teardown(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Retire(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Teardown(child.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        private static void Retire(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
            {
                return;
            }
            if (mb.m_Running)
            {
                mb.m_Running = false;
                Send(mb, "OnDisable");
            }
            Coroutine.Stop(mb, co => true);
            if (mb.m_Awoken)
            {
                Send(mb, "OnDestroy");
            }
            mb.m_Destroyed = true;
        }
    }
}
