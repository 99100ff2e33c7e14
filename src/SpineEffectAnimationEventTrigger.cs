/*
 * Plays Spine animations on a SkeletonAnimation and turns their timeline events into UnityEvents
 * wired in the inspector. It also fires a list of time-based UnityEvents, timed from the last
 * default-animation start. Start calls Init to cache the AnimationState, and most play methods
 * then set track 0 through that cached state. Each play method attaches Entry_Event to the new
 * TrackEntry, and Entry_Event routes events by name. Update advances a shared elapsed timer and
 * fires each listAnimEvent entry once its time has passed.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class SpineEffectAnimationEventTrigger : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Init caches this from skeletonAnimation. SetAnimation, SetTrackEntryAnimation, GetTrackTime
    /// and the two-argument PlayDefinedDefaultAnimation read it, so Init (or Start) must run before
    /// them.
    /// </summary>
    private Spine.AnimationState animState;

    /// <summary>
    /// Entry_Event invokes this for Spine events named exactly "1". eventName2 and eventName3 match
    /// "2" and "3", and otherEvent takes every other name.
    /// </summary>
    [SerializeField] private UnityEvent eventName1;
    [SerializeField] private UnityEvent eventName2;
    [SerializeField] private UnityEvent eventName3;
    [SerializeField] private UnityEvent otherEvent;
    [Header("Define anim with events")]
    [SerializeField] private string defaultAnim;
    /// <summary>
    /// Update checks these time-triggered events. An entry fires once, and its isTriggered flag
    /// then stops it firing again.
    /// </summary>
    [SerializeField] private SpineAnimEventStruct[] listAnimEvent;
    /// <summary>
    /// Seconds added up in Update since the component started or since the last
    /// PlayDefinedDefaultAnimation reset.
    /// </summary>
    private float elapsed = 0;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        animState = skeletonAnimation.AnimationState;
    }

    public void Init(bool active)
    {
        animState = skeletonAnimation.AnimationState;
        gameObject.SetActive(active);
    }

    /// <summary>
    /// SetParent with no second argument keeps the world position, so the effect does not jump when
    /// it is reparented.
    /// </summary>
    public void Init(Transform parent, bool active)
    {
        transform.SetParent(parent);
        animState = skeletonAnimation.AnimationState;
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

    /// <summary>
    /// True only when this object and all its parents are active.
    /// </summary>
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
        Spine.TrackEntry trackEntry = animState.SetAnimation(0, animationName, loop: loop);
        // The handler is bound to this TrackEntry alone, so only events from this animation reach
        // Entry_Event. With loop true it stays attached across repeats.
        trackEntry.Event += Entry_Event;
    }

    /// <summary>
    /// Reads the AnimationState from skeletonAnimation on each call instead of the cached field, so
    /// it works even if Init has not run.
    /// </summary>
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
        Spine.TrackEntry trackEntry = animState.SetAnimation(0, animationName, loop: loop);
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

    /// <summary>
    /// Unlike the other play methods, this one does not attach Entry_Event. The caller gets the
    /// entry and can attach its own handlers.
    /// </summary>
    public TrackEntry SetTrackEntryAnimation(bool active, string animationName = "animation", bool loop = false)
    {
        if (active)
        {
            gameObject.SetActive(true);
        }
        return animState.SetAnimation(0, animationName, loop: loop);
    }

    public float GetTrackTime()
    {
        // GetCurrent returns null when track 0 is empty, so call this only while an animation is
        // set.
        return animState.GetCurrent(0).TrackTime;
    }

    public void SetSkeletonDataAsset(SkeletonDataAsset dataAsset)
    {
        skeletonAnimation.skeletonDataAsset = dataAsset;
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
        // Restarting the timer moves the Update schedule to this play. Entries already flagged as
        // triggered are still skipped.
        Spine.TrackEntry trackEntry = animState.SetAnimation(0, defaultAnim, isLoop);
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
        elapsed += Time.deltaTime;
        for (int i = 0; i < listAnimEvent.Length; i++)
        {
            if (!listAnimEvent[i].isTriggered)
            {
                // The comparison is strict. With timeTrigger 0.25 and 0.1-second frames, elapsed
                // goes 0.1, 0.2, 0.3, so the event fires on the third frame.
                if (elapsed > listAnimEvent[i].timeTrigger)
                {
                    listAnimEvent[i].unityEvent.Invoke();
                    listAnimEvent[i].isTriggered = true;
                }
            }
        }
    }

   
}
