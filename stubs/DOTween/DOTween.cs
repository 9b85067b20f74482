// Stand-in for DOTween (DG.Tweening): tweens, sequences and the component that runs them each frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Called when a tween completes or a sequence reaches a callback.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Starts sequences and keeps the runner that plays every tween.
    /// </summary>
    public static class DOTween
    {
        private static DOTweenComponent runner;

        /// <summary>
        /// An empty sequence; it plays from the next frame on.
        /// </summary>
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Play(sequence);
            return sequence;
        }

        /// <summary>
        /// Hands the tween to the runner, which advances it every frame in scaled time. The runner
        /// is made again if it was destroyed.
        /// </summary>
        internal static void Play(Tween tween)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            runner.tweens.Add(tween);
        }

        /// <summary>
        /// Takes the tween off the runner, as a sequence now plays it.
        /// </summary>
        internal static void Unplay(Tween tween)
        {
            if (runner != null)
            {
                runner.tweens.Remove(tween);
            }
        }
    }

    /// <summary>
    /// Something that plays over time: a Tweener or a Sequence.
    /// </summary>
    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal float duration;
        internal float position;
        internal bool completed;
        internal bool killed;

        /// <summary>
        /// Moves the tween to the given time since its start; at or past the duration it
        /// completes, and it is killed without callbacks once its target is destroyed.
        /// </summary>
        internal abstract void GoTo(float time);

        protected void Complete()
        {
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Moves one value of a target from the value it has when the tween starts to an end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Object target;
        private readonly System.Action start;
        private readonly System.Action<float> apply;
        private bool started;

        /// <param name="start">Reads the start value.</param>
        /// <param name="apply">Writes the value at a progress of 0..1.</param>
        internal Tweener(Object target, float duration, System.Action start, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
            DOTween.Play(this);
            // A zero-length tween is a setter: its end value holds from now on.
            if (duration <= 0f)
            {
                Apply(0f);
            }
        }

        internal override void GoTo(float time)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            position = time;
            Apply(time);
            if (time >= duration)
            {
                Complete();
            }
        }

        private void Apply(float time)
        {
            if (!started)
            {
                started = true;
                start();
            }
            float t = time < duration ? time / duration : 1f;
            // DOTween's default ease, OutQuad: fast at first, slowing to the end.
            apply(t * (2f - t));
        }
    }

    /// <summary>
    /// Tweens, intervals and callbacks played one after another, or together where joined.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private class Step
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Step> steps = new List<Step>();
        private float lastStart;

        internal Sequence()
        {
        }

        /// <summary>
        /// Plays the tween after everything added so far.
        /// </summary>
        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        /// <summary>
        /// Plays the tween together with the tween, interval or callback added last.
        /// </summary>
        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        /// <summary>
        /// Waits the given seconds before what is added next.
        /// </summary>
        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        /// <summary>
        /// Calls the callback once everything added so far has played.
        /// </summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            lastStart = duration;
            steps.Add(new Step { at = duration, callback = callback });
            return this;
        }

        private Sequence Insert(float at, Tween t)
        {
            DOTween.Unplay(t);
            lastStart = at;
            steps.Add(new Step { at = at, tween = t });
            duration = System.Math.Max(duration, at + t.duration);
            return this;
        }

        internal override void GoTo(float time)
        {
            position = time;
            for (int i = 0; i < steps.Count; i++)
            {
                Step step = steps[i];
                if (time < step.at)
                {
                    continue;
                }
                if (step.callback != null)
                {
                    TweenCallback callback = step.callback;
                    step.callback = null;
                    callback();
                }
                else if (step.tween != null && !step.tween.completed)
                {
                    step.tween.GoTo(time - step.at);
                    if (step.tween.killed)
                    {
                        killed = true;
                        return;
                    }
                }
            }
            if (time >= duration)
            {
                Complete();
            }
        }
    }

    /// <summary>
    /// Settings chained onto a tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Sets the callback for when the tween completes.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// Advances every playing tween by the frame's scaled time and drops the finished ones. Tweens
    /// started during a frame's pass play from the next frame on.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            List<Tween> playing = new List<Tween>(tweens);
            for (int i = 0; i < playing.Count; i++)
            {
                Tween tween = playing[i];
                try
                {
                    tween.GoTo(tween.position + Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    // As in DOTween's safe mode: the error is logged and the tween ends.
                    Player.LogException(e);
                    tween.killed = true;
                }
                if (tween.completed || tween.killed)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
