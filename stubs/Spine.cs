// Stand-in for the Spine runtime (Spine.Unity.SkeletonGraphic, Spine.AnimationState): a Spine
// skeleton on a UI canvas. Nothing is drawn; the colour, freeze flag and the animation set on
// each track are kept.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool freeze;

        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null) state = new Spine.AnimationState();
                return state;
            }
        }
    }
}
