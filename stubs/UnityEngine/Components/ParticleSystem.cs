// Stand-in for Unity's ParticleSystem (headless player): stores what is set; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;
        int m_Count;

        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = Color.white;
        public float gravityModifier;
        public float playbackSpeed = 1f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public int maxParticles = 1000;
        public float time;
        public uint randomSeed;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && enableEmission; } }
        public int particleCount { get { return m_Count; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; ForChildren(withChildren, p => p.Play(false)); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; m_Count = 0; time = 0f; ForChildren(withChildren, p => p.Stop(false)); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (m_Playing) m_Paused = true; ForChildren(withChildren, p => p.Pause(false)); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_Count = 0; ForChildren(withChildren, p => p.Clear(false)); }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return m_Playing || m_Count > 0; }
        public void Emit(int count) { if (count > 0) m_Count = System.Math.Min(maxParticles, m_Count + count); }
        public void Simulate(float t) { time += t; }

        void ForChildren(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren || gameObject == null) return;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(p, this)) act(p);
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
