// Stand-in for UnityEngine.ParticleSystem: no particles; playing state only.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
        public void Clear(bool withChildren = true) { }
    }
}
