// Stand-in for the DragonBones Unity runtime: an armature component with the host's placeholder
// slots, display replacement recorded on the slot, and an animation that plays named clips of a
// nominal length (scaled by timeScale), raising LOOP_COMPLETE after each loop and COMPLETE at the
// end to the listeners added with AddDBEventListener. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string LOOP_COMPLETE = "loopComplete";
        public const string COMPLETE = "complete";
        public string type;
    }

    public class Slot
    {
        public string name;
        public string displayName;
        public void UpdatePivot() { }
    }

    public class Armature
    {
        public List<Slot> slots = new List<Slot>();
        public Slot GetSlot(string name) => slots.FirstOrDefault(s => s.name == name);
    }

    public class Animation
    {
        public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
        public float timeScale = 1;
        public string lastAnimationName;
        internal float time;
        internal int playTimes, loops;
        public bool isPlaying { get; private set; }

        public void Play(string animationName = null, int playTimes = -1)
        {
            lastAnimationName = animationName ?? lastAnimationName;
            this.playTimes = playTimes;
            time = 0; loops = 0; isPlaying = true;
        }
        /// <summary>
        /// The name is ignored and all playback stops, whereas DragonBones stops only the named
        /// animation state.
        /// </summary>
        public void Stop(string animationName) => isPlaying = false;

        internal IEnumerable<string> Advance(float dt)
        {
            if (!isPlaying) yield break;
            float length = clipLengths.TryGetValue(lastAnimationName, out float l) ? l : 1f;
            time += dt * timeScale;
            if (time < length) yield break;
            time -= length;
            loops++;
            yield return EventObject.LOOP_COMPLETE;
            if (playTimes > 0 && loops >= playTimes && isPlaying) { isPlaying = false; yield return EventObject.COMPLETE; }
        }
    }

    public class UnityArmatureComponent : Behaviour
    {
        public Armature armature = new Armature();
        public Animation animation = new Animation();
        readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener) =>
            listeners[type] = listeners.TryGetValue(type, out var d) ? d + listener : listener;
        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out var d)) listeners[type] = d - listener;
        }

        internal override void OnEngineUpdate()
        {
            Animation played = animation;
            foreach (string type in played.Advance(Time.deltaTime).ToList())
                if (listeners.TryGetValue(type, out var d) && d != null) d(type, new EventObject { type = type });
        }
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();
        /// <summary>
        /// Only the display name is recorded and true is always returned. The DragonBones factory
        /// instead looks the display up in the named data and returns false when it is not found.
        /// </summary>
        public bool ReplaceSlotDisplay(string dragonBonesName, string armatureName, string slotName, string displayName, Slot slot, int displayIndex = -1)
        {
            slot.displayName = displayName;
            return true;
        }
    }
}
