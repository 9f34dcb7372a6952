// Stand-in for iTween: hash-driven scale, move, colour and value tweens, one component per tween on the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeInOutBack, easeInOutBounce }

	private Hashtable args;
	private string kind;
	private float time, delay, elapsed;
	private EaseType easeType;
	private bool started, done;
	private Action<float> apply;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	/// <summary>Jumps to "scale" at once and tweens back to the current scale.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 original = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		args["scale"] = original;
		Launch(target, "scale", args);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, "move", Hash("position", position, "time", time));
	}

	/// <summary>Tweens the SpriteRenderer's colour; with "includechildren" true the children's too.</summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Launch(target, "color", args);
		// Children are tweened only when "includechildren" is given as true in this stub; in
		// iTween a missing key counts as true.
		if (args.ContainsKey("includechildren") && (bool)args["includechildren"]) {
			foreach (Transform child in target.transform) {
				ColorTo(child.gameObject, args);
			}
		}
	}

	/// <summary>Tweens the alpha only, to "amount" (or "alpha" when there is no "amount").</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		args["a"] = args.ContainsKey("amount") ? args["amount"] : args["alpha"];
		ColorTo(target, args);
	}

	/// <summary>Sends "onupdate" with each value from "from" to "to" to "onupdatetarget" (or the object).</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	private static Hashtable Clean(Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) {
			clean[((string)e.Key).ToLowerInvariant()] = e.Value;
		}
		return clean;
	}

	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = Clean(args);
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.easeType = tween.args.ContainsKey("easetype") ? (EaseType)tween.args["easetype"] : EaseType.easeOutExpo;
	}

	private float Float(string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (done) return;
		float dt = Time.deltaTime;
		if (!started) {
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
			Begin();
		}
		elapsed += dt;
		float t = time > 0 ? Math.Min(elapsed / time, 1f) : 1f;
		apply(t < 1 ? Evaluate(easeType, t) : 1f);
		if (t >= 1) Finish();
	}

	/// <summary>Stops this object's running tweens of the same kind and takes the start values.</summary>
	private void Begin()
	{
		started = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.started && !other.done && other.kind == kind) {
				other.done = true;
				Destroy(other);
			}
		}
		switch (kind) {
			case "scale": {
				Vector3 from = transform.localScale, to = (Vector3)args["scale"];
				apply = p => transform.localScale = from + (to - from) * p;
				break;
			}
			case "move": {
				Vector3 from = transform.position, to = (Vector3)args["position"];
				apply = p => transform.position = from + (to - from) * p;
				break;
			}
			case "color": {
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if (sr == null) { apply = p => { }; break; }
				Color from = sr.color, to = from;
				if (args.ContainsKey("color")) to = (Color)args["color"];
				if (args.ContainsKey("a")) to.a = Convert.ToSingle(args["a"]);
				apply = p => sr.color = new Color(from.r + (to.r - from.r) * p, from.g + (to.g - from.g) * p,
					from.b + (to.b - from.b) * p, from.a + (to.a - from.a) * p);
				break;
			}
			case "value": {
				float from = Float("from", 0f), to = Float("to", 0f);
				GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
				string method = args["onupdate"] as string;
				apply = p => { if (method != null && receiver != null) receiver.SendMessage(method, from + (to - from) * p); };
				break;
			}
		}
	}

	private void Finish()
	{
		done = true;
		Destroy(this);
		string method = args["oncomplete"] as string;
		if (method == null) return;
		GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
		if (receiver == null) return;
		if (args.ContainsKey("oncompleteparams")) {
			receiver.SendMessage(method, args["oncompleteparams"]);
		} else {
			receiver.SendMessage(method);
		}
	}

	private static float Evaluate(EaseType ease, float t)
	{
		switch (ease) {
			case EaseType.easeInOutBack: {
				const float s = 1.70158f * 1.525f;
				float u = 2 * t;
				if (u < 1) return u * u * ((s + 1) * u - s) / 2;
				u -= 2;
				return (u * u * ((s + 1) * u + s) + 2) / 2;
			}
			case EaseType.easeInOutBounce:
				return t < 0.5f ? (1 - BounceOut(1 - 2 * t)) / 2 : (1 + BounceOut(2 * t - 1)) / 2;
			default:
				return 1 - MathF.Pow(2, -10 * t);
		}
	}

	private static float BounceOut(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1 / d) return n * t * t;
		if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
