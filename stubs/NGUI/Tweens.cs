// Stand-in for NGUI's tweens: UITweener, TweenAlpha, TweenScale and TweenPosition. Begin reuses or
// adds the tweener on the object and runs it from the current value to the target in game time.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
	}

	public Method method = Method.Linear;
	public string callWhenFinished;
	public GameObject eventReceiver;
	public float duration;

	private float mElapsed;

	protected abstract void Sample(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.mElapsed = 0;
		tween.method = Method.Linear;
		tween.callWhenFinished = null;
		tween.eventReceiver = null;
		tween.enabled = true;
		return tween;
	}

	// A zero duration sets the value at once and sends nothing.
	protected void StartOrFinish()
	{
		if (duration <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}

	void Update()
	{
		// Advances by Time.deltaTime, whereas NGUI's tweeners ignore the time scale by default and
		// run on real time.
		mElapsed += Time.deltaTime;
		float factor = Math.Min(1f, mElapsed / duration);
		Sample(Ease(factor));
		if (factor >= 1f)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished);
			}
		}
	}

	private float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn:
				return f * f;
			case Method.EaseOut:
				return 1f - (1f - f) * (1f - f);
			case Method.EaseInOut:
				return f * f * (3f - 2f * f);
			// NGUI's own BounceIn bounces within 0 to 1 and never overshoots; the EaseIn and
			// EaseInOut formulas here also differ from NGUI's sine-based curves.
			case Method.BounceIn:
				// Overshoots the target, then settles on it.
				return f < 0.7f ? 1.2f * f / 0.7f : 1.2f - 0.2f * (f - 0.7f) / 0.3f;
			default:
				return f;
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to;
	private float mAlpha = 1f;

	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = value;
			}
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		tween.StartOrFinish();
		return tween;
	}

	protected override void Sample(float factor)
	{
		value = from + (to - from) * factor;
	}
}

// What TweenScale and TweenPosition share: a Vector3 of the transform run from one value to another.
public abstract class TweenVector3 : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected abstract Vector3 value { get; set; }

	protected static T Begin<T>(GameObject go, float duration, Vector3 target) where T : TweenVector3, new()
	{
		T tween = Begin<T>(go, duration);
		tween.from = tween.value;
		tween.to = target;
		tween.StartOrFinish();
		return tween;
	}

	protected override void Sample(float factor)
	{
		value = from + (to - from) * factor;
	}
}

public class TweenScale : TweenVector3
{
	protected override Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, scale);
	}
}

public class TweenPosition : TweenVector3
{
	protected override Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, pos);
	}
}
