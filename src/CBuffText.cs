/*
 * Data for one floating buff message: kind, text, frame counter and screen position.
 */
using System;

public class CBuffText
{
	public Int32           nKind;
	public String          pMsg;
	public Int32           nCurFrame;
	public CPoint          ptPos;

	public CBuffText()
	{
		ptPos = new CPoint();
	}
}
