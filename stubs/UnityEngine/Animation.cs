// Stand-in for Unity's animation: an Animator keeps its state, triggers, floats and speed; the states of its
// controller (set up by the host side, as an animator controller asset would be) have a length, optional
// root motion (metres a second along the object's forward axis, and a turn in degrees a second read from a
// float parameter, scaled) and animation events, method names sent to the object when the state has played that
// long. AnimationCurve evaluates between its keys, and Gradient between its colour and alpha keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public float length = 1f;
            public float rootMotionSpeed;
            public string turnParameter;
            public float turnScale = 1f;
            public string next;
            public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        }

        public readonly Dictionary<string, State> states = new Dictionary<string, State>();
        public readonly Dictionary<string, string> triggers = new Dictionary<string, string>();
        public string defaultState;

        /// <summary>Host side: a state, its length and the state it goes on to when it ends.</summary>
        public State AddState(string name, float length, string next = null, float rootMotionSpeed = 0f)
        {
            var state = new State { length = length, next = next, rootMotionSpeed = rootMotionSpeed };
            states[name] = state;
            if (defaultState == null) defaultState = name;
            return state;
        }

        /// <summary>Host side: a trigger that plays a state.</summary>
        public void AddTransition(string trigger, string toState) { triggers[trigger] = toState; }

        /// <summary>Host side: an animation event, the method sent after that many seconds of the state.</summary>
        public void AddEvent(string state, float time, string method) { states[state].events.Add(new KeyValuePair<float, string>(time, method)); }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;

        string state;
        float stateTime;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> pendingTriggers = new HashSet<string>();

        /// <summary>The state playing now.</summary>
        public string CurrentState
        {
            get
            {
                if (state == null && runtimeAnimatorController != null) state = runtimeAnimatorController.defaultState;
                return state;
            }
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
        }

        public void SetTrigger(string name)
        {
            string target;
            if (runtimeAnimatorController != null && runtimeAnimatorController.triggers.TryGetValue(name, out target)) Play(target);
            else pendingTriggers.Add(name);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        internal static void Step(float dt)
        {
            foreach (Component c in EngineHost.LiveComponents(typeof(Animator), false))
            {
                var animator = (Animator)c;
                if (animator.enabled) animator.Advance(dt * animator.speed);
            }
        }

        void Advance(float dt)
        {
            RuntimeAnimatorController.State current;
            if (runtimeAnimatorController == null || CurrentState == null || !runtimeAnimatorController.states.TryGetValue(state, out current)) return;
            if (applyRootMotion)
            {
                if (current.turnParameter != null) transform.rotation = Quaternion.AngleAxis(GetFloat(current.turnParameter) * current.turnScale * dt, Vector3.up) * transform.rotation;
                transform.position += transform.forward * (current.rootMotionSpeed * dt);
            }
            float before = stateTime;
            stateTime += dt;
            string playing = state;
            foreach (KeyValuePair<float, string> e in current.events.ToArray())
                if (e.Key > before && e.Key <= stateTime && state == playing && !destroyed)
                    gameObject.SendMessage(e.Value, null, SendMessageOptions.RequireReceiver);
            if (state == playing && current.next != null && stateTime >= current.length) Play(current.next);
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Between keys the curve goes smoothly (ease in and out), as Unity's default flat tangents do.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                Keyframe a = keys[i - 1], b = keys[i];
                float t = (time - a.time) / (b.time - a.time);
                return a.value + (b.value - a.value) * t * t * (3f - 2f * t);
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (i == 0 && time <= colorKeys[0].time) { c = colorKeys[0].color; break; }
                if (i == colorKeys.Length - 1) { c = colorKeys[i].color; break; }
                if (time <= colorKeys[i + 1].time)
                {
                    c = Color.Lerp(colorKeys[i].color, colorKeys[i + 1].color, (time - colorKeys[i].time) / (colorKeys[i + 1].time - colorKeys[i].time));
                    break;
                }
            }
            float a = 1f;
            for (int i = 0; i < alphaKeys.Length; i++)
            {
                if (i == 0 && time <= alphaKeys[0].time) { a = alphaKeys[0].alpha; break; }
                if (i == alphaKeys.Length - 1) { a = alphaKeys[i].alpha; break; }
                if (time <= alphaKeys[i + 1].time)
                {
                    a = Mathf.Lerp(alphaKeys[i].alpha, alphaKeys[i + 1].alpha, (time - alphaKeys[i].time) / (alphaKeys[i + 1].time - alphaKeys[i].time));
                    break;
                }
            }
            c.a = a;
            return c;
        }
    }
}
