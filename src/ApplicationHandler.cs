using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back-button stack. Each owner (the panel a listener belongs to) holds one listener at most,
/// and registering again moves it to the top. A back press, from the device back key (Escape) or
/// from InvokeBack, runs the newest listener whose owner is active; it stays in place while its owner
/// lives, so the next press runs it again. Listeners of inactive owners (panels and covers that hid
/// themselves) wait underneath; listeners of destroyed owners are dropped. Created on first use and
/// kept across scene loads.
/// </summary>
public class ApplicationHandler : MonoBehaviour
{
    private class BackPressListener
    {
        public Action onBack;
        public GameObject owner;
    }

    private static ApplicationHandler instance;

    private readonly List<BackPressListener> listeners = new List<BackPressListener>();
    private bool isAllowBack = true;

    private static ApplicationHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ApplicationHandler>();
                if (instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "ApplicationHandler";
                    instance = go.AddComponent<ApplicationHandler>();
                    DontDestroyOnLoad(instance);
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// While false, back presses do nothing (a busy cover is up).
    /// </summary>
    public static bool IsAllowBack
    {
        get => Instance.isAllowBack;
        set => Instance.isAllowBack = value;
    }

    public static void AddBackPressListenner(Action onBack, GameObject owner)
    {
        List<BackPressListener> stack = Instance.listeners;
        stack.RemoveAll(listener => listener.owner == owner);
        stack.Add(new BackPressListener { onBack = onBack, owner = owner });
    }

    public static void InvokeBack()
    {
        if (!IsAllowBack)
        {
            return;
        }

        List<BackPressListener> stack = Instance.listeners;
        for (int i = stack.Count - 1; i >= 0; i--)
        {
            BackPressListener listener = stack[i];
            if (listener.owner == null)
            {
                stack.RemoveAt(i);
            }
            else if (listener.owner.activeInHierarchy)
            {
                listener.onBack();
                return;
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InvokeBack();
        }
    }
}
