// Stand-in for the Unity engine: UnityEngine.Debug, writing to the console and raising
// Application.logMessageReceived; the drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // The host runs as a release build.
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void DebugBreak()
        {
        }

        /// <summary>
        /// Only LogException passes a stack trace. Log, LogWarning and LogError give
        /// logMessageReceived an empty one, where Unity by default captures the calling script's
        /// stack.
        /// </summary>
        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
            }
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }
}
