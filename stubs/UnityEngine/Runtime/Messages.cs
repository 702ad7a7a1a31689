// Stand-in for the Unity engine: finds script messages (Awake, Update, ...) by name and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method on the most derived type that declares it, any visibility, engine base classes excluded.</summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            if (s_cache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the object has it; an exception is logged and swallowed.</summary>
        internal static object Send(Object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target);
            }
            return null;
        }

        /// <summary>Sends a message to every awoken script on an active GameObject.</summary>
        internal static void SendToGameObject(GameObject go, string name, params object[] args)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && mb._awoken && mb.IsAlive)
                {
                    Send(mb, name, args);
                }
            }
        }
    }
}
