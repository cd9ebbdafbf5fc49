// Small replacement of the HOTween tweening library (one running tween), written from its callers.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Holoville.HOTween
{
    public class Tweener : IHOTweenComponent
    {
        internal readonly object target;
        private readonly float duration;
        private readonly TweenParms parms;
        private readonly object[] from;
        private readonly object[] to;
        private readonly bool[] euler;
        private float time;
        private bool started;
        private bool dead;

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            from = new object[parms.props.Count];
            to = new object[parms.props.Count];
            euler = new bool[parms.props.Count];
            if (isFrom && !Destroyed)
            {
                Begin();
                for (int i = 0; i < from.Length; i++)
                {
                    object now = from[i];
                    from[i] = to[i];
                    to[i] = now;
                    Access(i, from[i]);
                }
            }
        }

        public void Complete()
        {
            if (!dead)
            {
                Finish();
            }
        }

        public void Kill()
        {
            dead = true;
            HOTween.tweens.Remove(this);
        }

        private bool Destroyed
        {
            get { return target is Object && (target as Object) == null; }
        }

        private int Loops
        {
            // A count of 0 or below, -1 included, plays once here, whereas HOTween loops a tween
            // with -1 loops forever.
            get { return Math.Max(1, parms.loops); }
        }

        internal void Step(float dt)
        {
            time += dt;
            float pos = time - parms.delay;
            if (dead)
            {
                return;
            }
            if (Destroyed)
            {
                Kill();
            }
            else if (pos >= duration * Loops)
            {
                Finish();
            }
            else if (pos >= 0)
            {
                Begin();
                int pass = (int)(pos / duration);
                float t = pos / duration - pass;
                Apply(pass % 2 == 0 ? t : 1 - t);
            }
        }

        private void Finish()
        {
            Kill();
            if (!Destroyed)
            {
                Begin();
                Apply(Loops % 2 == 0 ? 0 : 1);
                parms.onComplete?.Invoke();
            }
        }

        private void Begin()
        {
            for (int i = 0; i < from.Length && !started; i++)
            {
                from[i] = Access(i, null);
                to[i] = parms.props[i].relative ? Mix(from[i], parms.props[i].value, 1, 1) : parms.props[i].value;
                if (euler[i] && !parms.props[i].relative)
                {
                    // An absolute rotation turns the short way round each axis.
                    Vector3 a = (Vector3)from[i], b = (Vector3)to[i];
                    to[i] = new Vector3(Short(a.x, b.x), Short(a.y, b.y), Short(a.z, b.z));
                }
            }
            started = true;
        }

        private void Apply(float t)
        {
            float e = Ease(t);
            for (int i = 0; i < from.Length; i++)
            {
                Access(i, Mix(from[i], to[i], 1 - e, e));
            }
        }

        private float Ease(float t)
        {
            float a = parms.amount;
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            switch (parms.ease)
            {
                case EaseType.EaseOutExpo:
                    return 1 - MathF.Pow(2, -10 * t);
                case EaseType.EaseOutBounce:
                    // Arcs of halving width, each touching 1.
                    float u = t * 2.75f, w = 1, c = 0;
                    while (u > c + w)
                    {
                        c += w * 1.5f;
                        w /= 2;
                    }
                    return (u - c) * (u - c) + 1 - w * w;
                case EaseType.EaseOutElastic:
                    a = a >= 1 ? a : 1;
                    float p = 0.3f;
                    float shift = p / (2 * MathF.PI) * MathF.Asin(1 / a);
                    return a * MathF.Pow(2, -10 * t) * MathF.Sin((t - shift) * 2 * MathF.PI / p) + 1;
                case EaseType.EaseInBack:
                    a = float.IsNaN(a) ? 1.70158f : a;
                    return t * t * ((a + 1) * t - a);
                default:
                    return t * (2 - t);
            }
        }

        // The angle b, turned to lie within 180 degrees of a.
        private static float Short(float a, float b)
        {
            float d = (b - a) % 360;
            return a + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
        }

        // a * ka + b * kb.
        private static object Mix(object a, object b, float ka, float kb)
        {
            if (a is Vector3)
            {
                return (Vector3)a * ka + (Vector3)b * kb;
            }
            if (a is Color)
            {
                return (Color)a * ka + (Color)b * kb;
            }
            return Convert.ToSingle(a) * ka + Convert.ToSingle(b) * kb;
        }

        // Reads (value null) or writes the named property or field; a Quaternion as euler angles.
        private object Access(int i, object value)
        {
            string name = parms.props[i].name;
            PropertyInfo p = target.GetType().GetProperty(name);
            FieldInfo f = target.GetType().GetField(name);
            if (p == null && f == null)
            {
                throw new ArgumentException("HOTween: no property " + name + " on " + target);
            }
            Type type = p != null ? p.PropertyType : f.FieldType;
            euler[i] = type == typeof(Quaternion);
            if (value == null)
            {
                value = p != null ? p.GetValue(target) : f.GetValue(target);
                return type == typeof(Quaternion) ? ((Quaternion)value).eulerAngles : value;
            }
            value = type == typeof(Quaternion) ? Quaternion.Euler((Vector3)value) : value;
            if (p != null)
            {
                p.SetValue(target, value);
            }
            else
            {
                f.SetValue(target, value);
            }
            return value;
        }
    }
}
