// Working replacement for the DOTween tweening library: the tween types (timing, loops, easing, values, paths).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween: delay, loops, easing and callbacks. Subclasses read their start value when the tween
    /// starts (after its delay) and write the eased value to the target.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;          // seconds per loop; the speed until start when speed-based
        internal float delay, delayElapsed, elapsed;
        internal int loops = 1, loop;     // loops: -1 forever, 0 and 1 once; loop: index of the current loop
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, isSpeedBased, isFrom, fromRelative;
        internal bool playing = true, started, killed, done;
        internal TweenCallback onComplete;

        /// <summary>Reads the start value, works out the change and, when speed-based, the duration.</summary>
        internal abstract void Startup();

        /// <summary>Writes the value at eased progress e of the given loop (non-zero only for Incremental).</summary>
        internal abstract void Apply(float e, int loopIndex);

        internal void Start()
        {
            started = true;
            Startup();
        }

        /// <summary>Applies progress p (0..1) of the current loop: backwards on odd Yoyo loops.</summary>
        internal void Goto(float p)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Apply(Easing.Evaluate(ease, p), loopType == LoopType.Incremental ? loop : 0);
        }

        /// <summary>Advances by dt seconds; false once the tween is over (completed, killed or target destroyed).</summary>
        internal bool Tick(float dt)
        {
            if (killed) return false;
            if (target == null) { killed = true; return false; }
            if (!playing) return true;
            if (!done)
            {
                if (delayElapsed < delay)
                {
                    delayElapsed += dt;
                    if (delayElapsed < delay) return true;
                    dt = delayElapsed - delay;
                }
                if (!started) Start();
                elapsed += dt;
                int total = loops < 0 ? -1 : Math.Max(loops, 1);
                while (duration > 0 && elapsed >= duration && (total < 0 || loop < total - 1)) { elapsed -= duration; loop++; }
                if (duration > 0 && (total < 0 || loop < total - 1 || elapsed < duration))
                {
                    Goto(elapsed / duration);
                    return true;
                }
                Goto(1);
            }
            killed = true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    /// <summary>The type the DO* shortcuts return.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>From: jumps to the given (or, relative, current + given) value now and tweens back to the current one.</summary>
        internal void MakeFrom(bool relative)
        {
            isFrom = true;
            fromRelative = relative;
            Start();
            Goto(0);
        }
    }

    /// <summary>Tweens a value held as a Vector3 (floats use x) through a getter and a setter.</summary>
    internal sealed class ValueTween : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 start, change;
        internal bool wrapAngles;         // Fast rotation: each axis turns at most 180 degrees
        internal Action onStartup;

        internal ValueTween(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
        }

        internal override void Startup()
        {
            if (onStartup != null) onStartup();
            Vector3 now = getter();
            if (isFrom) { start = fromRelative || isRelative ? now + endValue : endValue; change = now - start; }
            else { start = now; change = (isRelative ? now + endValue : endValue) - now; }
            if (wrapAngles && !isRelative) change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
            if (isSpeedBased) duration = duration > 0 ? change.magnitude / duration : 0;
        }

        internal override void Apply(float e, int loopIndex) => setter(start + change * (e + loopIndex));

        static float Wrap(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            if (a < -180f) a += 360f;
            return a;
        }
    }

    /// <summary>Moves a transform through waypoints that start at its current position, at constant speed along the path.</summary>
    internal sealed class PathTween : Tweener
    {
        readonly Transform tr;
        readonly bool local;
        readonly Vector3[] waypoints;
        readonly PathType pathType;
        readonly PathMode pathMode;
        readonly int resolution;
        internal float lookAhead = -1;    // below 0: the rotation is left alone
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>();   // path length up to each point

        internal PathTween(Transform tr, bool local, Vector3[] waypoints, PathType pathType, PathMode pathMode, int resolution)
        {
            this.tr = tr;
            this.local = local;
            this.waypoints = waypoints;
            this.pathType = pathType;
            this.pathMode = pathMode;
            this.resolution = Math.Max(1, resolution);
        }

        internal override void Startup()
        {
            List<Vector3> nodes = new List<Vector3> { local ? tr.localPosition : tr.position };
            foreach (Vector3 w in waypoints)
                if ((w - nodes[nodes.Count - 1]).magnitude > 1e-4f) nodes.Add(w);
            points.Clear();
            if (pathType == PathType.CatmullRom && nodes.Count > 1)
            {
                for (int i = 0; i < nodes.Count - 1; i++)
                {
                    Vector3 p0 = i > 0 ? nodes[i - 1] : nodes[0] * 2 - nodes[1];
                    Vector3 p3 = i + 2 < nodes.Count ? nodes[i + 2] : nodes[i + 1] * 2 - nodes[i];
                    for (int s = 0; s < resolution; s++)
                        points.Add(CatmullRom(p0, nodes[i], nodes[i + 1], p3, s / (float)resolution));
                }
                points.Add(nodes[nodes.Count - 1]);
            }
            else points.AddRange(nodes);
            lengths.Clear();
            lengths.Add(0);
            for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + (points[i] - points[i - 1]).magnitude);
            if (isSpeedBased) duration = duration > 0 ? lengths[lengths.Count - 1] / duration : 0;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * t2 + (p3 - p0 + (p1 - p2) * 3) * t3) * 0.5f;
        }

        /// <summary>The point at fraction e (clamped to 0..1) of the path's length.</summary>
        Vector3 Evaluate(float e)
        {
            float d = Math.Clamp(e, 0f, 1f) * lengths[lengths.Count - 1];
            for (int i = 1; i < points.Count; i++)
            {
                if (d <= lengths[i])
                {
                    float seg = lengths[i] - lengths[i - 1];
                    return seg > 0 ? Vector3.LerpUnclamped(points[i - 1], points[i], (d - lengths[i - 1]) / seg) : points[i];
                }
            }
            return points[points.Count - 1];
        }

        internal override void Apply(float e, int loopIndex)
        {
            Vector3 p = Evaluate(e);
            if (local) tr.localPosition = p; else tr.position = p;
            if (lookAhead < 0) return;
            float a = Math.Min(Math.Clamp(e, 0f, 1f), 1 - lookAhead);
            Vector3 dir = Evaluate(a + lookAhead) - Evaluate(a);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) dir = -dir;
            if (dir.magnitude < 1e-6f) return;
            float angle = MathF.Atan2(dir.y, dir.x) * 180f / MathF.PI - (pathMode == PathMode.TopDown2D ? 90f : 0f);
            if (local) tr.localEulerAngles = new Vector3(0, 0, angle); else tr.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    /// <summary>The easing curves: progress 0..1 to eased progress (0 at 0, 1 at 1).</summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                case Ease.OutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - 4 * (1 - p) * (1 - p) * (1 - p);
                case Ease.InOutExpo:
                    if (p <= 0 || p >= 1) return p <= 0 ? 0 : 1;
                    return p < 0.5f ? MathF.Pow(2, 20 * p - 10) / 2 : (2 - MathF.Pow(2, 10 - 20 * p)) / 2;
                case Ease.InCirc: return 1 - MathF.Sqrt(Math.Max(0, 1 - p * p));
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return 1 + (s + 1) * (p - 1) * (p - 1) * (p - 1) + s * (p - 1) * (p - 1);
                case Ease.OutBounce:
                    if (p < 1 / 2.75f) return 7.5625f * p * p;
                    if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                    if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                    p -= 2.625f / 2.75f;
                    return 7.5625f * p * p + 0.984375f;
                default: return p;
            }
        }
    }
}
