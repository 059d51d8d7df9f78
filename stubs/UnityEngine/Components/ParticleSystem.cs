// Stand-in for Unity's ParticleSystem (headless player): nothing is drawn, so playing and stopping show nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
