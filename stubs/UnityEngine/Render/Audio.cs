// Stand-in for UnityEngine's AudioSource and AudioClip (no sound here): playing is a flag and a clock; a non-looping source stops after its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float _length;
        // Host-side factory: a silent clip with a name and a length in seconds.
        public AudioClip(string name, float length) { this.name = name; _length = length; }
        public float length { get { return _length; } }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> s_started = new List<AudioSource>();

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        bool _playing;

        public bool isPlaying { get { return _playing; } }

        // Host-side: every live source playing now, in the order they started.
        public static List<AudioSource> GetPlaying()
        {
            s_started.RemoveAll(s => s == null || !s._playing);
            return new List<AudioSource>(s_started);
        }

        public void Play()
        {
            time = 0f;
            _playing = clip != null;
            if (_playing && !s_started.Contains(this)) s_started.Add(this);
        }

        // Like Unity: a temporary "One shot audio" object plays the clip and is destroyed after its length.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip.length);
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { _playing = false; }

        // Sound ignores Time.timeScale in Unity, so the clock runs on unscaled time.
        void Update()
        {
            if (!_playing) return;
            if (!s_started.Contains(this)) s_started.Add(this);
            time += Time.unscaledDeltaTime;
            float len = clip != null ? clip.length : 0f;
            if (time < len) return;
            if (loop && len > 0f) time %= len;
            else { _playing = false; time = 0f; }
        }
    }
}
