// Stand-in for DOTween (DG.Tweening): DOTween.To/Clear and the shortcut extensions the game calls.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening {
    public static class DOTween {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            return new TweenerCore<float>(null, getter, setter, endValue, duration, Mathf.Lerp);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            return new TweenerCore<Color>(null, getter, setter, endValue, duration, Color.Lerp);
        }

        /// <summary>
        /// The destroy argument is ignored here and only the runner's tween list is emptied;
        /// DOTween's Clear also empties its pools, and with destroy true it destroys its own game
        /// object.
        /// </summary>
        public static void Clear(bool destroy = false) {
            TweenRunner.Instance.tweens.Clear();
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
            return new TweenerCore<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
            return new TweenerCore<float>(target, () => target.color.a, a => {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            return new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) {
            return new TweenerCore<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration) {
            return new TweenerCore<float>(target, () => target.value, v => target.value = v, endValue, duration, Mathf.Lerp);
        }

        /// <summary>Jumps every running tween of target to its end; returns how many.</summary>
        public static int DOComplete(this Component target) {
            var runner = TweenRunner.Instance;
            int n = 0;
            foreach (var t in runner.tweens.ToArray()) {
                if (!ReferenceEquals(t.target, target)) continue;
                runner.tweens.Remove(t);
                t.Complete();
                n++;
            }
            return n;
        }

        public static T Play<T>(this T t) where T : Tween {
            TweenRunner.Add(t);
            return t;
        }
    }
}
