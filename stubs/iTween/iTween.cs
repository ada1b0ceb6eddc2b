// Stand-in for iTween (the game's modified copy): a tween component driven by Update, with the calls the game makes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutQuart, easeOutQuint, easeOutExpo, linear, easeOutBounce, easeOutBack, easeInOutBack, easeOutBackFeeble }

	// reverse: one trip to the target and back to the start (a pulse), then complete.
	public enum LoopType { none, loop, pingPong, reverse }

	public static class PARAM_LIST
	{
		public const string X = "x", Y = "y", Z = "z", TIME = "time", DELAY = "delay", EASE_TYPE = "easetype", LOOP_TYPE = "looptype",
			IS_LOCAL = "islocal", FROM = "from", TO = "to", CALL_UPDATE_METHOD = "onupdate", CALL_END_METHOD = "oncomplete";
	}

	enum Kind { Move, Scale, Rotate, Color, Value, ShakePosition, ShakeRotation }

	Hashtable args;
	Kind kind;
	EaseType ease;
	LoopType loop;
	float time, delay, wait, elapsed, vFrom, vTo, value;
	bool local, begun, backward, done;
	Vector3 from, to;
	Color cFrom, cTo;

	/// <summary>
	/// The real iTween.Hash logs an error and returns null when given an odd number of arguments;
	/// this stub never fails and silently drops the last unpaired argument.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, Hash("color", color, "time", time), Kind.Color); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }

	// Puts the object at the given spot now and moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Move);
		Transform tr = target.transform;
		Vector3 here = t.local ? tr.localPosition : tr.position;
		Vector3 start = t.Target("position", here);
		if (t.local) tr.localPosition = start; else tr.position = start;
		t.args["position"] = here;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.args = a;
		t.kind = kind;
		t.time = t.F("time", 1f);
		t.delay = t.F("delay", 0f);
		t.ease = a["easetype"] is EaseType ease ? ease : EaseType.easeOutExpo;
		t.loop = a["looptype"] is LoopType loop ? loop : LoopType.none;
		t.local = a["islocal"] is bool b && b;
		return t;
	}

	float F(string key, float def)
	{
		return args[key] == null ? def : Convert.ToSingle(args[key]);
	}

	Vector3 Target(string key, Vector3 cur)
	{
		if (args[key] is Vector3 v) return v;
		return new Vector3(F("x", cur.x), F("y", cur.y), F("z", cur.z));
	}

	void Update()
	{
		if (done) return;
		if (wait < delay) { wait += Time.deltaTime; return; }
		if (!begun) { Begin(); if (done) return; }
		else elapsed += Time.deltaTime;

		float p = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		Apply(backward ? 1f - p : p);
		Call("onupdate", kind == Kind.Value ? (object)value : null);
		if (p >= 1f) Finish();
	}

	// Runs after the delay, as iTween does: reads the start values and replaces a running tween of the same kind.
	void Begin()
	{
		begun = true;
		foreach (iTween t in GetComponents<iTween>())
		{
			if (t == this || t.done || !t.begun || t.kind != kind || kind == Kind.Value) continue;
			if (Same(t.args)) { Kill(); return; }
			t.Kill();
		}
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move: from = local ? tr.localPosition : tr.position; to = Target("position", from); break;
			case Kind.Scale: from = tr.localScale; to = Target("scale", from); break;
			case Kind.Rotate:
				from = Euler();
				to = Target("rotation", from);
				to = new Vector3(Clerp(from.x, to.x), Clerp(from.y, to.y), Clerp(from.z, to.z));
				break;
			case Kind.ShakePosition: from = local ? tr.localPosition : tr.position; to = Target("amount", Vector3.zero); break;
			case Kind.ShakeRotation: from = Euler(); to = Target("amount", Vector3.zero); break;
			case Kind.Color: cFrom = Col(false, Color.white); cTo = (Color)args["color"]; break;
			case Kind.Value: vFrom = F("from", 0f); vTo = F("to", 0f); break;
		}
	}

	bool Same(Hashtable other)
	{
		if (other.Count != args.Count) return false;
		foreach (DictionaryEntry e in args)
			if (!other.ContainsKey(e.Key) || !Equals(other[e.Key], e.Value)) return false;
		return true;
	}

	void Finish()
	{
		if (loop == LoopType.none || (loop == LoopType.reverse && backward))
		{
			Kill();
			Call("oncomplete", null);
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.loop) Apply(0f); else backward = !backward;
		if (loop == LoopType.reverse) return;
		wait = 0f;
		Call("oncomplete", null);
	}

	void Kill()
	{
		if (done) return;
		done = true;
		Destroy(this);
	}

	void Call(string callback, object param)
	{
		if (!(args[callback] is string method)) return;
		object o = args[callback + "target"];
		GameObject target = o == null ? gameObject : o as GameObject;
		if (target == null) return;
		if (param == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		Transform tr = transform;
		Vector3 v = from + (to - from) * e;
		switch (kind)
		{
			case Kind.Move: if (local) tr.localPosition = v; else tr.position = v; break;
			case Kind.Scale: tr.localScale = v; break;
			case Kind.Rotate: SetEuler(v); break;
			case Kind.ShakePosition: v = from + Shake(p); if (local) tr.localPosition = v; else tr.position = v; break;
			case Kind.ShakeRotation: SetEuler(from + Shake(p)); break;
			case Kind.Color: Col(true, new Color(L(cFrom.r, cTo.r, e), L(cFrom.g, cTo.g, e), L(cFrom.b, cTo.b, e), L(cFrom.a, cTo.a, e))); break;
			case Kind.Value: value = L(vFrom, vTo, e); break;
		}
	}

	// A random offset within the amount, dying away to nothing at the end.
	Vector3 Shake(float p)
	{
		Vector3 d = to * (1f - p);
		return new Vector3(UnityEngine.Random.Range(-d.x, d.x), UnityEngine.Random.Range(-d.y, d.y), UnityEngine.Random.Range(-d.z, d.z));
	}

	Vector3 Euler() { return local ? transform.localEulerAngles : transform.eulerAngles; }

	void SetEuler(Vector3 v) { if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; }

	// Reads (write false) or sets the colour of whatever shows the object.
	Color Col(bool write, Color c)
	{
		tk2dBaseSprite s = GetComponent<tk2dBaseSprite>();
		if (s != null) { if (write) s.color = c; return s.color; }
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) { if (write) sr.color = c; return sr.color; }
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) { if (write) r.material.color = c; return r.material.color; }
		return c;
	}

	static float L(float a, float b, float e) { return a + (b - a) * e; }

	// iTween's circular end angle: the shorter way round for a turn under a full circle.
	static float Clerp(float start, float end)
	{
		if (end - start < -180f) return end + 360f;
		return end - start > 180f ? end - 360f : end;
	}

	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f, feeble = 1f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeInOutQuad: t *= 2f; if (t < 1f) return t * t / 2f; t -= 1f; return -(t * (t - 2f) - 1f) / 2f;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInOutQuart: t *= 2f; if (t < 1f) return t * t * t * t / 2f; t -= 2f; return -(t * t * t * t - 2f) / 2f;
			case EaseType.easeOutQuint: t -= 1f; return t * t * t * t * t + 1f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((back + 1f) * t + back) + 1f;
			case EaseType.easeOutBackFeeble: t -= 1f; return t * t * ((feeble + 1f) * t + feeble) + 1f;
			case EaseType.easeInOutBack:
				{
					float s = back * 1.525f;
					t *= 2f;
					if (t < 1f) return t * t * ((s + 1f) * t - s) / 2f;
					t -= 2f;
					return (t * t * ((s + 1f) * t + s) + 2f) / 2f;
				}
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
