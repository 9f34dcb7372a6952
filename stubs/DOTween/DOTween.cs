// Stand-in for DOTween (DG.Tweening): fades, moves and scales tweened every frame from an object of its own.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>Drives every tween; lives on a DontDestroyOnLoad object made by the first tween.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only six of DOTween's many eases are defined here.
	/// </summary>
	public enum Ease { OutQuad, InQuad, InCirc, OutCirc, OutBack, OutExpo }

	public enum LoopType { Yoyo }

	public class Tweener
	{
		internal readonly object target;
		internal object id;
		internal bool killed;
		private readonly float duration;
		private readonly Func<Action<float>> begin;
		private Action<float> apply;
		private float delay, elapsed;
		private int loops = 1;
		private bool yoyo;
		private Ease ease = Ease.OutQuad;
		private TweenCallback onComplete;

		internal Tweener(object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
		}

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

		public Tweener SetDelay(float delay) { this.delay = delay; return this; }

		public Tweener SetId(object id) { this.id = id; return this; }

		/// <summary>loops -1 repeats forever; Yoyo plays every other cycle backwards.</summary>
		public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; yoyo = loopType == LoopType.Yoyo; return this; }

		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

		/// <summary>Advances by dt; true when finished or when its target was destroyed.</summary>
		internal bool Step(float dt)
		{
			if (target is UnityEngine.Object o && o == null) return true;
			if (delay > 0) {
				delay -= dt;
				if (delay > 0) return false;
				dt = -delay;
			}
			if (apply == null) apply = begin();
			elapsed += dt;
			if (loops >= 0 && elapsed >= duration * loops) {
				apply(yoyo && loops % 2 == 0 ? 0f : 1f);
				onComplete?.Invoke();
				return true;
			}
			int cycle = (int)(elapsed / duration);
			float t = elapsed / duration - cycle;
			if (yoyo && cycle % 2 == 1) t = 1 - t;
			apply(Evaluate(ease, t));
			return false;
		}

		private static float Evaluate(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease) {
				case Ease.InQuad: return t * t;
				case Ease.InCirc: return 1 - MathF.Sqrt(1 - t * t);
				case Ease.OutCirc: t -= 1; return MathF.Sqrt(1 - t * t);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
				default: return t * (2 - t);
			}
		}
	}

	public static class DOTween
	{
		private static readonly List<Tweener> tweens = new List<Tweener>();
		private static DOTweenComponent driver;

		/// <summary>Kills the tweens whose target or id is targetOrId; they do not complete.</summary>
		public static void Kill(object targetOrId)
		{
			// Unlike DOTween's Kill, which takes an optional complete flag and returns the number
			// of tweens killed, this one has no such flag and returns nothing.
			foreach (Tweener t in tweens) {
				if ((t.target != null && t.target.Equals(targetOrId)) || (t.id != null && t.id.Equals(targetOrId))) t.killed = true;
			}
		}

		/// <summary>Tweens only the alpha of the colour; like the real one it has no target.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Alpha(null, getter, setter, endValue, duration);
		}

		internal static Tweener Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Add(new Tweener(target, duration, () => {
				float from = getter().a;
				return p => { Color c = getter(); c.a = from + (endValue - from) * p; setter(c); };
			}));
		}

		internal static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new Tweener(target, duration, () => {
				Vector3 from = getter();
				return p => setter(from + (endValue - from) * p);
			}));
		}

		private static Tweener Add(Tweener tween)
		{
			if (driver == null) {
				// A driver that exists but compares equal to null was destroyed (the host's reset): its tweens go with it.
				if ((object)driver != null) tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Step(float dt)
		{
			foreach (Tweener t in tweens.ToArray()) {
				if (!t.killed && t.Step(dt)) t.killed = true;
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return DOTween.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>
		/// Returns nothing and takes no complete flag, unlike DOTween's DOKill, which returns the
		/// number of tweens killed and can complete them first.
		/// </summary>
		public static void DOKill(this Component target)
		{
			DOTween.Kill(target);
		}
	}
}
