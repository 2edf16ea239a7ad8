// Stand-in for DOTween: the tweens the game starts advance on the player loop's scaled time, end
// at their target (a punch returns to where it started) and then call OnComplete; SetLoops(-1)
// never completes, and DOKill stops without OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, InQuart, InOutQuart, InOutBounce }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool isPlaying = true, killed, started;
        internal float position;
        internal int completedLoops;
        internal Action startup;
        internal Action<float> apply;

        internal virtual void Startup() => startup?.Invoke();

        internal virtual void Goto(float time)
        {
            float t = duration <= 0 ? 1 : Mathf.Clamp01(time / duration);
            apply?.Invoke(Eased(t));
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 4) / 2;
                // InOutBounce here runs an in-out quadratic curve with no bounces, unlike
                // DOTween's InOutBounce, which bounces near both ends.
                case Ease.InOutBounce: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                default: return t * (2 - t);
            }
        }

        internal void Advance(float deltaTime)
        {
            if (killed || !isPlaying) return;
            if (target is UnityEngine.Object o && !o)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position += deltaTime;
            while (position >= duration)
            {
                Goto(duration);
                if (loops != -1 && ++completedLoops >= loops)
                {
                    killed = true;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0) return;
                position -= duration;
            }
            Goto(position);
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        private readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((duration, tween));
            duration += tween.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup() => items.ForEach(i => i.tween.Startup());

        internal override void Goto(float time)
        {
            foreach (var (start, tween) in items)
            {
                if (time >= start) tween.Goto(time - start);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList()) tween.Advance(deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void KillAll() => tweens.Clear();

        internal static Tweener To(object target, float duration, Action startup, Action<float> apply) =>
            Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });

        internal static float Punch(float t, int vibrato) => (float)Math.Sin(t * Math.PI * Math.Max(1, vibrato)) * (1 - t);
    }

    public static class TweenExtensions
    {
        // As in DOTween, a null tween is ignored.
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { if (tween != null) tween.ease = ease; return tween; }
        public static T SetLoops<T>(this T tween, int loops) where T : Tween { if (tween != null) tween.loops = loops; return tween; }
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween { if (tween != null) tween.onComplete = action; return tween; }
        public static T Pause<T>(this T tween) where T : Tween { if (tween != null) tween.isPlaying = false; return tween; }
        public static T Play<T>(this T tween) where T : Tween { if (tween != null) tween.isPlaying = true; return tween; }
        public static void Kill(this Tween tween) { if (tween != null) tween.killed = true; }

        public static void Rewind(this Tween tween)
        {
            if (tween == null) return;
            tween.isPlaying = false;
            tween.position = 0;
            tween.completedLoops = 0;
            if (tween.started) tween.Goto(0);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The elasticity argument is ignored here. DOTween uses it to set how far the punch swings
        /// back past the start value.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = default;
            var tween = DOTween.To(target, duration, () => start = target.localScale, t => target.localScale = start + punch * DOTween.Punch(t, vibrato));
            tween.ease = Ease.Linear;
            return tween;
        }

        /// <summary>
        /// elasticity is ignored here too, unlike in DOTween.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Quaternion start = default;
            var tween = DOTween.To(target, duration, () => start = target.localRotation, t => target.localRotation = start * Quaternion.Euler(punch * DOTween.Punch(t, vibrato)));
            tween.ease = Ease.Linear;
            return tween;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return DOTween.To(target, duration, () => start = target.localScale, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target, duration, () => start = target.position.x,
                t => target.position = new Vector3(start + (endValue - start) * t, target.position.y, target.position.z));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target, duration, () => start = target.fillAmount, t => target.fillAmount = start + (endValue - start) * t);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target, duration, () => start = target.anchoredPosition.x,
                t => target.anchoredPosition = new Vector2(start + (endValue - start) * t, target.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target, duration, () => start = target.anchoredPosition.y,
                t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, start + (endValue - start) * t));
        }

        /// <summary>
        /// The complete argument is ignored: matching tweens stop where they are without
        /// OnComplete. DOTween, when complete is true, first sends them to their end and fires
        /// OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var killed = DOTween.tweens.Where(t => ReferenceEquals(t.target, target) && !t.killed).ToList();
            killed.ForEach(t => t.killed = true);
            return killed.Count;
        }
    }
}
