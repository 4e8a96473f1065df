// Stand-in for UnityEngine's ParticleSystem (nothing is drawn here): play/pause flags, settings and a particle count as plain state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct ShapeModule
        {
            readonly ParticleSystem _system;
            internal ShapeModule(ParticleSystem system) { _system = system; }
            public float radius { get { return _system._shapeRadius; } set { _system._shapeRadius = value; } }
        }

        public bool playOnAwake = true;
        public Color startColor = Color.white;
        float _duration = 5f;
        float _shapeRadius = 1f;
        bool _playing, _paused;
        int _particleCount;

        public float duration { get { return _duration; } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public bool isPlaying { get { return _playing; } }
        public bool isPaused { get { return _paused; } }
        public int particleCount { get { return _particleCount; } }

        public void Play() { _playing = true; _paused = false; }
        public void Pause() { _playing = false; _paused = true; }
        public void Clear() { _particleCount = 0; }
        // Like Unity, simulating leaves the system paused at that point.
        public void Simulate(float t) { _playing = false; _paused = true; }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { _particleCount++; }

        void OnEnable() { if (playOnAwake) Play(); }
    }
}
