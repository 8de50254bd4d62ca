// Replaces the LeanTween tweening library, which NuGet doesn't serve here: LTDescr, one running
// tween. LeanTween advances it once per frame by Time.deltaTime.
using System;
using UnityEngine;

public class LTDescr
{
	private enum LoopType { none, clamp, pingPong }

	/// <summary>Called once when the tween ends (never for a looping tween or a cancelled one).</summary>
	public Action onComplete;

	internal GameObject m_pTarget;
	private float m_fTime;
	private float m_fDelay;
	private float m_fPassed;
	private int m_nDirection = 1;
	private bool m_bStarted;
	private LeanTweenType m_eEase = LeanTweenType.linear;
	private LoopType m_eLoop = LoopType.none;
	// Reads the start value when the tween begins (after its delay); applies the eased ratio 0..1.
	private Action m_pBegin;
	private Action<float> m_pApply;

	internal LTDescr(GameObject target, float time, Action begin, Action<float> apply)
	{
		m_pTarget = target;
		m_fTime = time;
		m_pBegin = begin;
		m_pApply = apply;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		m_eEase = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		m_fDelay = delay;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	/// <summary>Runs there and back for ever.</summary>
	public LTDescr setLoopPingPong()
	{
		m_eLoop = LoopType.pingPong;
		return this;
	}

	/// <summary>Restarts from the start value for ever.</summary>
	public LTDescr setLoopClamp()
	{
		m_eLoop = LoopType.clamp;
		return this;
	}

	/// <summary>Advances by dt seconds; true when the tween has ended.</summary>
	internal bool _Update(float dt)
	{
		if (m_fDelay > 0f)
		{
			m_fDelay -= dt;
			return false;
		}
		if (!m_bStarted)
		{
			m_bStarted = true;
			m_pBegin();
		}
		m_fPassed += dt * m_nDirection;
		bool bEnd = m_nDirection > 0 ? m_fPassed >= m_fTime : m_fPassed <= 0f;
		float ratio = m_fTime > 0f ? Math.Min(1f, Math.Max(0f, m_fPassed / m_fTime)) : 1f;
		m_pApply(_Ease(ratio));
		if (!bEnd)
			return false;
		switch (m_eLoop)
		{
			case LoopType.pingPong:
				m_nDirection = -m_nDirection;
				m_fPassed = m_nDirection > 0 ? 0f : m_fTime;
				return false;
			case LoopType.clamp:
				m_fPassed = 0f;
				return false;
		}
		return true;
	}

	private float _Ease(float t)
	{
		const float s = 1.70158f;
		switch (m_eEase)
		{
			case LeanTweenType.easeOutQuad:
				return -t * (t - 2f);
			case LeanTweenType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack:
				t = t - 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
		}
		return t;
	}
}
