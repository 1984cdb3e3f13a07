// Stand-in for Unity's Animator and animator controllers (UnityEngine), not Unity itself:
// parameters, and the layers of states, transitions and animation events that the host sets up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        internal string tag;

        public bool IsTag(string tag) => this.tag == tag;
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimatorState
    {
        public string name, tag;
        public float length;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        // Animation events: a normalized time and the function sent to the object's scripts.
        public List<(float time, string function)> events = new List<(float, string)>();

        public AnimatorState(string name, float length = 1, string tag = null)
        {
            this.name = name;
            this.length = length;
            this.tag = tag;
        }
    }

    public class AnimatorTransition
    {
        public AnimatorState from, to;
        public Func<bool> condition;
        public string trigger;
        public bool atEnd;

        /// <summary>
        /// From null is from any state; a trigger is used up by the transition; atEnd waits for the
        /// state's end.
        /// </summary>
        public AnimatorTransition(AnimatorState from, AnimatorState to, Func<bool> condition = null, string trigger = null, bool atEnd = false)
        {
            this.from = from;
            this.to = to;
            this.condition = condition;
            this.trigger = trigger;
            this.atEnd = atEnd;
        }
    }

    public class AnimatorLayer
    {
        public AnimatorState entry, state;
        public float time;
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }

    public class Animator : Behaviour
    {
        public List<AnimatorLayer> layers = new List<AnimatorLayer>();
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// Any name works here: setting one creates the parameter, and an unset one reads as 0 or
        /// false. Unity instead warns about a parameter its controller lacks.
        /// </summary>
        public int GetInteger(string name) => parameters.TryGetValue(name, out float value) ? (int)value : 0;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetInteger(name) != 0;
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => layerIndex < layers.Count ? Info(layers[layerIndex]) : default;

        static AnimatorStateInfo Info(AnimatorLayer layer) => new AnimatorStateInfo { normalizedTime = layer.time, tag = layer.state?.tag };

        internal void Step(float deltaTime)
        {
            for (int i = 0; i < layers.Count; i++)
            {
                AnimatorLayer layer = layers[i];
                if (layer.state == null)
                {
                    Enter(layer, i, layer.entry);
                }
                AnimatorTransition next = layer.transitions.FirstOrDefault(t => (t.from == null ? t.to != layer.state : t.from == layer.state)
                    && (!t.atEnd || layer.time >= 1) && (t.trigger == null || GetBool(t.trigger)) && (t.condition == null || t.condition()));
                if (next != null)
                {
                    if (next.trigger != null)
                    {
                        ResetTrigger(next.trigger);
                    }
                    layer.state.behaviours.ForEach(b => b.OnStateExit(this, Info(layer), i));
                    Enter(layer, i, next.to);
                }
                float before = layer.time;
                // States here play like clips that do not loop: time grows past 1, and each event
                // fires once per entry. Unity repeats a looping clip's events on every loop.
                layer.time += deltaTime / layer.state.length;
                foreach (var e in layer.state.events.Where(e => before < e.time && e.time <= layer.time))
                {
                    gameObject.SendMessage(e.function);
                }
                layer.state.behaviours.ForEach(b => b.OnStateUpdate(this, Info(layer), i));
            }
        }

        void Enter(AnimatorLayer layer, int index, AnimatorState state)
        {
            layer.state = state;
            layer.time = 0;
            state.behaviours.ForEach(b => b.OnStateEnter(this, Info(layer), index));
        }
    }
}
