// Stand-in for UnityEngine's ScriptableObject (engine not available here): instances made by CreateInstance, by Resources from JSON, or by Instantiate.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        // Serialized fields get Unity's non-null defaults, then Awake and OnEnable run if declared.
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillNulls(so, 0);
            Host.Call(so, "Awake");
            Host.Call(so, "OnEnable");
            return so;
        }
    }
}
