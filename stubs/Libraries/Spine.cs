// Stand-in for the Spine runtime (Spine, Spine.Unity): a renderer, so it only records the skeleton
// data asset and the animation set on each track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation;
        public bool Loop;
        public float TrackTime;
    }

    public class AnimationState
    {
        public Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public AnimationState AnimationState = new AnimationState();

        // Rebuilding the skeleton from its data asset starts a new animation state.
        public void Initialize(bool overwrite)
        {
            if (overwrite)
            {
                AnimationState = new AnimationState();
            }
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        public void Initialize(bool overwrite)
        {
        }
    }
}
