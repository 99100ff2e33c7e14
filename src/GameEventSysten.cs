/*
 * Singleton wrapper around the EventSystem on the same GameObject. Awake must run first to store
 * the instance and the component, and DisableInTime turns input off and then calls EnableSystem by
 * name after that many seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameEventSysten : MonoBehaviour
{
    private static GameEventSysten instance;
	private static EventSystem eventSystem;

    public static GameEventSysten Instance {
        get { return instance; }
    }

    void Awake() {
        instance = this;
        eventSystem = this.GetComponent<EventSystem>();
    }

    public void Enable(bool isEnable) {
        eventSystem.enabled = isEnable;
    }

    public void DisableInTime(int time) {
        Enable(false);
        Invoke("EnableSystem", time);
    }

    private void EnableSystem() {
        Enable(true);
    }
}
