// Stand-in for UnityEngine's Application, Input, KeyCode and Debug (engine not available here): paths and keys come from the Host, log lines go to Host.Log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Host.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Input
    {
        private static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        internal static void Queue(KeyCode key, bool down)
        {
            queued.Add(new KeyValuePair<KeyCode, bool>(key, down));
        }

        // Key changes set since the last frame become this frame's edges (a press and release both count).
        internal static void BeginFrame()
        {
            pressed.Clear();
            released.Clear();
            foreach (KeyValuePair<KeyCode, bool> change in queued)
            {
                if (change.Value && held.Add(change.Key))
                {
                    pressed.Add(change.Key);
                }
                else if (!change.Value && held.Remove(change.Key))
                {
                    released.Add(change.Key);
                }
            }
            queued.Clear();
        }

        internal static void ResetState()
        {
            queued.Clear();
            held.Clear();
            pressed.Clear();
            released.Clear();
        }
    }

    // Unity's key codes (a subset, with Unity's values).
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        U = 117
    }

    // Lines: the message for Log, "Error: ..." for errors, "Exception: ..." for exceptions.
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Write(Text(message));
        }

        public static void LogError(object message)
        {
            Host.Write("Error: " + Text(message));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Host.Write("Exception: " + exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
