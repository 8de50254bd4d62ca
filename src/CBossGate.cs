/*
 * Holds a map number and a mode, plus a fixed per-gate character cap of three.
 */
using UnityEngine;
using server;

public class CBossGate
{
	public const int MAX_BOSSGATECHAR_COUNT = 3;

	public int nMap;
	public int nMode;
}
