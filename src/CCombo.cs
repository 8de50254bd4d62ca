using System;

/// <summary>
/// Plain combo counters, all zero when created.
/// </summary>
public class CCombo
{
	public Int32	nCombo;			                    // 콤보 개수
	public Int32	nComboTime;		                    // 콤보 시간
	public Int32	nComboFrame;	                    // 콤보 프레임
}
