// Stand-in for Unity's Animator, legacy Animation and ParticleSystem. The Animator plays no
// clips: the host gives it reactions (what its clips' events and keys did), which run after the
// clip's length when a trigger or integer is set, or when the Animator is enabled, and only while
// it is enabled and active.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorReaction
    {
        /// <summary>The trigger or integer parameter; null for "when enabled".</summary>
        public string Param;
        /// <summary>The integer value that starts it; null for a trigger or any value.</summary>
        public int? Value;
        /// <summary>An extra condition on the parameters at the moment it starts.</summary>
        public Func<Animator, bool> When;
        public float Length;
        public Action<GameObject> Act;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorReaction> reactions = new List<AnimatorReaction>();
        [NonSerialized] readonly List<(float left, string param, Action<GameObject> act)> pending = new List<(float, string, Action<GameObject>)>();
        [NonSerialized] readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, ch) => unchecked(h * 31 + ch));
            names[hash] = name;
            return hash;
        }

        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
        public void SetTrigger(int id) => SetTrigger(names[id]);
        public void SetTrigger(string name) => Start(name, null);
        public void SetInteger(int id, int value) => SetInteger(names[id], value);
        /// <summary>A new value leaves the state that the old one led to.</summary>
        public void SetInteger(string name, int value)
        {
            pending.RemoveAll(p => p.param == name);
            Start(name, value);
            integers[name] = value;
        }

        void Start(string param, int? value)
        {
            foreach (AnimatorReaction r in reactions)
                if (r.Param == param && (r.Value == null || r.Value == value) && (r.When == null || r.When(this)))
                    pending.Add((r.Length, param, r.Act));
        }

        internal override void OnEngineEnable() => Start(null, null);
        internal override void OnEngineDisable() { if (!gameObject.activeInHierarchy) pending.Clear(); }
        internal override void OnEngineUpdate()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                var (left, param, act) = pending[i];
                left -= Time.deltaTime;
                if (left > 1e-4f) { pending[i] = (left, param, act); continue; }
                pending.RemoveAt(i--);
                act(gameObject);
                if (!isEnabled || !gameObject.activeInHierarchy) return;
            }
        }
    }

    public class Animation : Behaviour
    {
        public float length = 0.5f;
        [NonSerialized] float end = -1;
        public bool isPlaying => Time.time < end;
        public bool Play() { end = Time.time + length; return true; }
        public void Stop() => end = -1;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
        internal Color color = Color.white;
        [NonSerialized] internal int plays;
        public MainModule main => new MainModule { system = this };
        public void Play() => plays++;
    }
}
