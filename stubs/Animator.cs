// Stand-in for Unity's Animator: a controller is a table of states (clip length, loop, animation
// events, keys of a child's animated "active" flag); a playing state advances each frame, sends its
// events to the object's scripts and switches those children (an attack's hitbox) on and off.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
        public AnimationEvent(float time, string functionName, object parameter = null) { this.time = time; this.functionName = functionName; this.parameter = parameter; }
    }

    public sealed class AnimationClip
    {
        public string name;
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        /// <summary>Keys of an animated "active" property: at that time the named child is switched on or off.</summary>
        public List<(float time, string child, bool active)> actives = new List<(float, string, bool)>();
    }

    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimationClip> states = new List<AnimationClip>();
        public AnimationClip this[string state] => states.FirstOrDefault(s => s.name == state);
        public RuntimeAnimatorController Add(string state, float length, bool loop, params AnimationEvent[] events)
        {
            states.Add(new AnimationClip { name = state, length = length, loop = loop, events = events.OrderBy(e => e.time).ToList() });
            return this;
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        public float speed = 1f;
        AnimationClip clip;
        float clipTime, lastTime;
        int version;
        static readonly List<Animator> all = new List<Animator>();

        static Animator() { Engine.AfterUpdate += AdvanceAll; }
        public Animator() { all.Add(this); }

        /// <summary>The state playing now, or null.</summary>
        public string CurrentState => clip?.name;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var c = runtimeAnimatorController?[stateName];
            if (c == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName + " on " + name); return; }
            if (c == clip && float.IsNegativeInfinity(normalizedTime)) return;
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = 0f;
            clip = c;
            clipTime = normalizedTime * c.length;
            lastTime = clipTime - 1e-6f;
            version++;
            // As with Unity's write-defaults, a child that some state switches on is off in the others until a key says so.
            foreach (var k in runtimeAnimatorController.states.SelectMany(x => x.actives)) SetChild(k.child, false);
        }

        void SetChild(string child, bool active)
        {
            var t = transform.children.FirstOrDefault(x => x.name == child);
            if (t != null && t.gameObject.activeSelf != active) t.gameObject.SetActive(active);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
            => new AnimatorStateInfo { normalizedTime = clip == null || clip.length <= 0 ? 0f : clipTime / clip.length };

        // An animator that becomes active starts again from its first state, as Unity's does.
        internal void OnActivate()
        {
            clip = null;
            var first = runtimeAnimatorController?.states.FirstOrDefault();
            if (first != null) Play(first.name, 0, 0f);
        }

        static void AdvanceAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (var a in all.ToList())
                if (a.clip != null && a.enabled && a.gameObject != null && a.gameObject.activeInHierarchy) a.Advance();
        }

        void Advance()
        {
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (dt <= 0f) return;
            var c = clip;
            int v = version;
            float end = clipTime + dt;
            while (true)
            {
                float stop = c.loop ? Math.Min(end, c.length) : end;
                foreach (var k in c.actives) if (k.time > lastTime && k.time <= stop) SetChild(k.child, k.active);
                foreach (var e in c.events.ToList())
                {
                    if (e.time > lastTime && e.time <= stop)
                    {
                        Engine.SendMessage(gameObject, e.functionName, e.parameter);
                        if (version != v || destroyed || !gameObject.activeInHierarchy) return;
                    }
                }
                if (c.loop && end >= c.length && c.length > 0)
                {
                    end -= c.length; lastTime = -1e-6f; clipTime = 0f;
                    continue;
                }
                clipTime = c.loop ? end : Math.Min(end, c.length);
                lastTime = Math.Max(lastTime, Math.Min(stop, c.length + 1f));
                return;
            }
        }
    }
}
