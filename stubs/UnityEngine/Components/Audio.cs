// Stand-in for Unity's AudioSource and AudioListener (headless player): stores what is set; nothing is played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        public int priority = 128;
        public float panStereo;
        public float spatialBlend;
        public bool ignoreListenerPause;
        public bool ignoreListenerVolume;
        public bool bypassEffects;

        // The last clip given to PlayOneShot (nothing is heard; kept so that a test can see it).
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { m_Playing = clip != null; m_Paused = false; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0f; }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
