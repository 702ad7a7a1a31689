// Stand-in for the Unity engine: the base of every engine object, with destroyed-is-null equality.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;

        private readonly int _instanceId;
        private string _name = "";
        internal bool _destroyed;

        public Object()
        {
            _instanceId = ++s_nextId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value ?? "";
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        internal bool IsAlive
        {
            get { return !_destroyed; }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            // A child object marks its root as kept here; Unity's DontDestroyOnLoad only works for
            // root objects and the components on them.
            go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType<T>(false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (T found in Engine.FindObjects<T>(includeInactive))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Engine.FindObjects<T>(false)).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, position, rotation);
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null);
            bool rhsNull = ReferenceEquals(rhs, null);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return lhs._destroyed;
            }
            if (lhsNull)
            {
                return rhs._destroyed;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            // Only the bare name comes back here; Unity's ToString adds the type name in
            // parentheses after it.
            return name;
        }
    }
}
