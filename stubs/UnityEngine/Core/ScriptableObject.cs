// Stand-in for the Unity engine: ScriptableObject, data objects that live outside GameObjects.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("CreateInstance: " + type + " is not a concrete ScriptableObject type.");
                return null;
            }
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.RegisterScriptableObject(instance);
            Messages.Send(instance, "Awake");
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }
}
