// Plain stand-in for the Unity engine (namespace UnityEngine): Animation with a state per clip name
// (a name not given before is a blank 1-second clip), and Animator parameters. Clip events are not
// emitted: the host sends those messages where a clip would. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float length = 1;
        public float speed = 1;
        public int layer;
        public float time;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = states.FirstOrDefault(s => s.name == name);
                if (state == null)
                {
                    state = new AnimationState { name = name };
                    states.Add(state);
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get { return states.Any(s => s.playing); }
        }

        /// <summary>
        /// Starts the clip from its beginning and stops the others on its layer.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState other in states)
                if (other.layer == state.layer)
                    other.playing = false;
            state.time = 0;
            state.playing = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState state = this[animation];
            if (!state.playing)
                state.time = 0;
            state.playing = true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
                state.playing = false;
        }

        public void Stop(string name)
        {
            this[name].playing = false;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in states.Where(s => s.playing))
            {
                state.time += deltaTime * Mathf.Abs(state.speed);
                if (state.time >= state.length)
                    state.playing = false;
            }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }
}
