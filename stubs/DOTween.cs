// Stand-in for DOTween (DG.Tweening): a scale tween run on the frame loop. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal Ease ease;
        internal LoopType loopType;

        internal void Update()
        {
            if (!target)
            {
                running.Remove(this);
                return;
            }
            // Only endless loops are asked for (SetLoops(-1)).
            elapsed += Time.deltaTime;
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            if (ease == Ease.InOutSine)
                t = (float)(0.5 - Math.Cos(Math.PI * t) / 2);
            target.localScale = from + (to - from) * t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Engine.Tick -= Tick;
            Engine.Tick += Tick;
            var tween = new Tweener { target = target, from = target.localScale, to = endValue, duration = duration };
            Tweener.running.Add(tween);
            return tween;
        }

        public static void DOKill(this Transform target)
        {
            Tweener.running.RemoveAll(t => t.target == target);
        }

        static void Tick()
        {
            foreach (Tweener tween in Tweener.running.ToArray())
                tween.Update();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }

        public static Tweener SetLoops(this Tweener tween, int loops, LoopType loopType)
        {
            tween.loopType = loopType;
            return tween;
        }
    }
}
