/*
 * Shows an integer value against a maximum as the fill of a masked image, with subclasses that add
 * text labels. SetValue stores the pair, clamps it and calls the virtual _RefreshValue. The base
 * version of _RefreshValue sets the fill, and each subclass override extends it to write labels.
 * Each override calls the base first, so the maximum is already non-zero by the time they divide
 * by it.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 게이지 UI.
/// </summary>
public class BaseGaugeUI : MonoBehaviour
{
    /// <summary>
    /// Both values are shared with the subclasses, which read them after the base refresh has run.
    /// </summary>
    protected int                           nMaxValue                               = 0;            // 최대값.
    protected int                           nCurrentValue                           = 0;            // 현재값.

    private Image                           pImgMask;                               // 마스크 이미지.

    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    void Awake()
    {
        // Only the first Mask found on this object or its children is used; without one, the fill
        // step is skipped but subclass text still updates.
        Mask pMask = GetComponentInChildren<Mask>();
        if (pMask != null)
            this.pImgMask = pMask.GetComponent<Image>();
    }

    /// <summary>
    /// 값을 전달한다.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="max"></param>
    public void SetValue(int current, int max, bool excess = false)
    {
		// Skips the refresh when neither value changed; the check compares against the stored,
		// already clamped value, so a current above max still refreshes on every call.
		if (nCurrentValue == current && nMaxValue == max)
        {
            return;
        }

        nCurrentValue = current;
        nMaxValue = max;

        // With excess true the stored current may exceed max, e.g. 150 of 100: the fill stays at 1
        // while the text and percent labels show the full value.
        if (nCurrentValue > nMaxValue && excess == false)
            nCurrentValue = nMaxValue;

        _RefreshValue();
    }

	public void SetValue(int current)
	{
		if (nCurrentValue == current)
		{
			return;
		}
		
		nCurrentValue = current;

		// This overload always clamps to the stored max, whatever excess an earlier call allowed.
		if (nCurrentValue > nMaxValue)
			nCurrentValue = nMaxValue;
		
		_RefreshValue();
	}

    /// <summary>
    /// 지표를 갱신합니다.
    /// </summary>
    protected virtual void _RefreshValue()
    {
        // A zero max is written back as 1, so the max text also shows 1 and the percent label
        // divides by 1.
        if (nMaxValue == 0)
            nMaxValue = 1;

        if (pImgMask != null)
            pImgMask.fillAmount = Util.MIN(1.0f, (float)nCurrentValue / (float)nMaxValue);
    }
}


public class CurrentGaugeUI : BaseGaugeUI
{
    public bool             IsFrame;            // 틀기준인가?
    public Text TxtCurrentValue;                // 텍스트 현재값.

    /// <summary>
    /// 지표를 갱신합니다.
    /// </summary>
    protected override void _RefreshValue()
    {
        base._RefreshValue();

        // Divides by 30, rounding up: 0 gives 0, 30 gives 1 and 31 gives 2.
        if(IsFrame)
            TxtCurrentValue.text = Util.ValueAddComma((nCurrentValue + 29) / 30);
        else
            TxtCurrentValue.text = Util.ValueAddComma(nCurrentValue);
    }
}


public class NormalGaugeUI : BaseGaugeUI
{
    public Text TxtMaxValue;                    // 텍스트 최대값.
    public Text TxtCurrentValue;                // 텍스트 현재값.

    /// <summary>
    /// 지표를 갱신합니다.
    /// </summary>
    protected override void _RefreshValue()
    {
        base._RefreshValue();

        if (TxtMaxValue != null)
            TxtMaxValue.text = Util.ValueAddComma(nMaxValue);
        if (TxtCurrentValue != null)
            TxtCurrentValue.text = Util.ValueAddComma(nCurrentValue);
    }
}


public class PercentGaugeUI : BaseGaugeUI
{
    public Text TxtPercent;                     // 텍스트 퍼센트.
    public int PointSize = 0;                    // 포인트 사이즈.

    /// <summary>
    /// 지표를 갱신합니다.
    /// </summary>
    protected override void _RefreshValue()
    {
        base._RefreshValue();
        // PointSize picks the number of decimals: 1 of 3 shows 33.3% with 1, 33.33% with 2, and
        // 33% with any other value.
        if (PointSize == 1)
        {
            TxtPercent.text = string.Format("{0:F1}%", 100.0f * ((float)nCurrentValue / (float)nMaxValue));
        }
        else if (PointSize == 2)
        {
            TxtPercent.text = string.Format("{0:F2}%", 100.0f * ((float)nCurrentValue / (float)nMaxValue));
        }
        else
        {
            TxtPercent.text = string.Format("{0:F0}%", 100.0f * ((float)nCurrentValue / (float)nMaxValue));
        }
    }
}
