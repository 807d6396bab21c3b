/*
 * Stand-in for DOTween (DG.Tweening): DOLocalMoveY moves a transform's local y over the frames,
 * linearly, and calls OnComplete's action at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal float from, to, start, duration;
        internal Action complete;

        public Tweener OnComplete(Action action)
        {
            complete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly List<Tweener> running = new List<Tweener>();

        static ShortcutExtensions()
        {
            Engine.AfterUpdate += Tick;
            Engine.ResetStatics += running.Clear;
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var t = new Tweener { target = target, from = target.localPosition.y, to = endValue, start = Engine.Time, duration = duration };
            running.Add(t);
            return t;
        }

        private static void Tick()
        {
            foreach (Tweener t in running.ToList())
            {
                if (t.target == null) { running.Remove(t); continue; }
                // Linear in time, whereas DOTween's own tweens default to the OutQuad ease.
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01((Engine.Time - t.start) / t.duration);
                Vector3 p = t.target.localPosition;
                t.target.localPosition = new Vector3(p.x, Mathf.Lerp(t.from, t.to, k), p.z);
                if (k >= 1)
                {
                    running.Remove(t);
                    t.complete?.Invoke();
                }
            }
        }
    }
}
