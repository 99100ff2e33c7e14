// Stand-in for UnityEngine's AudioSource and AudioClip (engine not available here): no sound; a source plays for its clip's length in real (unscaled) time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        // Settable here (read-only in Unity): there is no sample data. Defaults to 0.
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;

        private bool playing;
        private float position;
        private readonly List<float> oneShotsLeft = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = System.Math.Clamp(value, 0f, 1f); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        // True from Play until Stop or the clip's end (never ends while looping), and while a
        // one-shot is still sounding.
        public bool isPlaying
        {
            get { return playing || oneShotsLeft.Count > 0; }
        }

        public void Play()
        {
            playing = m_Clip != null;
            position = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                oneShotsLeft.Add(clip.length);
            }
        }

        // Stops the clip and the one-shots.
        public void Stop()
        {
            playing = false;
            position = 0f;
            oneShotsLeft.Clear();
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            // No sound is made; only timing is kept. A clip lasts its length divided by |pitch| in
            // unscaled time, e.g. a 3-second clip at pitch 2 stops after 1.5 seconds.
            float step = Time.unscaledDeltaTime * System.Math.Abs(m_Pitch);
            if (playing)
            {
                position += step;
                float length = m_Clip != null ? m_Clip.length : 0f;
                if (m_Clip == null || (!m_Loop && position >= length))
                {
                    playing = false;
                    position = 0f;
                }
                else if (m_Loop && length > 0f)
                {
                    position %= length;
                }
            }
            // Each one-shot counts down its own length and is dropped once below zero, so
            // isPlaying stays true until the last one ends.
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= step;
                if (oneShotsLeft[i] < 0f)
                {
                    oneShotsLeft.RemoveAt(i);
                }
            }
        }
    }
}
