// Stand-in for the Unity engine: Debug, logging to the console (errors to stderr) and debug lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        internal static readonly List<string> s_logs = new List<string>();
        internal static readonly List<string> s_errors = new List<string>();

        public static void Log(object message)
        {
            Write("", message, null);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message, null);
        }

        public static void LogError(object message)
        {
            WriteError(Text(message), null);
        }

        public static void LogError(object message, Object context)
        {
            WriteError(Text(message), context);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            string line = exception.GetType().FullName + ": " + exception.Message;
            s_logs.Add(line);
            s_errors.Add(line);
            Console.Error.WriteLine(exception + Context(context));
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
            DrawLine(start, end, Color.white);
        }

        /// <summary>
        /// The duration is ignored, and the line is only added to Gizmos.s_records, whereas Unity
        /// draws it in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
            Gizmos.s_records.Add(new GizmoRecord("DebugLine", start, end, Vector3.zero, 0f, color));
        }

        private static void Write(string prefix, object message, Object context)
        {
            string line = prefix + Text(message);
            s_logs.Add(line);
            Console.WriteLine(line + Context(context));
        }

        private static void WriteError(string line, Object context)
        {
            s_logs.Add(line);
            s_errors.Add(line);
            Console.Error.WriteLine("Error: " + line + Context(context));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static string Context(Object context)
        {
            return ReferenceEquals(context, null) ? "" : " (" + context.name + ")";
        }

        internal static void ResetState()
        {
            s_logs.Clear();
            s_errors.Clear();
        }
    }
}
