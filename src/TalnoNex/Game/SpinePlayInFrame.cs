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
        private float pivotTime;

        // A skeleton rebuilt with new data has a new animation state, so the play calls always
        // use the skeleton's current one.
        private AnimationState animationState {
            get { return skeletonAnimation.AnimationState; }
        }

        public void SetPivotTime(float time) {
            pivotTime = time;
        }

        /// <summary>
        /// Builds the skeleton from its data if it is not built yet; a built one keeps its state.
        /// </summary>
        public void RefreshAnimationData() {
            skeletonAnimation.Initialize(false);
        }

        public void PlayCatchFish() {
            animationState.SetAnimation(0, catchAnimation, false).TrackTime = pivotTime;
        }

        public void PlayIdleFishing() {
            animationState.SetAnimation(0, idleAnimation, true);
        }
    }
}
