// Stand-in for the LeanTween tweening plug-in: moves and scales objects over the engine's frames, then calls the completion.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five ease types here, where LeanTween's own LeanTweenType has many more.
/// </summary>
public enum LeanTweenType { linear, easeOutExpo, easeInOutCirc, easeInOutQuad, easeInOutCubic }

public class LTDescr
{
	internal enum Kind { Move, MoveAnchored, Scale }

	internal GameObject target;
	internal Kind kind;
	internal Vector3 from, to;
	internal float time, passed, delay;
	bool started, ignoreTimeScale;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;
	Action<object> onCompleteObj;
	object param;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam) { onCompleteObj = onComplete; param = onCompleteParam; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

	Vector3 Value
	{
		get => kind == Kind.Scale ? target.transform.localScale : kind == Kind.Move ? target.transform.position : (Vector3)((RectTransform)target.transform).anchoredPosition;
		set
		{
			if (kind == Kind.Scale) target.transform.localScale = value;
			else if (kind == Kind.Move) target.transform.position = value;
			else ((RectTransform)target.transform).anchoredPosition = value;
		}
	}

	// Moves the tween on by one frame; true when it has finished.
	internal bool Advance()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0) return false;
			dt = -delay;
		}
		if (!started)
		{
			started = true;
			from = Value;
		}
		passed += dt;
		bool done = passed >= time - 1e-4f;
		Value = done ? to : from + (to - from) * Ease(passed / time);
		return done;
	}

	internal void Complete()
	{
		onComplete?.Invoke();
		onCompleteObj?.Invoke(param);
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
			case LeanTweenType.easeInOutCirc: return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
			default: return t;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		EngineHost.OnFrame += Update;
		EngineHost.Resetting += tweens.Clear;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.Move, to, time);
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => Add(rectTrans.gameObject, LTDescr.Kind.MoveAnchored, to, time);
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.Scale, to, time);

	static LTDescr Add(GameObject target, LTDescr.Kind kind, Vector3 to, float time)
	{
		var d = new LTDescr { target = target, kind = kind, to = to, time = time };
		tweens.Add(d);
		return d;
	}

	// A tween whose object was destroyed is dropped without its completion.
	static void Update()
	{
		foreach (var t in tweens.ToArray())
		{
			if (t.target == null) tweens.Remove(t);
			else if (t.Advance())
			{
				tweens.Remove(t);
				t.Complete();
			}
		}
	}
}
