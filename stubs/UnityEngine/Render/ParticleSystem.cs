// Stand-in for UnityEngine's ParticleSystem (nothing is drawn here): settings and a particle count as plain state.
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
        int _particleCount;

        public float duration { get { return _duration; } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public int particleCount { get { return _particleCount; } }

        /// <summary>
        /// Play, Pause and Simulate are empty here, unlike Unity's, which run or advance the
        /// particles.
        /// </summary>
        public void Play() { }
        public void Pause() { }
        public void Clear() { _particleCount = 0; }
        public void Simulate(float t) { }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { _particleCount++; }
    }
}
