/*
 * Holds shared layout constants and string-format helpers for list and icon UI, plus a small ring
 * of reusable byte buffers. The format helpers wrap string.Format around fixed patterns or around
 * patterns looked up by key through LeanLocalization. GetString hands out five 1024-byte buffers
 * in rotation and zeroes each one before returning it.
 */
using UnityEngine;

public class Common
{
    public const int SIZE_LIST_HORIZONTAL_X         = 238;
	public const int SIZE_LIST_TIMEDUNGEON_X        = 250;
    public const int SIZE_LIST_VERTICAL_Y           = 84;
    public const int SIZE_LIST_INVENITEM            = 90;
	public const int SIZE_LIST_SKILLSLOT_X          = 110;
    public const int SIZE_LIST_SKILLSLOT_Y          = 120;
	public const int SIZE_LIST_LOG                  = 22;

    public const int SIZE_FRAME_ICON                = 64;
    public const int SIZE_LIST_CHARSLOT             = 68;

    public const int INVEN_HORIZONTAL_COUNT         = 4;
    public const int SKILLSLOT_WIDTH_COUNT	        = 4;

    public const int TOOLTIP_SHOW_FRAME             = 15;

    public const int VERTICAL_LIST_POS              = 117;
    public const int HORIZONTAL_LIST_POS            = 9;


    public const int MARGIN_LIST_VERTICAL		    = 4;
    public const int MARGIN_LIST_HORIZONTAL_X	    = 6;
    public const int MARGIN_LIST_HORIZONTAL_Y	    = 11;
    public const int MARGIN_LIST_ICON_Y	            = 7;

    public const int MARGIN_LIST_2LINE_NAME_0	    = 28;
    public const int MARGIN_LIST_2LINE_NAME_1	    = 60;
    public const int MARGIN_LIST_2LINE_DESC_0		= 34;
    public const int MARGIN_LIST_2LINE_DESC_1		= 62;

    public const int MARGIN_LIST_V_Y_CENTER         = 42;
    public const int MARGIN_LIST_SMALL_FACE_X       = 19;
    public const int MARGIN_LIST_LARGE_FACE_X       = 9;

    public const int MARGIN_LIST_SMALL_ICON_X       = 21;

    public const int FN_STAR                        = 9;
    public const int FN_BACKIMG                     = 15;
    public const string STR_FORMAT_LV = "Lv.{0}";
    public const string STR_FORMAT_LV_NAME = "Lv.{0} {1}";
    public const string STR_FORMAT_TICKET = "{0}/{1}";

    public static string FormatLevel(int nLevel)
    {
        return string.Format(STR_FORMAT_LV, nLevel);
    }

    public static string FormatLevelName(int nLevel, string pName)
    {
        return string.Format(STR_FORMAT_LV_NAME, nLevel, pName);
    }

    /// <summary>
    /// Ignores its argument and returns an empty string.
    /// </summary>
    public static string FormatDifficultyName(string pName)
    {
        return string.Empty;
    }

    public static string FormatTicket(int current, int max)
    {
        return string.Format(STR_FORMAT_TICKET, current, max);
    }

    public static string FormatConfirmSeedDesc(int nSeed)
    {
        return string.Format(Lean.LeanLocalization.GetText("FM_BUY_USE_ENTER"), nSeed);
    }

    public static string FormatScore(int score)
    {
        return string.Format(Lean.LeanLocalization.GetText("FM_SCORE"), score);
    }

    public static string FormatRanking(int ranking)
    {
        return string.Format(Lean.LeanLocalization.GetText("FM_RANKING"), ranking);
    }

    /// <summary>
    /// Ring of five lazily created buffers. A caller can rely on a buffer only until four more
    /// GetString calls, because the fifth call returns the same array, cleared.
    /// </summary>
    public static byte[][] pString = new byte[5][];

    /// <summary>
    /// Starts at -1 so the first pre-increment selects slot 0. The index is static and
    /// unsynchronized, and all callers share it.
    /// </summary>
    public static int nCurIndex = -1;

    public static byte[] GetString()
    {
        // Wraps after slot 4: for example, calls six and seven return slots 0 and 1 again.
        if (++nCurIndex >= 5) nCurIndex = 0;
        if (pString[nCurIndex] == null)
        {
            pString[nCurIndex] = new byte[1024];
        }

        Util.Memset(pString[nCurIndex], 0);   // 쓰레기 삭제

        return pString[nCurIndex];
    }
}
