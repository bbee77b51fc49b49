// Working replacement for the DOTween tweening library: the DO* shortcuts on components that start tweens.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Registers a new tween; a zero duration sets the end value at once (OnComplete follows on the next tick).</summary>
        static Tweener Create(UnityEngine.Object target, float duration, Tweener t)
        {
            t.target = target;
            t.duration = duration;
            TweenUpdater.Add(t);
            if (duration <= 0)
            {
                t.Start();
                t.Goto(1);
                t.done = true;
            }
            return t;
        }

        static Tweener Value(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
            => Create(target, duration, new ValueTween(getter, setter, endValue));

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Value(target, duration, () => new Vector3(target.color.a, 0, 0),
                v => { Color c = target.color; c.a = v.x; target.color = c; }, new Vector3(endValue, 0, 0));

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => Value(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue));

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Value(target, duration, () => new Vector3(target.localScale.x, 0, 0),
                v => { Vector3 s = target.localScale; s.x = v.x; target.localScale = s; }, new Vector3(endValue, 0, 0));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => Value(target, duration, () => new Vector3(target.position.x, 0, 0),
                v => { Vector3 p = target.position; p.x = v.x; target.position = p; }, new Vector3(endValue, 0, 0));

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Value(target, duration, () => new Vector3(target.position.y, 0, 0),
                v => { Vector3 p = target.position; p.y = v.x; target.position = p; }, new Vector3(endValue, 0, 0));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Value(target, duration, () => target.localPosition,
                v => target.localPosition = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v, endValue);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, true, endValue, duration, mode);

        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            ValueTween t;
            if (mode == RotateMode.LocalAxisAdd)
            {
                // Tweens the added angles from zero and applies them on top of the rotation at start.
                Quaternion start = Quaternion.identity;
                t = new ValueTween(() => Vector3.zero, v =>
                {
                    Quaternion q = start * Quaternion.Euler(v.x, v.y, v.z);
                    if (local) target.localRotation = q; else target.rotation = q;
                }, endValue);
                t.onStartup = () => start = local ? target.localRotation : target.rotation;
            }
            else
            {
                t = new ValueTween(() => local ? target.localEulerAngles : target.eulerAngles,
                    v => { if (local) target.localEulerAngles = v; else target.eulerAngles = v; }, endValue);
                t.wrapAngles = true;
            }
            return Create(target, duration, t);
        }

        /// <summary>Tweens the body's rotation (degrees) to the given angle, without wrapping.</summary>
        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration)
            => Value(target, duration, () => new Vector3(target.rotation, 0, 0), v => target.rotation = v.x, new Vector3(endValue, 0, 0));

        /// <summary>
        /// gizmoColor is ignored here. In DOTween it only sets the colour of the path gizmo drawn
        /// in the editor.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10, Color? gizmoColor = null)
            => Create(target, duration, new PathTween(target, false, path, pathType, pathMode, resolution));

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10, Color? gizmoColor = null)
            => Create(target, duration, new PathTween(target, true, path, pathType, pathMode, resolution));

        /// <summary>Kills every tween started on this component (no OnComplete).</summary>
        public static void DOKill(this Component target) => TweenUpdater.KillTweensOf(target);
    }
}
