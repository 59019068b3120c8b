// Stand-in for the Unity engine: AudioClip and AudioSource (state only; nothing is heard).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;

        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing, on;

        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;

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

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return isActiveAndEnabled && playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); }
        }

        // A source set to play on awake starts each time it becomes active and enabled, as in Unity.
        internal override void Refresh()
        {
            if (isActiveAndEnabled && !on && playOnAwake)
                Play();
            on = isActiveAndEnabled;
        }

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// This stops as Stop does, while Unity keeps the playback position so UnPause resumes it.
        /// </summary>
        public void Pause()
        {
            playing = false;
        }

        /// <summary>
        /// Both PlayOneShot overloads do nothing here; Unity plays the clip once alongside the
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
