using Spine;
using Spine.Unity;
using UnityEngine;
namespace TalnoNex.Game {
    /// <summary>
    /// Plays the fishing skeleton's catch animation from the pivot time, and its idle animation.
    /// </summary>
    public class SpinePlayInFrame : MonoBehaviour {
        public SkeletonAnimation skeletonAnimation;
        public string catchAnimation = "Catch";
        public string idleAnimation = "Idle";
        private AnimationState animationState;
        private float pivotTime;

        public void SetPivotTime(float time) {
            pivotTime = time;
        }

        /// <summary>
        /// A skeleton rebuilt with new data has a new animation state.
        /// </summary>
        public void RefreshAnimationData() {
            animationState = skeletonAnimation.AnimationState;
        }

        public void PlayCatchFish() {
            animationState.SetAnimation(0, catchAnimation, false).TrackTime = pivotTime;
        }

        public void PlayIdleFishing() {
            animationState.SetAnimation(0, idleAnimation, true);
        }
    }
}
