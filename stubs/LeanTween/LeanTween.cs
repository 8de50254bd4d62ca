// Replaces the LeanTween tweening library, which NuGet doesn't serve here: LeanTween, the calls
// that start, cancel and query tweens. The tweens are advanced by a hidden MonoBehaviour on a
// DontDestroyOnLoad object made on first use, each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween
{
	private static readonly List<LTDescr> _Tweens = new List<LTDescr>();
	private static LeanTweenDriver _Driver;

	// ---- movement ----

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform trans = gameObject.transform;
		Vector3 from = Vector3.zero;
		return _Push(gameObject, time, () => { from = trans.position; },
			(ratio) => { trans.position = _Lerp(from, to, ratio); });
	}

	/// <summary>Follows the target transform's position while it moves.</summary>
	public static LTDescr move(GameObject gameObject, Transform to, float time)
	{
		Transform trans = gameObject.transform;
		Vector3 from = Vector3.zero;
		return _Push(gameObject, time, () => { from = trans.position; },
			(ratio) => { trans.position = _Lerp(from, to.position, ratio); });
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		Transform trans = gameObject.transform;
		float from = 0f;
		return _Push(gameObject, time, () => { from = trans.position.y; },
			(ratio) =>
			{
				Vector3 pos = trans.position;
				trans.position = new Vector3(pos.x, from + (to - from) * ratio, pos.z);
			});
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform trans = gameObject.transform;
		float from = 0f;
		return _Push(gameObject, time, () => { from = trans.localPosition.x; },
			(ratio) =>
			{
				Vector3 pos = trans.localPosition;
				trans.localPosition = new Vector3(from + (to - from) * ratio, pos.y, pos.z);
			});
	}

	/// <summary>Turns the z angle (degrees) the short way round, as LeanTween does.</summary>
	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform trans = gameObject.transform;
		float from = 0f;
		float target = to;
		return _Push(gameObject, time,
			() =>
			{
				from = trans.eulerAngles.z;
				target = _ClosestRot(from, to);
			},
			(ratio) =>
			{
				Vector3 euler = trans.eulerAngles;
				trans.eulerAngles = new Vector3(euler.x, euler.y, from + (target - from) * ratio);
			});
	}

	// ---- alpha ----

	/// <summary>
	/// Fades the material colour of the Renderers on the object and its children, as LeanTween
	/// does. UI graphics have no Renderer, so on a UI object only the timing (delay, onComplete)
	/// takes effect; the UI form is alpha(RectTransform).
	/// </summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		float from = 1f;
		return _Push(gameObject, time,
			() =>
			{
				Renderer own = gameObject.GetComponent<Renderer>();
				from = own != null ? own.material.color.a : 1f;
			},
			(ratio) =>
			{
				float a = from + (to - from) * ratio;
				foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
				{
					Color color = renderer.material.color;
					color.a = a;
					renderer.material.color = color;
				}
			});
	}

	/// <summary>Fades the UI graphics (Image, RawImage, Text) on the object and its children.</summary>
	public static LTDescr alpha(RectTransform rectTransform, float to, float time)
	{
		return _PushAlpha<Graphic>(rectTransform.gameObject, to, time);
	}

	/// <summary>Fades the UI Texts on the object and its children.</summary>
	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
	{
		return _PushAlpha<Text>(rectTransform.gameObject, to, time);
	}

	// ---- control ----

	/// <summary>Stops every tween on the object without calling its onComplete.</summary>
	public static void cancel(GameObject gameObject)
	{
		_Tweens.RemoveAll((tween) => tween.m_pTarget == gameObject);
	}

	public static bool isTweening(GameObject gameObject)
	{
		return _Tweens.Exists((tween) => tween.m_pTarget == gameObject);
	}

	// ---- inner workings ----

	private static LTDescr _PushAlpha<T>(GameObject gameObject, float to, float time) where T : Graphic
	{
		float from = 1f;
		return _Push(gameObject, time,
			() =>
			{
				T own = gameObject.GetComponent<T>();
				from = own != null ? own.color.a : 1f;
			},
			(ratio) =>
			{
				float a = from + (to - from) * ratio;
				foreach (T graphic in gameObject.GetComponentsInChildren<T>())
				{
					Color color = graphic.color;
					color.a = a;
					graphic.color = color;
				}
			});
	}

	private static LTDescr _Push(GameObject gameObject, float time, Action begin, Action<float> apply)
	{
		if (_Driver == null)
		{
			GameObject driverObject = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(driverObject);
			_Driver = driverObject.AddComponent<LeanTweenDriver>();
		}
		LTDescr tween = new LTDescr(gameObject, time, begin, apply);
		_Tweens.Add(tween);
		return tween;
	}

	/// <summary>
	/// Advances every tween; one whose object was destroyed is dropped. A finished tween is
	/// removed before its onComplete runs, so the callback may start new tweens on the object.
	/// </summary>
	internal static void _Update(float dt)
	{
		foreach (LTDescr tween in _Tweens.ToArray())
		{
			if (!_Tweens.Contains(tween))
				continue;
			if (tween.m_pTarget == null)
			{
				_Tweens.Remove(tween);
				continue;
			}
			if (!tween._Update(dt))
				continue;
			_Tweens.Remove(tween);
			if (tween.onComplete != null)
				tween.onComplete();
		}
	}

	private static Vector3 _Lerp(Vector3 from, Vector3 to, float ratio)
	{
		return new Vector3(from.x + (to.x - from.x) * ratio, from.y + (to.y - from.y) * ratio, from.z + (to.z - from.z) * ratio);
	}

	private static float _ClosestRot(float from, float to)
	{
		float minusWhole = 0f - (360f - to);
		float plusWhole = 360f + to;
		float toDiffAbs = Math.Abs(to - from);
		float minusDiff = Math.Abs(minusWhole - from);
		float plusDiff = Math.Abs(plusWhole - from);
		if (toDiffAbs < minusDiff && toDiffAbs < plusDiff)
			return to;
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}
}

/// <summary>The hidden component whose Update drives LeanTween.</summary>
internal class LeanTweenDriver : MonoBehaviour
{
	void Update()
	{
		LeanTween._Update(Time.deltaTime);
	}
}
