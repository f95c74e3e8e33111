// Stand-in for the Unity engine (UnityEngine.dll): the base object (identity, destroyed-is-null, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public partial class Object
    {
        private static int s_NextId;
        private string m_Name;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public Object()
        {
            m_InstanceID = ++s_NextId;
        }

        public string name
        {
            // A destroyed object still reports its name here, while Unity throws a
            // MissingReferenceException when a destroyed object's name is read.
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return Same(this, (Object)other);
        }

        // A destroyed object compares equal to null, as in Unity.
        private static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object exists)
        {
            return !Same(exists, null);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            StandInPlayer.DestroyLater(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            StandInPlayer.KeepOnLoad(target);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in StandInPlayer.FindObjects(type))
            {
                return o;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(StandInPlayer.FindObjects(type)).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in StandInPlayer.FindObjects(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        // Copies the object's whole GameObject hierarchy. Serialized fields of the copied components
        // are copied; references to objects inside the copied hierarchy point into the copy.
        private static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                StandInPlayer.Place(root, StandInPlayer.ActiveScene);
            }
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, null);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.m_Built = source.m_Built;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponentRaw(c.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyHierarchy(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        // Game classes copy what Unity serializes; the engine's own classes copy their plain state
        // (values and object references) and their events' inspector wiring, and keep their own fresh
        // containers.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly)
                    {
                        continue;
                    }
                    if (engine)
                    {
                        if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                        {
                            f.SetValue(to, MapValue(f.GetValue(from), map, 0));
                        }
                    }
                    else if (IsSerialized(f))
                    {
                        f.SetValue(to, MapValue(f.GetValue(from), map, 0));
                    }
                }
            }
            if (from is Behaviour)
            {
                ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !HasAttribute(f, "SerializeField"))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, 0);
        }

        // Unity serializes plain values, engine objects, [Serializable] non-generic classes and
        // structs, and one level of arrays and List<T> of those.
        private static bool IsSerializableType(Type t, int depth)
        {
            // Every struct passes this test. Unity serializes a custom struct only when it is
            // marked [Serializable], so Instantiate here copies unmarked struct fields that Unity
            // would leave at their defaults.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return depth == 0 && (!t.IsArray || t.GetArrayRank() == 1)
                    && IsSerializableType(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], 1);
            }
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (CustomAttributeData a in m.GetCustomAttributesData())
            {
                if (a.AttributeType.Name == name || a.AttributeType.Name == name + "Attribute")
                {
                    return true;
                }
            }
            return false;
        }

        private static object MapValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Structs come back unchanged, so object references held inside a serialized struct
            // still point at the original hierarchy. Unity points such references into the copy.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                Object mapped;
                return map != null && map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (depth > 7)
            {
                return null;
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(MapValue(source.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(MapValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!IsSerializableType(value.GetType(), 1))
            {
                return value;
            }
            ConstructorInfo ctor = value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object nested = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            for (Type t = value.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(nested, MapValue(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return nested;
        }
    }
}
