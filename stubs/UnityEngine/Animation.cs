// Stand-in for the Unity engine's animation (Animator, AnimatorStateInfo, AnimationClip): a plain replacement
// written from what the game's scripts call, so the game's logic can run without the engine. An Animator here
// is a set of named states; the playing state's clip time advances each frame and its clip events reach the
// Animator's GameObject through SendMessage. AddState, AddTrigger and CurrentState are the stand-in's own
// API for building scenes and checking results.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Stand-in: an event that calls functionName when the clip time passes time.</summary>
        public sealed class ClipEvent
        {
            public readonly float time;
            public readonly string functionName;

            public ClipEvent(float time, string functionName)
            {
                this.time = time;
                this.functionName = functionName;
            }
        }

        public float length { get; set; }

        /// <summary>Stand-in: the clip's events, earliest first.</summary>
        public readonly List<ClipEvent> events = new List<ClipEvent>();

        /// <summary>Stand-in: adds an event at this time (seconds into the clip).</summary>
        public void AddEvent(float time, string functionName)
        {
            int index = events.FindLastIndex(e => e.time <= time) + 1;
            events.Insert(index, new ClipEvent(time, functionName));
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name) =>
            stateName != null && (name == stateName || name == "Base Layer." + stateName);
    }

    public class Animator : Behaviour
    {
        private sealed class State
        {
            public string name;
            public AnimationClip clip;
        }

        private sealed class TriggerLink
        {
            public string trigger;
            public string state;
        }

        private List<State> states = new List<State>();
        private List<TriggerLink> triggerLinks = new List<TriggerLink>();
        private string startState;
        private float playbackSpeed = 1f;

        [NonSerialized] private string currentState;
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool enteredState = true;
        [NonSerialized] private int playCount;

        public float speed
        {
            get => playbackSpeed;
            set => playbackSpeed = value;
        }

        /// <summary>
        /// Stand-in: the playing state (null until one is set or played); setting it makes that the start state,
        /// which copies made by Instantiate begin in, and plays it from 0.
        /// </summary>
        public string CurrentState
        {
            get => currentState ?? startState;
            set
            {
                startState = value;
                Enter(value, 0f);
            }
        }

        /// <summary>Stand-in: declares a state and the clip it plays.</summary>
        public void AddState(string stateName, AnimationClip clip = null)
        {
            states.RemoveAll(s => s.name == stateName);
            states.Add(new State { name = stateName, clip = clip });
        }

        /// <summary>Stand-in: SetTrigger(trigger) will play stateName from its start.</summary>
        public void AddTrigger(string trigger, string stateName)
        {
            triggerLinks.RemoveAll(l => l.trigger == trigger);
            triggerLinks.Add(new TriggerLink { trigger = trigger, state = stateName });
        }

        /// <summary>Plays the state from its start, unless it is already playing.</summary>
        public void Play(string stateName)
        {
            if (stateName != CurrentState)
            {
                Enter(stateName, 0f);
            }
        }

        public void Play(string stateName, int layer) => Play(stateName);

        public void Play(string stateName, int layer, float normalizedTime) =>
            Enter(stateName, normalizedTime * LengthOf(stateName));

        public void SetTrigger(string name)
        {
            TriggerLink link = triggerLinks.Find(l => l.trigger == name);
            if (link != null)
            {
                Enter(link.state, 0f);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(CurrentState);
        }

        /// <summary>Moves every playing animator on; called by the frame loop after Update.</summary>
        internal static void AdvanceAll(float deltaTime)
        {
            foreach (Component component in EngineState.components.ToArray())
            {
                if (component is Animator animator && animator.enabledState && !animator.isDestroyed)
                {
                    animator.Advance(deltaTime);
                }
            }
        }

        private void Advance(float deltaTime)
        {
            string state = CurrentState;
            if (state == null)
            {
                return;
            }
            float previous = stateTime;
            float next = previous + deltaTime * playbackSpeed;
            bool fromStart = enteredState;
            enteredState = false;
            stateTime = next;
            AnimationClip clip = states.Find(s => s.name == state)?.clip;
            if (clip == null)
            {
                return;
            }
            int play = playCount;
            foreach (AnimationClip.ClipEvent clipEvent in clip.events.ToArray())
            {
                bool passed = fromStart
                    ? clipEvent.time >= previous && clipEvent.time <= next
                    : clipEvent.time > previous && clipEvent.time <= next;
                if (!passed)
                {
                    continue;
                }
                if (gameObject.activeInHierarchy)
                {
                    gameObject.SendMessage(clipEvent.functionName);
                }
                if (play != playCount || isDestroyed)
                {
                    return;
                }
            }
        }

        private void Enter(string stateName, float time)
        {
            currentState = stateName;
            stateTime = time;
            enteredState = true;
            playCount++;
        }

        private float LengthOf(string stateName)
        {
            State state = states.Find(s => s.name == stateName);
            return state != null && state.clip != null ? state.clip.length : 0f;
        }
    }
}
