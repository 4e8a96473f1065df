// Stand-in for UnityEngine.Audio.AudioMixer (no sound here): exposed parameters kept by name.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { _floats[name] = value; return true; }

        // False, with 0, for a parameter never set (Unity: not exposed).
        public bool GetFloat(string name, out float value) { return _floats.TryGetValue(name, out value); }
    }
}
