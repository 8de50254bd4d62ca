/*
 * Keeps fixed UI colors, picks a color for an item class or a level gap, and converts between
 * Color and "#RRGGBB" text. The hex string fields are built once at type load from the Color
 * fields above them. GetLevelColor reads the player's level from GameGlobal.m_pSlotInfo, so that
 * slot must be set before it is called.
 */
using UnityEngine;

public class DefineColor
{
	public static readonly Color WHITE = new Color(1f, 1f, 1f);
	public static readonly Color RED = new Color(1f, 0f, 0f);
	public static readonly Color DKBROWN = new Color(139f / 255f, 98f / 255f, 74f / 255f);
	public static readonly Color REDBROWN = new Color(10f / 51f, 19f / 255f, 19f / 255f);
	public static readonly Color LTBROWN = new Color(166f / 255f, 96f / 255f, 9f / 51f);
	public static readonly Color IVORY = new Color(1f, 249f / 255f, 236f / 255f);
	public static readonly Color NUTBROWN = new Color(2f / 3f, 143f / 255f, 111f / 255f);
	public static readonly Color ORANGE = new Color(49f / 51f, 144f / 255f, 44f / 255f);
	public static readonly Color SKY = new Color(96f / 255f, 128f / 255f, 237f / 255f);
	public static readonly Color YELLOW = new Color(1f, 184f / 255f, 69f / 255f);
	public static readonly Color VIOLET = new Color(0.8f, 106f / 255f, 236f / 255f);
	public static readonly Color LTRED = new Color(222f / 255f, 82f / 255f, 0f);
	public static readonly Color GREEN = new Color(66f / 255f, 166f / 255f, 79f / 255f);
	public static readonly Color NOTICE = new Color(0f, 128f / 255f, 1f);
	/// <summary>
	/// Static initializers run in declaration order, so these strings must stay below the colors
	/// they read; RED gives "#FF0000".
	/// </summary>
	public static string HEXCOLOR_RED = ColorToHex(RED);
	public static string HEXCOLOR_GREEN = ColorToHex(GREEN);
	public static string HEXCOLOR_ORANGE = ColorToHex(ORANGE);

	public static Color GetItemColor(int itemClass)
	{
		// Classes 0 to 5 each get a color; any other value, negative ones included, falls back to
		// white.
		switch (itemClass)
		{
		case 0:
			return WHITE;
		case 1:
			return GREEN;
		case 2:
			return SKY;
		case 3:
			return VIOLET;
		case 4:
			return YELLOW;
		case 5:
			return LTRED;
		default:
			return WHITE;
		}
	}

	public static string GetItemColorHex(int itemClass)
	{
		return ColorToHex(GetItemColor(itemClass));
	}
	
	public static Color GetLevelColor(int nLevel)
	{
		// The slot level is compared with nLevel. For slot 10: nLevel 3 gives WHITE (10 > 8),
		// nLevel 7 gives SKY, nLevel 10 gives GREEN, nLevel 14 gives VIOLET, nLevel 17 gives
		// ORANGE and nLevel 20 gives LTRED.
		var nSlotLevel = GameGlobal.m_pSlotInfo.prLevel.GetValue();
		if(nSlotLevel > nLevel+5)
		{
			return WHITE;
		}
		else if(nSlotLevel > nLevel+2)
		{
			return SKY;
		}
		else if(nSlotLevel < nLevel-2)
		{
			if(nSlotLevel < nLevel-5)
			{
				if(nSlotLevel < nLevel-8)
				{
					return LTRED;
				}
				else
				{
					return ORANGE;
				}
			}
			else
			{
				return VIOLET;
			}
		}
		else
		{
			return GREEN;
		}
	}

	public static Color HexToColor(string hex)
	{
		hex = hex.Trim();
		// Empty or all-blank input makes hex[0] throw.
		if (hex[0] == '#')
		{
			hex = hex.Substring(1);
		}

		// Only the first six digits after an optional '#' are read, so extra digits are ignored
		// and fewer than six throw; alpha stays 1.
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	public static string ColorToHex(Color color)
	{
		// Color32 conversion scales each channel to 0-255, so 139/255 becomes 8B; alpha is left
		// out of the string.
		Color32 c32 = color;
		return string.Format("#{0:X2}{1:X2}{2:X2}", c32.r, c32.g, c32.b);
	}
}
