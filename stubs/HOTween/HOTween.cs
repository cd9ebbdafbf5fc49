// Small replacement of the HOTween tweening library, written from its callers: To/From tweens of
// named properties (Vector3, Color, a Quaternion given as euler angles) with eases, a delay, yoyo
// loops and a callback, stepped each frame by a hidden behaviour (remade with its tweens dropped
// when the world is cleared).
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        EaseOutExpo,
        EaseOutBounce,
        EaseOutElastic,
        EaseInBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public interface IHOTweenComponent
    {
        void Kill();
    }

    public class TweenParms
    {
        internal List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        internal EaseType? ease;
        internal float amount = float.NaN;
        internal float delay;
        internal int loops = 1;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object value)
        {
            return Prop(name, value, false);
        }

        public TweenParms Prop(string name, object value, bool isRelative)
        {
            props.Add((name, value, isRelative));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            ease = easeType;
            return this;
        }

        public TweenParms Ease(EaseType easeType, float overshootOrAmplitude)
        {
            ease = easeType;
            amount = overshootOrAmplitude;
            return this;
        }

        public TweenParms Delay(float seconds)
        {
            delay = seconds;
            return this;
        }

        public TweenParms Loops(int count, LoopType loopType)
        {
            // The loop type is ignored here and every loop plays yoyo-style, whereas HOTween also
            // honours other types such as LoopType.Restart.
            loops = count;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public static class HOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();
        private static TweenRunner runner;

        public static Tweener To(object target, float duration, TweenParms p)
        {
            return Add(new Tweener(target, duration, p, false));
        }

        public static Tweener From(object target, float duration, TweenParms p)
        {
            return Add(new Tweener(target, duration, p, true));
        }

        public static void Kill(object target)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    t.Kill();
                }
            }
        }

        public static List<IHOTweenComponent> GetAllTweens()
        {
            return new List<IHOTweenComponent>(tweens);
        }

        private static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("HOTween");
                runner = go.AddComponent<TweenRunner>();
                Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
            return t;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tweener t in HOTween.tweens.ToArray())
            {
                t.Step(Time.deltaTime);
            }
        }
    }
}
