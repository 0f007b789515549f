// Stand-in for UnityEngine.Animator, Animation and AnimationState: no clips run; the state played is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        /// <summary>Stand-in only: the name of the state last given to Play (null before).</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CurrentState = stateName;
        }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The state of the clip with this name (made on first use: clips are missing art).</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }
}
