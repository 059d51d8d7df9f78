// Stand-in for Unity's AudioSource (headless player): stores what is set; nothing is played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public float time;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { m_Playing = clip != null; m_Paused = false; time = 0f; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0f; }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }
    }
}
