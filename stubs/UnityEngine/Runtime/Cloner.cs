// Stand-in for the Unity engine: Instantiate's copy of an object, its hierarchy and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentNullException(nameof(original));
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDefer();
            try
            {
                GameObject root = CloneTree(sourceRoot, map);
                root.name = sourceRoot.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                Transform rootTransform = root.transform;
                if (parent != null)
                {
                    rootTransform.SetParentRaw(parent);
                }
                else
                {
                    rootTransform.position = sourceRoot.transform.position;
                    rootTransform.rotation = sourceRoot.transform.rotation;
                }
                if (position.HasValue)
                {
                    rootTransform.position = position.Value;
                }
                if (rotation.HasValue)
                {
                    rootTransform.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.EndDefer();
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy._activeSelf = source._activeSelf;
            copy.tag = source.tag;
            map[source] = copy;
            if (source.transform is RectTransform)
            {
                RectTransform.Replace(copy);
            }
            map[source.transform] = copy.transform;
            foreach (Component c in source._components)
            {
                if (!(c is Transform) && c.IsAlive)
                {
                    map[c] = copy.AddComponentRaw(c.GetType());
                }
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Engine.RegisterScriptableObject((ScriptableObject)copy);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                Messages.Send(copy, "Awake");
                Messages.Send(copy, "OnEnable");
            }
            else if (original is Material material)
            {
                copy = new Material(material);
            }
            else
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Copies what the engine would serialize: on game types the public and [SerializeField]
        /// fields, on engine types every field not marked [NonSerialized].
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            Assembly engine = typeof(Cloner).Assembly;
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    bool engineField = t.Assembly == engine;
                    if (field.IsStatic || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!engineField && (field.IsInitOnly || !IsSerializedField(field)))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    field.SetValue(target, CopyValue(value, map, depth + 1));
                }
            }
        }

        private static bool IsSerializedField(FieldInfo field)
        {
            return (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.IsValueType && type.Assembly == typeof(Cloner).Assembly)
            {
                return true;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return map.TryGetValue(unityObject, out Object copy) ? copy : unityObject;
                case string _:
                    return value;
                // A UnityEvent comes back as a new, empty event, so its persistent listeners are
                // not carried over to the clone; Unity's Instantiate copies them.
                case UnityEventBase _:
                    return Activator.CreateInstance(value.GetType(), true);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > MaxDepth)
            {
                return value;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array result = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    result.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    result.Add(CopyValue(item, map, depth + 1));
                }
                return result;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object result = type.IsValueType || type.GetConstructor(FieldFlags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(type)
                    : Activator.CreateInstance(type, true);
                CopyFields(value, result, map, depth);
                return result;
            }
            return value;
        }
    }
}
