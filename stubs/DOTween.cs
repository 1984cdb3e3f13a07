// Small working replacement for DOTween (DG.Tweening): DOText, DOFade and OnComplete, run over
// scaled time on the target's coroutines.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTweenModuleUI
    {
        // Types the text out over the duration.
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            Run(target, duration, p => target.text = endValue.Substring(0, (int)(endValue.Length * p)));

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return Run(target, duration, p =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * p;
                target.color = color;
            });
        }

        static Tweener Run(MonoBehaviour target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener();
            // Runs as the target's coroutine, so it stops when the target's object goes inactive.
            // A DOTween tween runs on unless linked.
            target.StartCoroutine(Play(tween, duration, apply));
            return tween;
        }

        static IEnumerator Play(Tweener tween, float duration, Action<float> apply)
        {
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                apply(time / duration);
                yield return null;
            }
            apply(1);
            tween.onComplete?.Invoke();
        }
    }
}
