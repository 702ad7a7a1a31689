// Stand-in for the Unity engine: the host part (what the player and editor do), for tests and the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PointerEvent
    {
        Enter,
        Exit,
        Down,
        Up,
        Click,
        BeginDrag,
        Drag,
        EndDrag
    }

    public static class Host
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly string[] SystemAssemblyPrefixes =
        {
            "System", "Microsoft", "mscorlib", "netstandard", "xunit", "testhost", "NuGet", "JetBrains", "UnityEngine"
        };

        private static GameObject s_mouseDownTarget;
        private static GameObject s_hovered;

        // ---- scenes and running ----

        /// <summary>The build action creates the scene's objects; their Awake/OnEnable run after it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.s_builds[name] = build;
        }

        /// <summary>Loads the first scene, then runs [RuntimeInitializeOnLoadMethod] methods.</summary>
        public static void Start(string firstScene, bool editor = true)
        {
            Engine.Editor = editor;
            Engine.Playing = true;
            Engine.HasQuit = false;
            SceneManager.Load(firstScene ?? "");
            RunRuntimeInitializers();
        }

        public static float FrameTime
        {
            get { return Engine.FrameTime; }
            set { Engine.FrameTime = value; }
        }

        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        /// <summary>Runs frames until this much real time has passed, or the application quit.</summary>
        public static void Run(float seconds)
        {
            double end = Time.s_unscaledTime + seconds;
            while (!Engine.HasQuit && Time.s_unscaledTime < end - 0.000001)
            {
                Engine.RunFrame();
            }
        }

        /// <summary>Runs frames until the condition holds (checked before each frame and after the last).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            double end = Time.s_unscaledTime + maxSeconds;
            while (true)
            {
                if (condition())
                {
                    return true;
                }
                if (Engine.HasQuit || Time.s_unscaledTime >= end - 0.000001)
                {
                    return false;
                }
                Engine.RunFrame();
            }
        }

        public static bool HasQuit
        {
            get { return Engine.HasQuit; }
        }

        // ---- fields, as a scene file sets them ----

        /// <summary>Sets a field of any visibility, searched up the base classes; arrays and lists convert into each other.</summary>
        public static void SetField(object target, string fieldName, object value)
        {
            FieldInfo field = FindField(target, fieldName);
            field.SetValue(target, ConvertValue(value, field.FieldType));
        }

        public static T GetField<T>(object target, string fieldName)
        {
            return (T)FindField(target, fieldName).GetValue(target);
        }

        private static FieldInfo FindField(object target, string fieldName)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(fieldName, AnyInstance);
                if (field != null)
                {
                    return field;
                }
            }
            throw new ArgumentException("No field '" + fieldName + "' on " + target.GetType().FullName);
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsArray && value is IEnumerable items)
            {
                Type elementType = type.GetElementType();
                List<object> converted = new List<object>();
                foreach (object item in items)
                {
                    converted.Add(ConvertValue(item, elementType));
                }
                Array array = Array.CreateInstance(elementType, converted.Count);
                for (int i = 0; i < converted.Count; i++)
                {
                    array.SetValue(converted[i], i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable listItems)
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in listItems)
                {
                    list.Add(ConvertValue(item, elementType));
                }
                return list;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new ArgumentException("Cannot set a " + type.FullName + " field from a " + value.GetType().FullName);
        }

        // ---- input ----

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>Presses over the topmost collider at the point (through Camera.main) and sends it OnMouseDown.</summary>
        private static void MouseDown(Vector2 screenPosition)
        {
            MouseMove(screenPosition);
            Input.MouseButton(0, true);
            s_mouseDownTarget = PickAt(screenPosition);
            Messages.SendToGameObject(s_mouseDownTarget, "OnMouseDown");
        }

        /// <summary>Sends OnMouseUp to the object that got the press, and OnMouseUpAsButton if released over it.</summary>
        private static void MouseUp(Vector2 screenPosition)
        {
            MouseMove(screenPosition);
            Input.MouseButton(0, false);
            GameObject target = s_mouseDownTarget;
            s_mouseDownTarget = null;
            if (target != null)
            {
                Messages.SendToGameObject(target, "OnMouseUp");
                if (PickAt(screenPosition) == target)
                {
                    Messages.SendToGameObject(target, "OnMouseUpAsButton");
                }
            }
        }

        public static void MouseClick(Vector2 screenPosition)
        {
            MouseDown(screenPosition);
            MouseUp(screenPosition);
        }

        /// <summary>Moves the mouse; entering or leaving a collider sends OnMouseEnter / OnMouseExit.</summary>
        public static void MouseMove(Vector2 screenPosition)
        {
            Input.s_mousePosition = screenPosition;
            GameObject over = PickAt(screenPosition);
            if (over == s_hovered)
            {
                return;
            }
            GameObject left = s_hovered;
            s_hovered = over;
            if (left != null)
            {
                Messages.SendToGameObject(left, "OnMouseExit");
            }
            if (over != null)
            {
                Messages.SendToGameObject(over, "OnMouseEnter");
            }
        }

        /// <summary>Sends OnMouseDown to the object directly, with the mouse at its screen point.</summary>
        public static void MouseDownOn(GameObject go)
        {
            Camera camera = Camera.main;
            Vector3 at = go.transform.position;
            Input.s_mousePosition = camera != null ? camera.WorldToScreenPoint(at) : at;
            Input.MouseButton(0, true);
            s_mouseDownTarget = go;
            Messages.SendToGameObject(go, "OnMouseDown");
        }

        private static GameObject PickAt(Vector2 screenPosition)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Collider2D hit = TriggerWorld.Pick(camera.ScreenToWorldPoint(screenPosition));
            return hit != null ? hit.gameObject : null;
        }

        /// <summary>
        /// Sends a pointer event as the event system would: to the handlers on the nearest object,
        /// from the target up its parents, that has one (Enter/Exit go to every level). Buttons and
        /// toggles handle clicks themselves.
        /// </summary>
        public static void Pointer(GameObject target, PointerEvent kind, Vector2 position = default)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            PointerEventData data = new PointerEventData
            {
                position = position
            };
            Input.s_mousePosition = position;
            switch (kind)
            {
                case PointerEvent.Enter:
                    Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(data), true);
                    break;
                case PointerEvent.Exit:
                    Execute<IPointerExitHandler>(target, h => h.OnPointerExit(data), true);
                    break;
                case PointerEvent.Down:
                    Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data), false);
                    break;
                case PointerEvent.Up:
                    Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data), false);
                    break;
                case PointerEvent.Click:
                    Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data), false);
                    break;
                case PointerEvent.BeginDrag:
                    Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(data), false);
                    break;
                case PointerEvent.Drag:
                    Execute<IDragHandler>(target, h => h.OnDrag(data), false);
                    break;
                case PointerEvent.EndDrag:
                    Execute<IEndDragHandler>(target, h => h.OnEndDrag(data), false);
                    break;
            }
        }

        private static void Execute<T>(GameObject target, Action<T> call, bool everyLevel)
        {
            for (Transform t = target.transform; t != null; t = t._parent)
            {
                List<Component> handlers = new List<Component>();
                foreach (Component c in t.gameObject._components)
                {
                    if (c is T && c.IsAlive && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        handlers.Add(c);
                    }
                }
                foreach (Component handler in handlers)
                {
                    try
                    {
                        call((T)(object)handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, handler);
                    }
                }
                if (handlers.Count > 0 && !everyLevel)
                {
                    return;
                }
            }
        }

        /// <summary>During the next OnGUI pass, GUILayout.Button with this text returns true once.</summary>
        public static void ClickGUIButton(string text)
        {
            GUILayout.Click(text);
        }

        /// <summary>The display size Screen.currentResolution reports (1920x1080 after Reset).</summary>
        public static void SetDisplay(int width, int height)
        {
            Screen.s_display = new Resolution { width = width, height = height };
        }

        /// <summary>Sends OnApplicationFocus(hasFocus) to every active and enabled script.</summary>
        public static void Focus(bool hasFocus)
        {
            Engine.SendToActive("OnApplicationFocus", hasFocus);
        }

        // ---- editor gizmos and what the host records ----

        /// <summary>An editor gizmo pass: clears the records, then calls OnDrawGizmos on every active script.</summary>
        public static void DrawGizmos()
        {
            UnityEngine.Gizmos.s_records.Clear();
            UnityEngine.Gizmos.s_inPass = true;
            try
            {
                foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
                {
                    if (mb.IsAlive && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        UnityEngine.Gizmos.color = Color.white;
                        Messages.Send(mb, "OnDrawGizmos");
                    }
                }
            }
            finally
            {
                UnityEngine.Gizmos.s_inPass = false;
            }
        }

        /// <summary>What the last gizmo pass drew, plus Debug.DrawLine calls since.</summary>
        public static IReadOnlyList<GizmoRecord> Gizmos
        {
            get { return UnityEngine.Gizmos.s_records.AsReadOnly(); }
        }

        /// <summary>Messages of Debug.LogError and Debug.LogException, and exceptions caught in scripts.</summary>
        public static IReadOnlyList<string> Errors
        {
            get { return Debug.s_errors.AsReadOnly(); }
        }

        /// <summary>The texture last set with Cursor.SetCursor; null for the system cursor.</summary>
        public static Texture2D CursorTexture
        {
            get { return Cursor.s_texture; }
        }

        /// <summary>
        /// Ends the run as leaving play mode in the editor does (scripts see editor mode while being
        /// destroyed), then clears all engine state.
        /// </summary>
        public static void Reset()
        {
            Engine.Editor = true;
            Engine.DestroyEverything();
            Engine.Playing = false;
            Engine.HasQuit = false;
            Engine.FrameTime = 0.02f;
            SceneManager.ResetState();
            Time.ResetState();
            Input.ResetState();
            Screen.ResetState();
            AudioListener.ResetState();
            Cursor.ResetState();
            UnityEngine.Gizmos.ResetState();
            GUILayout.ResetState();
            TriggerWorld.Clear();
            Debug.ResetState();
            s_mouseDownTarget = null;
            s_hovered = null;
        }

        private static void RunRuntimeInitializers()
        {
            try
            {
                Assembly.Load("Assembly-CSharp");
            }
            catch (Exception)
            {
                // No game assembly next to this one: only the loaded assemblies are searched.
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string name = assembly.GetName().Name ?? "";
                if (assembly.IsDynamic || Array.Exists(SystemAssemblyPrefixes, p => name.StartsWith(p, StringComparison.Ordinal)))
                {
                    continue;
                }
                foreach (Type type in LoadableTypes(assembly))
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && method.GetParameters().Length == 0
                            && !method.ContainsGenericParameters)
                        {
                            try
                            {
                                method.Invoke(null, null);
                            }
                            catch (TargetInvocationException e)
                            {
                                Debug.LogException(e.InnerException ?? e);
                            }
                        }
                    }
                }
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }
    }
}
