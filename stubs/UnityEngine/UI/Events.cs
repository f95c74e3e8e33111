// Stand-in for UnityEngine.Events (UnityEvent and UnityAction): listeners added at run time are kept and called.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Run-time listeners are not serialized (Unity doesn't copy them with Instantiate); the list is
        // made on first use so a copy without it still works.
        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<Delegate>();
                }
                return m_Calls;
            }
        }

        protected void AddCall(Delegate call)
        {
            Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            Calls.Remove(call);
        }

        // Listeners wired in the inspector: a target object, a method name and the object or the int
        // given as its argument, if any; copied with the object.
        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public Object argument;
            public bool hasIntArgument;
            public int intArgument;
        }

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentListener(Object target, string methodName, Object argument, int? intArgument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasIntArgument = intArgument.HasValue, intArgument = intArgument.GetValueOrDefault() });
        }

        // A copy of the listeners (inspector-wired ones first), so listeners added or removed during
        // Invoke take effect on the next one.
        protected Delegate[] GetCalls()
        {
            List<Delegate> calls = new List<Delegate>();
            if (m_PersistentCalls != null && m_PersistentCalls.Count > 0)
            {
                Type type = GetType().GetMethod("AddListener").GetParameters()[0].ParameterType;
                foreach (PersistentCall call in m_PersistentCalls)
                {
                    if (call.target != null && (call.argument != null || call.hasIntArgument))
                    {
                        // As in Unity, a call wired with an object or an int argument gets that, not the
                        // event's own arguments.
                        object argument = call.argument != null ? (object)call.argument : call.intArgument;
                        MethodInfo method = call.target.GetType().GetMethod(call.methodName, new[] { argument.GetType() });
                        ParameterExpression[] args = Array.ConvertAll(type.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType));
                        calls.Add(Expression.Lambda(type, Expression.Call(Expression.Constant(call.target), method, Expression.Constant(argument)), args).Compile());
                    }
                    else if (call.target != null)
                    {
                        calls.Add(Delegate.CreateDelegate(type, call.target, call.methodName));
                    }
                }
            }
            calls.AddRange(Calls);
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
