/*
 * Lazily created singleton that cycles through five reusable StringBuilders. Each delete call
 * moves to the next one, wrapping after the fifth, and returns it emptied, so a returned builder
 * stays intact through four more calls.
 */
using System;
using System.Text;

public class CSBInfo
{
	private const Int32 MAX_STRING_SIZE = 200;
	private static CSBInfo _instance;

	private StringBuilder[] sb = new StringBuilder[5];
	private Int32 nCurIndex = -1;

	public static CSBInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CSBInfo();
			}
			return _instance;
		}
	}
	public CSBInfo()
	{
		for (int i = 0; i < 5; i++)
		{
			sb[i] = new StringBuilder(MAX_STRING_SIZE);
		}
	}

	public StringBuilder delete()
	{
		if (++nCurIndex >= 5) { nCurIndex = 0; }
		return sb[nCurIndex].Remove(0, sb[nCurIndex].Length);
	}
}
