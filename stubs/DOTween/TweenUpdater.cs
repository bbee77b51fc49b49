// Working replacement for the DOTween tweening library: the hidden behaviour that ticks every tween once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Lives on a GameObject made on the first tween (kept across scene loads) and advances all
    /// tweens by the scaled frame time. When that object is destroyed (a full reset), the tweens are
    /// forgotten and the next tween makes a fresh updater.
    /// </summary>
    internal sealed class TweenUpdater : MonoBehaviour
    {
        static TweenUpdater instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                instance = go.AddComponent<TweenUpdater>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void KillTweensOf(Object target)
        {
            foreach (Tween t in tweens)
                if (ReferenceEquals(t.target, target)) t.killed = true;
        }

        void Update()
        {
            if (this != instance) return;
            foreach (Tween t in tweens.ToArray())
                if (!t.Tick(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
