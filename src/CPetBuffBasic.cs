/*
 * Plain data holder pairing an index with a buff type value.
 */
using UnityEngine;

public class CPetBuffBasic
{
	public int nIndex;
	public int nBuffType;	
}
