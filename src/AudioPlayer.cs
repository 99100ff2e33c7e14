using UnityEngine;
using DG.Tweening;

/// <summary>
/// This class is attached to an audio source as a container.
/// It plays and stops the sound through SoundManager and stops it when sound is muted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class AudioPlayer : MonoBehaviour
{
    // ============ FIELDS =====================    
    [SerializeField] private AudioSource audioSource;

    /// <summary>
    /// Subscribes on enable and unsubscribes in OnDisable, so it hears mute toggles while enabled.
    /// </summary>
    private void OnEnable()
    {
        SoundManager.onToggleSound += OnToggleSound;
    }

    /// <summary>
    /// A Property that allows you to adjust the volume of the audioclip from SoundManager class
    /// </summary>
    public float Volume
    {
        get
        {
            return audioSource.volume;
        }
        set
        {
            audioSource.volume = value;
        }
    }

    void OnToggleSound(bool isMuteSound)
    {
        // Muting stops playback; unmuting does not restart it.
        if (isMuteSound)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
        else
        {
        }
    }

    private void OnDisable()
    {
        SoundManager.onToggleSound -= OnToggleSound;
    }

    /// <summary>
    /// Play the associated audio clip
    /// </summary>
    public void Play()
    {
        SoundManager.PlaySound(audioSource);
    }

    /// <summary>
    /// End the associated audio clip
    /// </summary>    
    public void Stop()
    {
        SoundManager.StopSound(audioSource);
    }

    /// <summary>
    /// Fade the volume with DoTween
    /// </summary>
    public void DoTweenVolume(float from, float to, float duration)
    {
        // Setting the start volume first keeps the fade from jumping from the current level.
        audioSource.volume = from;
        audioSource.DOFade(to, duration);
    }
}
