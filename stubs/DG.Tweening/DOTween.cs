// Small working replacement for the DOTween tweening library (DG.Tweening): tweens and sequences
// that move values over game time. Every tween plays by itself from the next engine frame
// (EngineHost.Tick), advanced by Time.deltaTime; it moves its value from where it is when it starts
// (after its delay, or when its sequence reaches it) to its end over its duration with its ease.
// Own code written from the game's calls; only what they use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutSine, OutQuad, OutExpo }

    // Fast: each Euler angle turns the shortest way.
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public bool isBackwards;

        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal bool playing = true;
        internal Sequence parent;
        private float delayDone;
        private float position;
        private bool started;
        private bool killed;
        private bool completeFired;
        internal bool movingBack;

        protected Tween()
        {
            active = true;
            DOTween.Add(this);
        }

        // False once killed or completed.
        public bool active { get; private set; }

        public abstract float Duration();

        // Seconds played, delay excluded; 0 once killed.
        public float Elapsed() => killed ? 0f : position;

        // Part of the duration played, 0..1; 0 once killed.
        public float ElapsedPercentage() => killed ? 0f : Duration() > 0f ? position / Duration() : (started ? 1f : 0f);

        // Stops where it is; no onComplete.
        public void Kill()
        {
            if (active)
            {
                killed = true;
                End();
            }
        }

        // Captures the start values (a sequence has none).
        protected virtual void Begin()
        {
        }

        // Shows the value at a time 0..Duration of this tween.
        protected abstract void Apply(float time);

        internal virtual void End() => active = false;

        // One frame of a tween that plays by itself.
        internal void Step(float dt)
        {
            if (isBackwards)
            {
                if (started)
                {
                    GoTo(position - dt);
                }
                playing = started && position > 0f;
                return;
            }
            if (delayDone < delay)
            {
                delayDone += dt;
                if (delayDone < delay)
                {
                    return;
                }
                dt = delayDone - delay;
            }
            GoTo(position + dt);
            if (active && position >= Duration())
            {
                Finish();
            }
        }

        // A child driven by its sequence; local is the time since its place in the sequence.
        internal void SetLocal(float local)
        {
            float t = local - delay;
            if (killed || (t < 0f && !started))
            {
                return;
            }
            GoTo(t);
            if (active && t >= Duration())
            {
                FireComplete();
            }
        }

        private void GoTo(float time)
        {
            float d = Duration();
            // Float sums of frame times may fall a hair short of the end.
            time = time >= d - 1e-5f ? d : time <= 1e-5f ? 0f : time;
            if (started && time == position)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            movingBack = time < position;
            position = time;
            Apply(time);
        }

        private void Finish()
        {
            End();
            FireComplete();
        }

        private void FireComplete()
        {
            if (!completeFired)
            {
                completeFired = true;
                onComplete?.Invoke();
            }
        }
    }

    // The settings, as instance methods that return the tween's own type for chained calls.
    public abstract class TypedTween<T> : Tween where T : TypedTween<T>
    {
        public T SetEase(Ease e)
        {
            ease = e == Ease.Unset ? Ease.OutQuad : e;
            return (T)this;
        }

        public T SetDelay(float seconds)
        {
            delay = Math.Max(0f, seconds);
            return (T)this;
        }

        public T Play()
        {
            playing = active;
            return (T)this;
        }

        public T Pause()
        {
            playing = false;
            return (T)this;
        }
    }

    // One value from its start to its end; begin captures the start, apply sets the eased 0..1.
    public sealed class Tweener : TypedTween<Tweener>
    {
        private readonly object target;
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.begin = begin;
            this.apply = apply;
        }

        public override float Duration() => duration;

        protected override void Begin() => begin();

        protected override void Apply(float time)
        {
            // A destroyed target ends its tweens, as DOTween's safe mode does.
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            float p = duration > 0f ? time / duration : 1f;
            apply(p >= 1f ? 1f : TweenMath.Evaluate(ease, p));
        }
    }

    // A timeline of tweens at their places; a child is driven by the sequence only.
    // The sequence's own ease is not used.
    public sealed class Sequence : TypedTween<Sequence>
    {
        private readonly List<float> places = new List<float>();
        private readonly List<Tween> children = new List<Tween>();

        public Sequence Append(Tween t) => Insert(Duration(), t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            places.Add(atPosition);
            children.Add(t);
            return this;
        }

        public override float Duration()
        {
            float d = 0f;
            for (int i = 0; i < children.Count; i++)
            {
                d = Math.Max(d, places[i] + children[i].delay + children[i].Duration());
            }
            return d;
        }

        protected override void Apply(float time)
        {
            // Going back, later children first, so that earlier ones on the same value win.
            int n = children.Count;
            for (int k = 0; k < n; k++)
            {
                int i = movingBack ? n - 1 - k : k;
                children[i].SetLocal(time - places[i]);
            }
        }

        internal override void End()
        {
            base.End();
            foreach (Tween t in children)
            {
                t.End();
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static bool hooked;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.Tick += Update;
                EngineHost.Resetting += Reset;
            }
            running.Add(t);
        }

        // Once per engine frame; tweens made by callbacks start at the next frame.
        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in running.ToArray())
            {
                if (t.active && t.playing && t.parent == null)
                {
                    t.Step(dt);
                }
            }
            running.RemoveAll(t => !t.active || t.parent != null);
        }

        private static void Reset()
        {
            foreach (Tween t in running.ToArray())
            {
                t.End();
            }
            running.Clear();
            EngineHost.Tick -= Update;
            EngineHost.Resetting -= Reset;
            hooked = false;
        }
    }

    public static class TweenShortcuts
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.position, p => t.position = TweenMath.Lerp(from, end, p));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.localPosition, p => t.localPosition = TweenMath.Lerp(from, end, p));
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) => LocalMoveAxis(t, 0, end, duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => LocalMoveAxis(t, 1, end, duration);

        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration) => LocalMoveAxis(t, 2, end, duration);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, false, end, duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, true, end, duration);

        // Swings about the start rotation (vibrato full swings, the back swings scaled by
        // elasticity), dying out, and ends exactly at the start.
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Quaternion start = Quaternion.identity;
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration,
                () =>
                {
                    start = t.localRotation;
                    from = t.localEulerAngles;
                },
                p =>
                {
                    if (p >= 1f)
                    {
                        t.localRotation = start;
                        return;
                    }
                    float s = MathF.Sin(2f * MathF.PI * vibrato * p);
                    s = s < 0f ? s * elasticity : s;
                    t.localRotation = Quaternion.Euler(from + punch * (s * (1f - p)));
                });
        }

        // Moves between random offsets that die out (randomness 0: back and forth on one line,
        // 180: any direction) and ends exactly at the start.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            int seg = -1;
            Vector3 from = Vector3.zero, last = Vector3.zero, next = Vector3.zero, dir = Vector3.zero;
            return new Tweener(t, duration,
                () => from = t.localPosition,
                p =>
                {
                    if (p >= 1f)
                    {
                        t.localPosition = from;
                        return;
                    }
                    int now = Math.Min((int)(p * count), count - 1);
                    while (seg < now)
                    {
                        seg++;
                        last = next;
                        dir = TweenMath.NewDirection(dir, randomness);
                        next = seg == count - 1 ? Vector3.zero : dir * (strength * (1f - (seg + 1f) / count));
                    }
                    t.localPosition = from + TweenMath.Lerp(last, next, p * count - now);
                });
        }

        public static Tweener DOOrthoSize(this Camera c, float end, float duration)
        {
            float from = 0f;
            return new Tweener(c, duration, () => from = c.orthographicSize, p => c.orthographicSize = TweenMath.Lerp(from, end, p));
        }

        // The alpha of the material's color.
        public static Tweener DOFade(this Material m, float end, float duration)
        {
            float from = 0f;
            return new Tweener(m, duration, () => from = m.color.a, p =>
            {
                Color c = m.color;
                c.a = TweenMath.Lerp(from, end, p);
                m.color = c;
            });
        }

        private static Tweener LocalMoveAxis(Transform t, int axis, float end, float duration)
        {
            float from = 0f;
            return new Tweener(t, duration, () => from = t.localPosition[axis], p =>
            {
                Vector3 v = t.localPosition;
                v[axis] = TweenMath.Lerp(from, end, p);
                t.localPosition = v;
            });
        }

        // Tweens the Euler angles from the start to the end the shortest way (RotateMode.Fast); the end is
        // set as Quaternion.Euler(end).
        private static Tweener Rotate(Transform t, bool local, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero, delta = Vector3.zero;
            return new Tweener(t, duration,
                () =>
                {
                    from = local ? t.localEulerAngles : t.eulerAngles;
                    Vector3 d = end - from;
                    delta = new Vector3(TweenMath.Shortest(d.x), TweenMath.Shortest(d.y), TweenMath.Shortest(d.z));
                },
                p =>
                {
                    Quaternion q = Quaternion.Euler(p >= 1f ? end : from + delta * p);
                    if (local)
                    {
                        t.localRotation = q;
                    }
                    else
                    {
                        t.rotation = q;
                    }
                });
        }
    }

    internal static class TweenMath
    {
        public static float Evaluate(Ease ease, float p) => ease switch
        {
            Ease.Linear => p,
            Ease.OutSine => MathF.Sin(p * MathF.PI / 2f),
            Ease.OutExpo => 1f - MathF.Pow(2f, -10f * p),
            _ => p * (2f - p)
        };

        // At the end exactly the end value.
        public static float Lerp(float a, float b, float p) => p >= 1f ? b : a + (b - a) * p;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float p) => p >= 1f ? b : a + (b - a) * p;

        // An angle difference as the shortest signed turn, -180..180.
        public static float Shortest(float d) => ((d % 360f) + 540f) % 360f - 180f;

        // A unit direction: mostly the reverse of the last one, turned at random by up to randomness.
        public static Vector3 NewDirection(Vector3 last, float randomness)
        {
            Vector3 r = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            float k = Math.Clamp(randomness / 180f, 0f, 1f);
            Vector3 v = last == Vector3.zero ? r : last * -(1f - k) + r * k;
            return v.magnitude < 1e-4f ? Vector3.up : v.normalized;
        }
    }
}
