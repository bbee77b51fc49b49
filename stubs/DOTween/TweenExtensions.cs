// Working replacement for the DOTween tweening library: the chained settings and controls of a tween.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings return the tween for chaining; the controls accept a null tween and then do nothing.</summary>
    public static class TweenExtensions
    {
        /// <summary>-1 loops forever; 0 and 1 play once.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>Called once all loops have played (never for infinite loops, nor when killed).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>The end value is added to the value at start. No effect once the tween has started.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

        /// <summary>The duration is read as a speed in units (or degrees) per second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.isSpeedBased = isSpeedBased; return t; }

        /// <summary>Path tweens turn their target (around z) toward the point lookAhead further along the path.</summary>
        public static T SetLookAt<T>(this T t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null) where T : Tween
        {
            if (t is PathTween p) p.lookAhead = lookAhead;
            return t;
        }

        /// <summary>Starts from the given value (current + given when relative) and tweens to the current one; the target jumps at once.</summary>
        public static T From<T>(this T t, bool isRelative) where T : Tweener { t.MakeFrom(isRelative); return t; }

        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }

        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }

        public static void Kill(this Tween t) { if (t != null) t.killed = true; }

        /// <summary>True while the tween runs (its delay included): not paused, killed or complete.</summary>
        public static bool IsPlaying(this Tween t) => t != null && t.playing && !t.killed;
    }
}
