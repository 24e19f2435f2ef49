// Stand-in for the Spine runtime (Spine.Unity.SkeletonGraphic, Spine.AnimationState): a Spine
// skeleton on a UI canvas. Nothing is drawn; the colour, freeze flag and animation are kept.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public string animationName;
        public bool loop;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool freeze;

        private readonly Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState { get { return state; } }
    }
}
