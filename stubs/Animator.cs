// Stand-in for Unity's Animator (UnityEngine.Animator) and the UnityEngine.Animations namespace:
// no clips play. The host lists, per trigger and for the entry state (trigger ""), the
// animation-event message its clip sends and the clip's length; activation and SetTrigger send
// that message to the object after that time.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Serializable]
    public class AnimatorEvent
    {
        public string trigger;
        public string message;
        public float length;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorEvent> events = new List<AnimatorEvent>();

        // The clip now playing whose event is still to come (null: none).
        private AnimatorEvent pending;
        private float pendingTime;

        /// <summary>Host helper: trigger "" is the entry state, played on activation.</summary>
        public Animator AddEvent(string trigger, string message, float length)
        {
            events.Add(new AnimatorEvent { trigger = trigger, message = message, length = length });
            return this;
        }

        public void SetTrigger(string name)
        {
            StartClip(name);
        }

        private void StartClip(string trigger)
        {
            AnimatorEvent found = events.Find(e => e.trigger == trigger);
            if (found == null) return;
            pending = found;
            pendingTime = 0f;
        }

        private void OnEnable()
        {
            pending = null;
            StartClip("");
        }

        private void Update()
        {
            if (pending == null) return;
            pendingTime += Time.deltaTime;
            if (pendingTime < pending.length - 0.0001f) return;

            AnimatorEvent done = pending;
            pending = null;
            if (!string.IsNullOrEmpty(done.message))
            {
                gameObject.SendMessage(done.message, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

namespace UnityEngine.Animations
{
    /// <summary>Keeps the namespace present for `using UnityEngine.Animations;`.</summary>
    internal static class AnimationsNamespace { }
}
