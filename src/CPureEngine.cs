/*
 * Holds a map number and a position point created with the object.
 */
using UnityEngine;

public class CPureEngine
{
	public int nMapNo;
	public CPoint ptPos = new CPoint();
}
