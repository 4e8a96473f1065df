// Stand-in for UnityEngine's Animator (no animation data here): the state played and the parameters set are plain state; state lengths come from the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        // Kept with the component that made it, so an Instantiate copy starts its own set of parameters.
        sealed class Parameters
        {
            public object owner;
            public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        }

        Parameters _params;
        // Host-side: the state playing now (the scene's entry state until Play names one).
        public string currentState = "";
        // Host-side: clip length per state name, as the controller asset would give; 0 when not set.
        public Dictionary<string, float> stateLengths = new Dictionary<string, float>();

        Parameters Params()
        {
            if (_params == null || !ReferenceEquals(_params.owner, this))
            {
                var p = new Parameters { owner = this };
                if (_params != null) p.bools = new Dictionary<string, bool>(_params.bools);
                _params = p;
            }
            return _params;
        }

        public void Play(string stateName) { currentState = stateName; }
        public void SetBool(string name, bool value) { Params().bools[name] = value; }
        public bool GetBool(string name) { bool b; return Params().bools.TryGetValue(name, out b) && b; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len;
            stateLengths.TryGetValue(currentState ?? "", out len);
            return new AnimatorStateInfo { length = len };
        }
    }
}
