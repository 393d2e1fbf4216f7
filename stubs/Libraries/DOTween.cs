// Stand-in for DOTween (DG.Tweening): every tween jumps to its end value at once, and OnComplete runs
// at once; punches end where they started.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, OutBack
    }

    public class Tween
    {
        public Tween OnComplete(TweenCallback action)
        {
            action?.Invoke();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tween();
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            target.position = endValue;
            return new Tween();
        }

        public static Tween DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tween();
        }

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tween();
        }

        public static int DOKill(this Transform target, bool complete = false)
        {
            return 0;
        }
    }

    // The inspector-set tween component: records whether it is playing.
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying;

        public void DOPlay()
        {
            isPlaying = true;
        }

        public void DOComplete()
        {
            isPlaying = false;
        }
    }
}
