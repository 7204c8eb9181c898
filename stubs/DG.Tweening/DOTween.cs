// Stand-in for the DOTween library (not its code): the DO... calls on Transform that the game
// makes. Tweens move their target linearly each frame, updated by a hidden component, and call
// back when done; a tween whose target is destroyed stops without calling back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool begun;
        internal System.Func<Vector3> getter;
        internal System.Action<Vector3> setter;
        internal System.Func<Vector3, Vector3> end;
        internal Vector3 from;
        internal Vector3 to;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>
        /// Moves the target for one frame; true when the tween is over.
        /// </summary>
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun)
            {
                begun = true;
                from = getter();
                to = end(from);
            }
            float t = duration <= 0 ? 1f : Mathf.Min(1f, (elapsed - delay) / duration);
            // Moves at a steady rate; DOTween eases tweens by default, with OutQuad unless that
            // default is changed.
            setter(Vector3.Lerp(from, to, t));
            if (t < 1f) return false;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    /// <summary>
    /// The hidden component that updates the tweens each frame.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To(Transform target, float duration, System.Func<Vector3> getter, System.Action<Vector3> setter, System.Func<Vector3, Vector3> end)
        {
            return DOTweenComponent.Add(new Tween { target = target, duration = duration, getter = getter, setter = setter, end = end });
        }

        /// <summary>
        /// snapping is ignored here and in the DOLocalMove calls below; in DOTween, true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, v => endValue);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(endValue, v.y, v.z));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(v.x, endValue, v.z));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, v => new Vector3(endValue, endValue, endValue));
        }

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, v => new Vector3(endValue, v.y, v.z));
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, v => new Vector3(v.x, endValue, v.z));
        }

        /// <summary>
        /// mode is ignored and the local Euler angles are lerped component by component; DOTween's
        /// DORotate turns the world rotation, and Fast takes the shortest way round.
        /// </summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, v => endValue);
        }
    }
}
