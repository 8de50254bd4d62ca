/*
 * Count and max-level flag for one collection code, all zeroed when constructed.
 */
using System;

public class CCollectionInfo
{
	public Int32	nCode;
	public Int32	nCount;
	public Boolean	bMaxLevel;

	public CCollectionInfo()
	{
		nCode		= 0;
		nCount		= 0;
		bMaxLevel	= false;
	}
}
