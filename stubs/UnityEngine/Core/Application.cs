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

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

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
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    // Lines: the message for Log, "Warning: ..." and "Error: ..." for the others, "Exception: ..." for exceptions.
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Write(Text(message));
        }

        public static void LogWarning(object message)
        {
            Host.Write("Warning: " + Text(message));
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
