// Stand-in for the LeanTween tweening library: tweens that run frame by frame on the engine
// stand-in's loop, with the members and eases that the game calls.
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeOutQuart,
	easeInOutSine
}

public class LTDescr
{
	public int uniqueId;
	internal GameObject gameObject;
	internal float from, to, time, passed;
	internal Action<float> onUpdate;
	internal Action onComplete;
	internal Func<float, float> ease = t => t;

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		// Adds the new callback to any earlier one, whereas LeanTween replaces it.
		this.onUpdate += onUpdate;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setEase(LeanTweenType type)
	{
		// Only two eases besides linear exist here, and any other type falls back to linear,
		// unlike LeanTween, which has its own curve for each type.
		if (type == LeanTweenType.easeOutQuart) ease = t => 1f - Mathf.Pow(1f - t, 4f);
		else if (type == LeanTweenType.easeInOutSine) ease = t => (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
		else ease = t => t;
		return this;
	}

	public LTDescr setEase(AnimationCurve curve)
	{
		ease = curve.Evaluate;
		return this;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static int lastId;

	static LeanTween()
	{
		Engine.onUpdate += Update;
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		var tween = new LTDescr { uniqueId = ++lastId, gameObject = gameObject, from = from, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(onUpdate);
	}

	public static LTDescr rotateX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return value(gameObject, v => t.localEulerAngles = new Vector3(v, t.localEulerAngles.y, t.localEulerAngles.z), t.localEulerAngles.x, to, time);
	}

	/// <summary>Turns by adding to the Euler angles, which is exact about the roll axis the game uses.</summary>
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Transform t = gameObject.transform;
		float turned = 0f;
		return value(gameObject, v =>
		{
			t.localEulerAngles += axis * (v - turned);
			turned = v;
		}, 0f, add, time);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = t.position;
		return value(gameObject, v => t.position = from + (to - from) * v, 0f, 1f, time);
	}

	public static void cancel(int uniqueId)
	{
		tweens.RemoveAll(t => t.uniqueId == uniqueId);
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => t.gameObject == gameObject);
	}

	static void Update()
	{
		foreach (var tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween)) continue;
			if (tween.gameObject == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.passed += Time.deltaTime;
			float ratio = tween.time > 0f ? Mathf.Clamp01(tween.passed / tween.time) : 1f;
			if (tween.onUpdate != null) tween.onUpdate(tween.from + (tween.to - tween.from) * tween.ease(ratio));
			if (ratio >= 1f && tweens.Remove(tween) && tween.onComplete != null) tween.onComplete();
		}
	}
}
