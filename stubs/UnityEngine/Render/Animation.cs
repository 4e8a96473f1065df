// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip and WrapMode (no animation data here): clips by name whose states keep speed and time, advanced each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        readonly float _length;
        // Host-side factory: a clip with a name and a length in seconds.
        public AnimationClip(string name, float length) { this.name = name; _length = length; }
        public float length { get { return _length; } }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Kept with the component that made it, so an Instantiate copy gets its own states.
        sealed class States
        {
            public object owner;
            public List<AnimationState> list = new List<AnimationState>();
        }

        States _states;
        public AnimationClip clip;
        public bool playAutomatically = true;

        List<AnimationState> List()
        {
            if (_states == null || !ReferenceEquals(_states.owner, this))
            {
                var s = new States { owner = this };
                if (_states != null)
                    foreach (AnimationState a in _states.list)
                        s.list.Add(new AnimationState { name = a.name, clip = a.clip, speed = a.speed, time = a.time, enabled = a.enabled, wrapMode = a.wrapMode });
                _states = s;
            }
            return _states.list;
        }

        public AnimationState this[string name]
        {
            get { return name == null ? null : List().Find(s => s.name == name); }
        }

        // Host-side (as in Unity): the scene's clips are added by name.
        public void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> list = List();
            list.RemoveAll(s => s.name == newName);
            list.Add(new AnimationState { name = newName, clip = clip });
        }

        public int GetClipCount() { return List().Count; }
        public IEnumerator GetEnumerator() { return List().GetEnumerator(); }

        public bool Play() { return clip != null && Play(clip.name); }

        // Stops the other states and plays this one from where its time stands.
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null) return false;
            foreach (AnimationState s in List())
                if (s != target) Halt(s);
            target.enabled = true;
            return true;
        }

        public void Stop(string name) { AnimationState s = this[name]; if (s != null) Halt(s); }
        public void Rewind() { foreach (AnimationState s in List()) s.time = 0f; }

        static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; }

        void Start() { if (playAutomatically) Play(); }

        // Loop wraps the time, ClampForever holds at the end, PingPong runs on, Default stops and rewinds at the end.
        void Update()
        {
            foreach (AnimationState s in List())
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                float len = s.length;
                if (s.time < len && s.time >= 0f) continue;
                if (s.wrapMode == WrapMode.Loop) { if (len > 0f) { s.time %= len; if (s.time < 0f) s.time += len; } }
                else if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, len);
                else if (s.wrapMode != WrapMode.PingPong) Halt(s);
            }
        }
    }
}
