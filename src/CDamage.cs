using System;

public class CDamage
{
	public Int32	nType;			// 데미지 타입, 회피, 막기, 일반, 크리티컬
	public Int32	nDamage;		// 데미지
	public Int32	nCurFrame;		// 현재 프레임
	public CPoint	ptPos;

	/// <summary>
	/// The position is created up front so ptPos is never null at start.
	/// </summary>
	public CDamage()
	{
		ptPos = new CPoint();
	}
}
