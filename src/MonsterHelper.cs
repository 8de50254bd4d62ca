/*
 * Reads a monster value through DataUtil and, only when a map code is given whose type lookup
 * returns 3, 4 or 5, rescales it using per-game-mode tables indexed by gamemode.
 */
using UnityEngine;

public class MonsterHelper
{
	/// <summary>
	/// Each table has three entries, so gamemode must be 0 to 2; entries are in tenths, so 10
	/// leaves a value unchanged.
	/// </summary>
	private static int[] MonAtk   = new int[]{10,15,20};
	private static int[] MonDef   = new int[]{10,15,20};
	private static int[] MonCri   = new int[]{10,20,30};
	private static int[] MonDod   = new int[]{10,20,30};
	private static int[] MonHit   = new int[]{10,30,50};
	private static int[] MonHP    = new int[]{10,30,50};
	private static int[] MonExp   = new int[]{10,30,50};
	private static int[] MonMove  = new int[]{ 0, 2, 4};
	private static int[] MonSpeed = new int[]{10, 8, 5};

	public static int GetMonInfo(int monCode, int offset, int mapCode=0, int gamemode=0)
	{
		int value = DataUtil.GetInfo(monCode, offset);

		if( mapCode == 0 ) return value;

		int mapType = DataUtil.GetInfo(8, 0, Util.GetNo(mapCode), 2);
		if( mapType != 3 && mapType != 4 && mapType != 5 )
			return value;

		switch(offset)
		{
		// The integer scaling truncates; for example, gamemode 1 with value 40 gives 15*40/10 =
		// 60.
		case 6: value = MonAtk   [gamemode]*value/10; break;
		case 7: value = MonDef   [gamemode]*value/10; break;
		case 8: value = MonCri   [gamemode]*value/10; break;
		case 9: value = MonDod   [gamemode]*value/10; break;
		case 10:value = MonHit   [gamemode]*value/10; break;
		case 11:value = MonHP    [gamemode]*value/10; break;
		case 12:value = MonExp   [gamemode]*value/10; break;
		// A zero value stays zero; otherwise the mode's offset is added before the result goes
		// through Util.MAX with 7.
		case 20:value = (value==0)?value:Util.MAX(value+MonMove[gamemode], 7); break;
		case 21:value = MonSpeed [gamemode]*value/10; break;
		default: break;
		}
		return value;
	}
}
