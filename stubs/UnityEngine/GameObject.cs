// Stand-in for the Unity engine (UnityEngine.dll): GameObject (components, activity, find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // The scene a root object lives in; null for prefab templates and other assets.
        internal StandInPlayer.SceneData m_Scene;
        // Built from the scene or prefab tables: Transform.Find makes missing children under it.
        internal bool m_Built;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, StandInPlayer.ActiveScene)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect, StandInPlayer.SceneData scene)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (scene != null)
            {
                m_Scene = scene;
                scene.roots.Add(this);
            }
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity reports an error when a tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && (p == null ? m_Scene != null && !m_Destroyed : p.gameObject.activeInHierarchy);
            }
        }

        // Active as far as the object's own hierarchy goes, whether or not it is in a scene:
        // searches through children see prefab templates the way Unity does.
        internal bool activeInOwnHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && (p == null || p.gameObject.activeInOwnHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            StandInPlayer.RefreshActivation(this);
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just gives false in this stub, while Unity reports the
            // undefined tag as an error.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return UpgradeTransform();
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_Transform;
            }
            // Only RequireComponent is honoured here. DisallowMultipleComponent is never checked,
            // so a second copy gets added where Unity would refuse it.
            foreach (CustomAttributeData a in componentType.GetCustomAttributesData())
            {
                if (a.AttributeType.Name != "RequireComponentAttribute" && a.AttributeType.Name != "RequireComponent")
                {
                    continue;
                }
                foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                {
                    Type required = arg.Value as Type;
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component c = AddComponentRaw(componentType);
            StandInPlayer.RefreshActivation(this);
            return c;
        }

        // Adds the component without waking it up (activation is the caller's business).
        internal Component AddComponentRaw(Type componentType)
        {
            GameObject outer = Component.s_Owner;
            Component.s_Owner = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            finally
            {
                Component.s_Owner = outer;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour)
            {
                StandInPlayer.Register((MonoBehaviour)c);
            }
            return c;
        }

        // A GameObject always holds a Transform; UI objects hold a RectTransform in its place. Asking
        // a plain one for a RectTransform swaps it for one, keeping its place in the hierarchy.
        internal RectTransform UpgradeTransform()
        {
            RectTransform rt = m_Transform as RectTransform;
            if (rt != null)
            {
                return rt;
            }
            Transform old = m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            old.m_Children.Clear();
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type)
        {
            // Asking for a RectTransform turns a plain Transform into one in this stub, while
            // Unity leaves the object unchanged and returns null.
            if (type == typeof(RectTransform))
            {
                return UpgradeTransform();
            }
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // Stands in for the missing scene and prefab content (see Scenes.cs): an object the tables
            // built holds the engine component that the game looks for on it (one layout group at most).
            if (m_Built && !type.IsAbstract && type.Namespace != null && type.Namespace.StartsWith("UnityEngine")
                && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly
                && !(typeof(UI.LayoutGroup).IsAssignableFrom(type) && m_Components.Exists(k => k is UI.LayoutGroup)))
            {
                // Unity never creates a component from GetComponent. This stub adds one through
                // AddComponent on objects built from its tables, so the lookup itself changes the
                // object.
                return AddComponent(type);
            }
            return null;
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c is T ? (T)c : default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(m_Transform, includeInactive, true, found);
            return found.Count > 0 ? found[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in GetComponentsInChildren<Component>(false))
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(m_Transform, includeInactive, false, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInOwnHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        // As in Unity 5, the object searched from is always searched, and its children by their own
        // active flags: an inactive object's active children are found, an inactive child's are not.
        private static void Collect<T>(Transform t, bool includeInactive, bool first, List<T> found, bool from = true)
        {
            if (!includeInactive && !from && !t.gameObject.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in t.gameObject.m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                    if (first)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                Collect(child, includeInactive, first, found, false);
                if (first && found.Count > 0)
                {
                    return;
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!StandInPlayer.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                received |= StandInPlayer.SendMessage(t.gameObject, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Active objects only. "a/b/c" follows a path of names; a leading '/' starts at a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in StandInPlayer.AllActiveObjects())
            {
                if (go.name != parts[0] || (name.StartsWith("/") && go.transform.m_Parent != null))
                {
                    continue;
                }
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform child in t.m_Children)
                    {
                        if (child.name == parts[i] && child.gameObject.m_ActiveSelf)
                        {
                            next = child;
                            break;
                        }
                    }
                    t = next;
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws a
            // UnityException.
            foreach (GameObject go in StandInPlayer.AllActiveObjects())
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
