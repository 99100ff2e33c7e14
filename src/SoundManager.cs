/*
 * Plays the game's music and sound effects through one component reached via Instance, which finds
 * an existing SoundManager or creates one on a new persistent GameObject. The mute flags are
 * static. CheckForInit reads them once from the player settings, and the two toggle methods write
 * them back and raise the static onToggleMusic and onToggleSound events. Scene music runs on its
 * own looping source and is chosen by scene name on each single scene load. Effects are loaded
 * from Resources by enum name, cached in static dictionaries and played on pooled AudioSources
 * that grow on demand.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
                if (instance == null)
                {
                    var go = new GameObject();
                    go.name = "SoundManager - Singleton";
                    instance = go.AddComponent<SoundManager>();
                    // Only a manager created here is kept across scene loads by this call; one
                    // found in a scene is returned as it is.
                    DontDestroyOnLoad(instance);
                }
            }
            return instance;
        }
    }

    private const string SFX_UI_PATH = "SoundAndMusic/SfxUI/";
    private const string SFX_CHARACTER_PATH = "SoundAndMusic/Character/";
    private const string SFX_ENEMY_PATH = "SoundAndMusic/SfxEnemy/";
    private const string MUSIC_MENU_PATH = "SoundAndMusic/MenuMusic/";
    private const string MUSIC_GAMEPLAY_PATH = "SoundAndMusic/GameplayMusic/";
    private const string SFX_GAMEPLAY_PATH = "SoundAndMusic/SfxGameplay/";


    /// <summary>
    /// Per instance, as the sources are components of this object and go when it is destroyed.
    /// </summary>
    List<AudioSource> audioSourcePool = new List<AudioSource>();

    /// <summary>
    /// Both events start with an empty handler, so Invoke in the toggle methods works even with no
    /// subscribers.
    /// </summary>
    public static Action<bool> onToggleMusic = (a) => { };
    public static Action<bool> onToggleSound = (a) => { };

    /// <summary>
    /// Because this flag is static and never reset, the settings are read at most once per run,
    /// even when the manager is destroyed and recreated.
    /// </summary>
    static bool isInited;
    static bool isMuteSound;
    static bool isMuteMusic;

    /// <summary>
    /// Static caches keyed by enum value and shared by all instances; clips stay cached after a
    /// manager is destroyed.
    /// </summary>
    static Dictionary<SfxUI, AudioClip> dictAudioClipUI = new Dictionary<SfxUI, AudioClip>();
    static Dictionary<SfxCharacter, AudioClip> dictAudioClipCharacter = new Dictionary<SfxCharacter, AudioClip>();
    static Dictionary<SfxGameplay, AudioClip> dictAudioClipGameplay = new Dictionary<SfxGameplay, AudioClip>();
    static Dictionary<SfxEnemy, AudioClip> dictAudioClipEnemy = new Dictionary<SfxEnemy, AudioClip>();

    AudioSource sceneMusic;
    AudioSource oneshotSource;

    public static bool IsMuteSound => isMuteSound;
    public static bool IsMuteMusic => isMuteMusic;

    void Awake()
    {
        // Only the manager that Instance resolves to continues. Any other destroys its whole
        // GameObject and returns before it adds sources or subscribes to events.
        if (Instance != null && Instance.GetInstanceID() != GetInstanceID())
        {
            Destroy(gameObject);
            return;
        }

        sceneMusic = gameObject.AddComponent<AudioSource>();
        sceneMusic.loop = true;
        sceneMusic.playOnAwake = false;

        oneshotSource = gameObject.AddComponent<AudioSource>();
        oneshotSource.loop = false;
        oneshotSource.playOnAwake = false;

        // OnDestroy removes both handlers; otherwise the static event and sceneLoaded would keep
        // calling a destroyed component.
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        onToggleMusic += OnToggleMusic;

        // Starts music for the scene that is active when the manager wakes. PlayMusic calls
        // CheckForInit itself, so the mute flag is loaded here even though the CheckForInit below
        // runs later.
        PlaySceneMusic(SceneManager.GetActiveScene().name);

        CheckForInit();
    }

    private void OnDestroy()
    {
        // Clearing the static field lets the next Instance access find or create a manager instead
        // of returning the destroyed one.
        instance = null;

        SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        onToggleMusic -= OnToggleMusic;
    }

    /// <summary>
    /// The parameter shadows the static field and carries the new value. Unmuting reloads music for
    /// the active scene, so in Gameplay a different random track may be picked.
    /// </summary>
    private void OnToggleMusic(bool isMuteMusic)
    {
        if (isMuteMusic) // Stop play music
        {
            if (sceneMusic.isPlaying)
            {
                sceneMusic.Stop();
            }
        }
        else // Start play current scene music
        { 
            PlaySceneMusic(SceneManager.GetActiveScene().name);
        }
    }

    private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        // Additive loads leave the current music alone; only a Single load switches it.
        if(loadSceneMode != LoadSceneMode.Single)
        {
            return;
        }

        PlaySceneMusic(scene.name);
    }
    public void PlaySceneMusic(string sceneName)
    {
        if (sceneMusic.isPlaying)
        {
            sceneMusic.Stop();
        }

        // Scene names other than Main and Gameplay leave the music stopped, and so does an empty
        // music folder. Main takes the first clip LoadAll returns. Gameplay picks uniformly, e.g.
        // among 4 clips an index from 0 to 3.
        switch (sceneName)
        {
            case "Main":
                var menuClip = Resources.LoadAll<AudioClip>(MUSIC_MENU_PATH);

                if(menuClip.Length > 0)
                {
                    sceneMusic.clip = menuClip[0];
                    PlayMusic(sceneMusic);
                }
                break;
            case "Gameplay":
                var gameplayClips = Resources.LoadAll<AudioClip>(MUSIC_GAMEPLAY_PATH);

                if (gameplayClips.Length > 0)
                {
                    sceneMusic.clip = gameplayClips[UnityEngine.Random.Range(0, gameplayClips.Length)];
                    PlayMusic(sceneMusic);
                }
                break;
        }
    }

    private static void Init()
    {
        isMuteSound = DataManager.Instance.PlayerSettingManager.IsMuteSound;
        isMuteMusic = DataManager.Instance.PlayerSettingManager.IsMuteMusic;
    }

    private static void CheckForInit()
    {
        if (!isInited)
        {
            isInited = true;
            Init();
        }
    }

    /// <summary>
    /// Reuses the first pooled source that is not playing; otherwise it adds a new source to this
    /// object, and the pool never shrinks. A looping character sound keeps its source busy until it
    /// is stopped.
    /// </summary>
    private AudioSource GetAvailableAudioSource()
    {
        for (int i = 0; i < audioSourcePool.Count; i++)
        {
            if (!audioSourcePool[i].isPlaying)
                return audioSourcePool[i];
        }

        var source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;

        audioSourcePool.Add(source);
        return source;
    }

    private AudioClip GetSfxUiAudioClip(SfxUI sfxUI)
    {
        if (!dictAudioClipUI.ContainsKey(sfxUI))
        {
            // The load path is the folder plus the enum member's name. A missing clip is not
            // cached, so each later call retries the load and throws again. The three methods
            // below follow the same pattern for their folders.
            AudioClip result = Resources.Load(SFX_UI_PATH + sfxUI) as AudioClip;

            if (result != null)
            {
                dictAudioClipUI[sfxUI] = result;
            }
            else
            {
                throw new System.ArgumentNullException(sfxUI.ToString());
            }
        }

        return dictAudioClipUI[sfxUI];
    }
    private AudioClip GetSfxCharacterAudioClip(SfxCharacter sfxCharacter)
    {
        if (!dictAudioClipCharacter.ContainsKey(sfxCharacter))
        {
            AudioClip result = Resources.Load(SFX_CHARACTER_PATH + sfxCharacter) as AudioClip;

            if (result != null)
            {
                dictAudioClipCharacter[sfxCharacter] = result;
            }
            else
            {
                throw new System.ArgumentNullException(sfxCharacter.ToString());
            }
        }

        return dictAudioClipCharacter[sfxCharacter];
    }

    private AudioClip GetSfxGameplayAudioClip(SfxGameplay sfxGameplay)
    {
        if (!dictAudioClipGameplay.ContainsKey(sfxGameplay))
        {
            AudioClip result = Resources.Load(SFX_GAMEPLAY_PATH + sfxGameplay) as AudioClip;

            if (result != null)
            {
                dictAudioClipGameplay[sfxGameplay] = result;
            }
            else
            {
                throw new System.ArgumentNullException(sfxGameplay.ToString());
            }
        }

        return dictAudioClipGameplay[sfxGameplay];
    }
    private AudioClip GetSfxEnemyAudioClip(SfxEnemy sfxEnemy)
    {
        if (!dictAudioClipEnemy.ContainsKey(sfxEnemy))
        {
            AudioClip result = Resources.Load(SFX_ENEMY_PATH + sfxEnemy) as AudioClip;

            if (result != null)
            {
                dictAudioClipEnemy[sfxEnemy] = result;
            }
            else
            {
                throw new System.ArgumentNullException(sfxEnemy.ToString());
            }
        }

        return dictAudioClipEnemy[sfxEnemy];
    }

    public static void PlaySound(AudioSource audioSource)
    {
        // Loads the mute flags first if nothing has yet, so this static helper also works before
        // any manager has woken.
        CheckForInit();
        if (isMuteSound) return;
        audioSource.Play();
    }

    public static void PlayMusic(AudioSource audioSource)
    {
        CheckForInit();
        if (isMuteMusic) return;
        audioSource.Play();
    }

    public static void StopSound(AudioSource audioSource)
    {
        audioSource.Stop();
    }

    public static void ToggleMusicSetting()
    {
        // Flips the flag, saves it to the player settings, then raises the event. The live
        // manager's OnToggleMusic then stops or restarts scene music from the new value.
        isMuteMusic = !isMuteMusic;
        DataManager.Instance.PlayerSettingManager.IsMuteMusic = isMuteMusic;
        onToggleMusic.Invoke(isMuteMusic);
    }
    /// <summary>
    /// Writes the new flag to the player settings, then tells listeners (an AudioPlayer stops its
    /// loop on mute). New sounds are blocked.
    /// </summary>
    public static void ToggleSoundSetting()
    {
        isMuteSound = !isMuteSound;
        DataManager.Instance.PlayerSettingManager.IsMuteSound = isMuteSound;
        onToggleSound.Invoke(isMuteSound);
    }

    public void PlaySfxUI(SfxUI sfxUi)
    {
        // Returning here avoids taking a pool source and loading the clip while muted. PlaySound
        // checks the flag again after CheckForInit.
        if (isMuteSound) return;

        AudioSource audioSource = GetAvailableAudioSource();

        if(audioSource == null)
        {
            Debug.LogError("Cannot get an available AudioSource");
            return;
        }

        audioSource.clip = GetSfxUiAudioClip(sfxUi);
        PlaySound(audioSource);
    }

    public void PlaySfxCharacter(SfxCharacter sfxCharacter, bool isLoop = false)
    {
        if (isMuteSound) return;

        AudioSource audioSource = GetAvailableAudioSource();

        if (audioSource == null)
        {
            Debug.LogError("Cannot get an available AudioSource");
            return;
        }

        audioSource.clip = GetSfxCharacterAudioClip(sfxCharacter);
        // With isLoop true, the clip repeats on this source until the source is stopped.
        audioSource.loop = isLoop;
        PlaySound(audioSource);
    }

    public void PlaySfxGameplay(SfxGameplay sfxGameplay)
    {
        if (isMuteSound) return;

        AudioSource audioSource = GetAvailableAudioSource();

        if (audioSource == null)
        {
            Debug.LogError("Cannot get an available AudioSource");
            return;
        }

        audioSource.clip = GetSfxGameplayAudioClip(sfxGameplay);
        PlaySound(audioSource);
    }

    public void PlaySfxEnemy(SfxEnemy sfxEnemy)
    {
        if (isMuteSound) return;

        AudioSource audioSource = GetAvailableAudioSource();

        if (audioSource == null)
        {
            Debug.LogError("Cannot get an available AudioSource");
            return;
        }

        audioSource.clip = GetSfxEnemyAudioClip(sfxEnemy);
        PlaySound(audioSource);
    }

    public void StopSceneMusic()
    {
        if (sceneMusic.isPlaying)
        {
            sceneMusic.Stop();
        }
    }

    /// <summary>
    /// Unlike the other play methods, this overload checks neither mute flag, so it plays even when
    /// sound is muted.
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        AudioSource audioSource = GetAvailableAudioSource();

        if(audioSource != null)
        {
            audioSource.clip = audioClip;
            audioSource.Play();
        }
    }

    public void PlayOneShot(AudioClip audioClip)
    {
        if (isMuteSound) return;
        // PlayOneShot layers clips on the one dedicated source without changing that source's
        // clip. Several clips can overlap this way without taking pool sources.
        oneshotSource.PlayOneShot(audioClip);
    }
    /// <summary>
    /// Applies to the one-shot source and the current pool, not to scene music. Sources the pool
    /// adds later start at the default pitch of 1.
    /// </summary>
    public void SetPitch(float pitch)
    {
        oneshotSource.pitch = pitch;
        foreach (var audioSource in audioSourcePool)
        {
            audioSource.pitch = pitch;
        }
    }
}
