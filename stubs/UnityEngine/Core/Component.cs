// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not available here): message state, enabled, coroutines and Invoke by name.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal int awakeFrame;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.tf; } }

        internal virtual bool IsEnabledForMessages { get { return true; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }

        // Awake on the first activation, then OnEnable/OnDisable as active-and-enabled changes.
        internal void Sync()
        {
            if (destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                awakeFrame = Time.frameCount;
                Host.Call(this, "Awake");
                if (destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool want = active && awoken && IsEnabledForMessages;
            if (want && !enableSent)
            {
                enableSent = true;
                Host.Call(this, "OnEnable");
            }
            else if (!want && enableSent)
            {
                enableSent = false;
                Host.Call(this, "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (!(go is null))
                {
                    Sync();
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !(go is null) && go.activeInHierarchy; } }

        internal override bool IsEnabledForMessages { get { return isEnabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs at once up to the first yield, then on the frame loop.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Only the IEnumerator overload exists here; Unity can also start a coroutine by
            // method name.
            return Coroutines.Start(this, routine);
        }

        /// <summary>
        /// Stops only the coroutine started from this same enumerator; Unity also stops by
        /// Coroutine handle or by method name, and has a StopAllCoroutines that this class does not
        /// offer.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        // Calls the named method (any visibility, whole class hierarchy) after `time` seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }
    }
}
