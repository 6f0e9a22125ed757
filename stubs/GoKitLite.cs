// Small working replacement for Prime31's GoKitLite, not the original; written from the game's calls.
// One GoKitLite component on its own GameObject ticks every tween in Update by Time.deltaTime.
// A tween moves a transform's position, local position or scale from where it is when it starts
// (after its delay) to a target, or to start + target when relative, shaped by an easing function
// of progress 0..1 (GoKitLiteEasing). Elastic.Punch swings out and comes back, so a relative punch
// ends where it began. next() queues a tween that starts when this one ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.GoKitLite
{
    public class GoKitLite : MonoBehaviour
    {
        internal enum Kind { Position, LocalPosition, LocalPositionFrom, Scale, Custom }

        public class Tween
        {
            internal int id;
            internal Kind kind;
            internal Transform target;
            internal float duration;
            internal float delay;
            internal Vector3 targetVector;
            internal bool isRelative;
            internal Func<float, float> easeFunction;
            internal Action<Transform, float> action;
            internal Action<Transform> completionHandler;
            internal Tween nextTween;

            internal bool started;
            internal float elapsed;
            internal Vector3 startVector;
            internal Vector3 endVector;

            public int getId()
            {
                return id;
            }

            /// <summary>Queues a tween of the same kind on the same transform, run when this one ends; returns it.</summary>
            public Tween next(float duration, Vector3 targetVector, float delay = 0f, Func<float, float> easeFunction = null, bool isRelative = false)
            {
                nextTween = instance.NewTween(kind, target, duration, targetVector, delay, easeFunction, isRelative);
                return nextTween;
            }

            /// <summary>Called with the transform when this tween ends.</summary>
            public Tween setCompletionHandler(Action<Transform> handler)
            {
                completionHandler = handler;
                return this;
            }

            internal void Begin()
            {
                started = true;
                if (kind == Kind.Custom)
                {
                    return;
                }
                Vector3 current = Read();
                if (kind == Kind.LocalPositionFrom)
                {
                    endVector = current;
                    startVector = isRelative ? current + targetVector : targetVector;
                }
                else
                {
                    startVector = current;
                    endVector = isRelative ? current + targetVector : targetVector;
                }
            }

            internal void Apply(float t)
            {
                float e = easeFunction(t);
                if (kind == Kind.Custom)
                {
                    action(target, e);
                    return;
                }
                Vector3 value = startVector + (endVector - startVector) * e;
                if (kind == Kind.Position)
                {
                    target.position = value;
                }
                else if (kind == Kind.Scale)
                {
                    target.localScale = value;
                }
                else
                {
                    target.localPosition = value;
                }
            }

            Vector3 Read()
            {
                if (kind == Kind.Position)
                {
                    return target.position;
                }
                return kind == Kind.Scale ? target.localScale : target.localPosition;
            }
        }

        static GoKitLite _instance;
        int lastId;
        List<Tween> tweens = new List<Tween>();

        /// <summary>The one GoKitLite, made on first use if init() has not run.</summary>
        public static GoKitLite instance
        {
            get
            {
                if (!_instance)
                {
                    init();
                }
                return _instance;
            }
        }

        public static void init()
        {
            if (_instance)
            {
                return;
            }
            GameObject holder = new GameObject("GoKitLite");
            _instance = holder.AddComponent<GoKitLite>();
        }

        public Tween positionTo(Transform target, float duration, Vector3 targetPosition, float delay = 0f, Func<float, float> easeFunction = null, bool isRelative = false)
        {
            return Add(NewTween(Kind.Position, target, duration, targetPosition, delay, easeFunction, isRelative));
        }

        public Tween localPositionTo(Transform target, float duration, Vector3 targetPosition, float delay = 0f, Func<float, float> easeFunction = null, bool isRelative = false)
        {
            return Add(NewTween(Kind.LocalPosition, target, duration, targetPosition, delay, easeFunction, isRelative));
        }

        /// <summary>Moves the local position from the given one back to where it is when the tween starts.</summary>
        public Tween localPositionFrom(Transform target, float duration, Vector3 fromPosition, float delay = 0f, Func<float, float> easeFunction = null, bool isRelative = false)
        {
            return Add(NewTween(Kind.LocalPositionFrom, target, duration, fromPosition, delay, easeFunction, isRelative));
        }

        public Tween scaleTo(Transform target, float duration, Vector3 targetScale, float delay = 0f, Func<float, float> easeFunction = null, bool isRelative = false)
        {
            return Add(NewTween(Kind.Scale, target, duration, targetScale, delay, easeFunction, isRelative));
        }

        /// <summary>Calls action(target, eased progress) every frame for duration seconds.</summary>
        public Tween customAction(Transform target, float duration, Action<Transform, float> action, float delay = 0f, Func<float, float> easeFunction = null)
        {
            Tween tween = NewTween(Kind.Custom, target, duration, Vector3.zero, delay, easeFunction, false);
            tween.action = action;
            return Add(tween);
        }

        /// <summary>
        /// Stops the tween with this id, also when it is still waiting in a next() chain. With
        /// bringToCompletion it and the rest of its chain jump to their ends and their completion
        /// handlers run; otherwise they stay where they are.
        /// </summary>
        public bool stopTween(int id, bool bringToCompletion)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                for (Tween link = tweens[i]; link != null; link = link.nextTween)
                {
                    if (link.id == id)
                    {
                        Tween first = tweens[i];
                        tweens.RemoveAt(i);
                        if (bringToCompletion)
                        {
                            Complete(first);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public void stopAllTweens(bool bringToCompletion)
        {
            List<Tween> running = new List<Tween>(tweens);
            tweens.Clear();
            if (bringToCompletion)
            {
                foreach (Tween tween in running)
                {
                    Complete(tween);
                }
            }
        }

        void Update()
        {
            float step = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (!tween.target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.delay > 0f)
                {
                    tween.delay -= step;
                    if (tween.delay > 0f)
                    {
                        continue;
                    }
                    tween.elapsed = -tween.delay;
                    tween.delay = 0f;
                }
                else
                {
                    tween.elapsed += step;
                }
                if (!tween.started)
                {
                    tween.Begin();
                }
                bool ended = tween.duration <= 0f || tween.elapsed >= tween.duration;
                tween.Apply(ended ? 1f : tween.elapsed / tween.duration);
                if (ended)
                {
                    tweens.Remove(tween);
                    if (tween.completionHandler != null)
                    {
                        tween.completionHandler(tween.target);
                    }
                    if (tween.nextTween != null)
                    {
                        tweens.Add(tween.nextTween);
                    }
                }
            }
        }

        Tween NewTween(Kind kind, Transform target, float duration, Vector3 targetVector, float delay, Func<float, float> easeFunction, bool isRelative)
        {
            Tween tween = new Tween();
            tween.id = ++lastId;
            tween.kind = kind;
            tween.target = target;
            tween.duration = duration;
            tween.delay = delay;
            tween.targetVector = targetVector;
            tween.isRelative = isRelative;
            tween.easeFunction = easeFunction ?? GoKitLiteEasing.Linear.EaseNone;
            return tween;
        }

        Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        static void Complete(Tween tween)
        {
            for (; tween != null; tween = tween.nextTween)
            {
                if (!tween.target)
                {
                    return;
                }
                if (!tween.started)
                {
                    tween.Begin();
                }
                tween.Apply(1f);
                if (tween.completionHandler != null)
                {
                    tween.completionHandler(tween.target);
                }
            }
        }
    }

    /// <summary>Easing functions: progress 0..1 in, eased progress out.</summary>
    public static class GoKitLiteEasing
    {
        public static class Linear
        {
            public static float EaseNone(float t)
            {
                return t;
            }
        }

        public static class Quartic
        {
            public static float EaseIn(float t)
            {
                return t * t * t * t;
            }

            public static float EaseInOut(float t)
            {
                return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * Mathf.Pow(1f - t, 4f);
            }
        }

        public static class Sinusoidal
        {
            public static float EaseInOut(float t)
            {
                return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            }
        }

        public static class Bounce
        {
            public static float EaseIn(float t)
            {
                return 1f - EaseOut(1f - t);
            }

            public static float EaseOut(float t)
            {
                return iTween.Ease(iTween.EaseType.easeOutBounce, t);
            }
        }

        public static class Elastic
        {
            /// <summary>A quick swing out to about the full amount, then swings that die away back to 0.</summary>
            public static float Punch(float t)
            {
                if (t <= 0f || t >= 1f)
                {
                    return 0f;
                }
                return Mathf.Sin(t * Mathf.PI * 5f) * (1f - t);
            }
        }
    }

    public static class GoKitLiteActions
    {
        /// <summary>
        /// A custom action that shakes the transform around the position it has now, by up to
        /// amount on each axis, dying away as the tween runs and back at rest at the end.
        /// </summary>
        public static Action<Transform, float> shakePosition(Transform target, float amount)
        {
            Vector3 rest = target.position;
            return (trans, t) =>
            {
                float reach = amount * (1f - t);
                trans.position = rest + new Vector3(UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach));
            };
        }
    }
}
