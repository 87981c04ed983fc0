// A stand-in for the Unity engine: the Animator with states, behaviours, transitions and events
// that the host gives it in code (placeholder clips of 1 s), Animation, and the NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;

        public float normalizedTime { get; internal set; }

        public bool IsTag(string tag) { return name == tag; }
        public bool IsName(string name) { return this.name == name; }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Each layer is in one state, entered by CrossFade, by a trigger of the state's name or by a bool;
    /// normalizedTime counts the seconds spent in it.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo> { { 0, new AnimatorStateInfo { name = "" } } };
        readonly List<(string state, StateMachineBehaviour behaviour)> behaviours = new List<(string, StateMachineBehaviour)>();
        readonly Dictionary<int, string> pending = new Dictionary<int, string>();
        readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        readonly Dictionary<string, string> boolTransitions = new Dictionary<string, string>();
        readonly List<(string state, float time, string method, int arg)> events = new List<(string, float, string, int)>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value && boolTransitions.TryGetValue(name, out string to)) CrossFade(to, 0);
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { CrossFade(name, 0); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }

        /// <summary>
        /// The state is entered at the animator's next update, as the last call before it asks.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = 0)
        {
            pending[layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layers.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo { name = "" };
        }

        /// <summary>
        /// Host: a StateMachineBehaviour on the named state.
        /// </summary>
        public void AddBehaviour(string state, StateMachineBehaviour behaviour) { behaviours.Add((state, behaviour)); }

        /// <summary>
        /// Host: the state to go to when from's clip ends.
        /// </summary>
        public void AddTransition(string from, string to) { transitions[from] = to; }

        /// <summary>
        /// Host: from any state into to when the bool parameter is set true.
        /// </summary>
        public void AddBoolTransition(string parameter, string to) { boolTransitions[parameter] = to; }

        /// <summary>
        /// Host: an animation event, sent to this object at that time of the state.
        /// </summary>
        public void AddEvent(string state, float time, string method, int arg) { events.Add((state, time, method, arg)); }

        internal void Tick()
        {
            if (!isActiveAndEnabled) return;
            foreach (KeyValuePair<int, string> next in pending.ToList())
            {
                pending.Remove(next.Key);
                AnimatorStateInfo current = GetCurrentAnimatorStateInfo(next.Key);
                foreach (var b in behaviours.Where(b => b.state == current.name).ToList())
                    b.behaviour.OnStateExit(this, current, next.Key);
                layers[next.Key] = new AnimatorStateInfo { name = next.Value };
            }
            foreach (int layer in layers.Keys.ToList())
            {
                AnimatorStateInfo info = layers[layer];
                float before = info.normalizedTime;
                info.normalizedTime += Time.deltaTime;
                layers[layer] = info;
                foreach (var e in events.Where(e => e.state == info.name && before <= e.time && e.time < info.normalizedTime).ToList())
                    gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
                foreach (var b in behaviours.Where(b => b.state == info.name).ToList())
                    b.behaviour.OnStateUpdate(this, info, layer);
                if (info.normalizedTime >= 1 && transitions.TryGetValue(info.name, out string to) && !pending.ContainsKey(layer))
                    CrossFade(to, 0, layer);
            }
        }
    }

    public class Animation : Behaviour
    {
        public bool Play() { return enabled; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks its transform straight to the destination, turning it to face its way.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity;
        Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            if (!enabled) return false;
            destination = target;
            hasPath = true;
            return true;
        }

        Vector3 ToDestination
        {
            get
            {
                Vector3 d = destination - transform.position;
                return hasPath ? new Vector3(d.x, 0, d.z) : Vector3.zero;
            }
        }

        public float remainingDistance { get { return ToDestination.magnitude; } }

        internal void Tick()
        {
            Vector3 to = ToDestination;
            if (!isActiveAndEnabled || isStopped || to.magnitude < 1e-4f)
            {
                velocity = Vector3.zero;
                return;
            }
            velocity = to.normalized * speed;
            transform.position = transform.position + to.normalized * Math.Min(speed * Time.deltaTime, to.magnitude);
            transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0);
        }
    }
}
