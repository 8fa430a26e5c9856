// Stand-in for DOTween (DG.Tweening): each tween moves a value from where it is when the tween
// starts to the end value over the duration, after any delay, one step each frame; the end value
// is set exactly, then onComplete runs. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutSine }

    public class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, delay, waited, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool begun, killed;
        internal Action begin;
        internal Action<float> apply;

        internal virtual bool dead { get { return killed || target == null; } }

        /// <summary>Advances by dt; true once the end value is set.</summary>
        internal virtual bool Step(float dt)
        {
            if (!begun)
            {
                if ((waited += dt) < delay) return false;
                begun = true;
                begin();
            }
            elapsed += dt;
            float k = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(k >= 1 ? 1 : ease == Ease.Linear ? k : ease == Ease.OutQuad ? 1 - (1 - k) * (1 - k) : Mathf.Sin(k * Mathf.PI / 2));
            return k >= 1;
        }

        internal virtual void Restart() { begun = false; waited = elapsed = 0; }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        internal readonly List<Tween> tweens = new List<Tween>();
        internal int loops = 1, index;

        internal override bool dead { get { return killed || tweens.Exists(t => t.dead); } }

        /// <summary>
        /// This Step never calls the base one, so a delay or ease set on a sequence is never read
        /// here; DOTween waits out a sequence's delay before it starts.
        /// </summary>
        internal override bool Step(float dt)
        {
            if (index >= tweens.Count) return true;
            if (!tweens[index].Step(dt)) return false;
            tweens[index].onComplete?.Invoke();
            if (++index < tweens.Count) return false;
            if (loops > 0 && --loops == 0) return true;
            index = 0;
            // Each tween reads its start value again when it begins, so a looped sequence carries
            // on from where the last loop ended; DOTween instead rewinds the nested tweens to the
            // values they first started from.
            tweens.ForEach(t => t.Restart());
            return false;
        }

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            tweens.Add(t);
            return this;
        }

        public Sequence SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var t = new Tweener { target = target, duration = duration };
            Vector3 from = default;
            t.begin = () => from = get();
            t.apply = k => set(k >= 1 ? end : from + (end - from) * k);
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.dead) active.Remove(t);
                else if (t.Step(dt))
                {
                    active.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => new Vector3(target.localPosition.x, 0, 0),
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z),
                new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(target, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x),
                new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => new Vector3(target.fillAmount, 0, 0), v => target.fillAmount = v.x,
                new Vector3(endValue, 0, 0), duration);
        }

        /// <summary>Drops the target's tweens; their onComplete does not run.</summary>
        public static int DOKill(this Component target)
        {
            int killed = 0;
            foreach (Tween t in DOTween.active)
                if (ReferenceEquals(t.target, target) && !t.killed) { t.killed = true; killed++; }
            return killed;
        }
    }
}
