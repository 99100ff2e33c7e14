/*
 * Uses the same scheme for a UI SkeletonGraphic. Play methods set an animation on track 0 of the
 * graphic's AnimationState and attach Entry_Event to the returned TrackEntry. Entry_Event maps
 * Spine events named "1", "2" and "3" to their UnityEvents and any other name to otherEvent.
 * Nothing is cached, so every method reads skeletonAnimation.AnimationState when it is called.
 * Update runs a timer that PlayDefinedDefaultAnimation resets and fires each listAnimEvent entry
 * once its trigger time has passed.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class SpineUIEffectAnimEventTrigger : MonoBehaviour
{
    /// <summary>
    /// Holds a SkeletonGraphic, and every animation call goes through its AnimationState.
    /// </summary>
    [SerializeField] private SkeletonGraphic skeletonAnimation;

    [SerializeField] private UnityEvent eventName1;
    [SerializeField] private UnityEvent eventName2;
    [SerializeField] private UnityEvent eventName3;
    [SerializeField] private UnityEvent otherEvent;
    [Header("Define anim with events")]
    [SerializeField] private string defaultAnim;
    /// <summary>
    /// Each entry fires at most once, because Update sets isTriggered after invoking it and skips
    /// entries already flagged.
    /// </summary>
    [SerializeField] private SpineAnimEventStruct[] listAnimEvent;
    private float elapsed = 0;
    private bool isInited = false;


    /// <summary>
    /// Only toggles activation, since there is no state to cache here.
    /// </summary>
    public void Init(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Init(Transform parent, bool active)
    {
        // Keeps the world position while reparenting.
        transform.SetParent(parent);
        gameObject.SetActive(active);
    }

    public Vector3 position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    public Vector3 localScale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }

    public bool IsActive
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetAnimation(bool active, string animationName = "animation", bool loop = false)
    {
        if (active)
        {
            gameObject.SetActive(true);
        }
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop: loop);
        // The handler is bound to this TrackEntry only, so events from other animations do not
        // reach Entry_Event through this subscription.
        trackEntry.Event += Entry_Event;
    }

    public void SetAnimationWithoutAnimState(bool active, string animationName = "animation", bool loop = false)
    {
        if (active)
        {
            gameObject.SetActive(true);
        }
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop: loop);
        trackEntry.Event += Entry_Event;
    }

    public void SetAnimation(string animationName = "animation", bool loop = false)
    {
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop: loop);
        trackEntry.Event += Entry_Event;
    }

    private void Entry_Event(TrackEntry trackEntry, Spine.Event e)
    {
        switch (e.data.name)
        {
            case "1":
                eventName1.Invoke();
                break;
            case "2":
                eventName2.Invoke();
                break;
            case "3":
                eventName3.Invoke();
                break;
            default:
                otherEvent.Invoke();
                break;
        }
    }

    public TrackEntry SetTrackEntryAnimation(bool active, string animationName = "animation", bool loop = false)
    {
        if (active)
        {
            gameObject.SetActive(true);
        }
        // Returns the entry without attaching Entry_Event, so its events skip the UnityEvents
        // unless the caller subscribes.
        return skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop: loop);
    }

    public float GetTrackTime()
    {
        // If track 0 is empty, GetCurrent returns null and reading TrackTime throws.
        return skeletonAnimation.AnimationState.GetCurrent(0).TrackTime;
    }

    public void SetSkeletonDataAsset(SkeletonDataAsset dataAsset)
    {
        skeletonAnimation.skeletonDataAsset = dataAsset;
        // Initialize(true) rebuilds the skeleton from the newly assigned asset.
        skeletonAnimation.Initialize(true);
    }

    public SkeletonDataAsset UsingData()
    {
        return skeletonAnimation.SkeletonDataAsset;
    }

    public void PlayDefinedDefaultAnimation(bool isActiveWhenPlay = true, bool isLoop = false)
    {
        if (isActiveWhenPlay)
        {
            gameObject.SetActive(true);
        }
        // Restarting elapsed here times the list from this play, but entries already flagged stay
        // skipped.
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, defaultAnim, isLoop);
        trackEntry.Event += Entry_Event;
        elapsed = 0;//reset time 
    }

    public void PlayDefinedDefaultAnimation()
    {
        gameObject.SetActive(true);
        Spine.TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, defaultAnim, false);
        trackEntry.Event += Entry_Event;
        elapsed = 0;//reset time
    }

    private void Update()
    {
        // Elapsed keeps counting while the object is active and enabled, even before any animation
        // plays, because Update runs either way.
        elapsed += Time.deltaTime;
        for (int i = 0; i < listAnimEvent.Length; i++)
        {
            if (!listAnimEvent[i].isTriggered)
            {
                // With timeTrigger 0 the entry fires on the first frame, since any positive
                // deltaTime pushes elapsed above 0.
                if (elapsed > listAnimEvent[i].timeTrigger)
                {
                    listAnimEvent[i].unityEvent.Invoke();
                    listAnimEvent[i].isTriggered = true;
                }
            }
        }
    }

    public void ClearTracks()
    {
        // Empties every track, so GetTrackTime fails until a new animation is set.
        skeletonAnimation.AnimationState.ClearTracks();
    }

}
