/// <summary>
/// Caches the six option values in memory and stores each in PlayerPrefs under the OPTION name at
/// the same index as its OPTION_ constant. LoadOption fills the cache; missing keys read as 0.
/// </summary>
public class OptionManager : Singleton<OptionManager> {
	public const int OPTION_AUTO_TARGET = 0;
	public const int OPTION_BGM_SOUND = 1;
	public const int OPTION_EFFECT_SOUND = 2;
	public const int OPTION_VIBRATION = 3;
	public const int OPTION_AUTO_SKILL = 4;
	public const int OPTION_PUSH = 5;

	public static readonly string[] OPTION = { "AutoTarget", "BgmSound", "EffectSound", "Vibration", "AutoSkill", "Push" };
	private static int[] _OptionValue = new int[OPTION.Length];
	public static void LoadOption () {
		for ( int i = 0; i < OPTION.Length; i++ ) {
			_OptionValue[i] = UnityEngine.PlayerPrefs.GetInt(OPTION[i]);
		}
	}

	/// <summary>
	/// Writes both the cache and PlayerPrefs; an index outside 0 to 5 throws.
	/// </summary>
	public static void SaveOption ( int option, int value ) {
		_OptionValue[option] = value;
		UnityEngine.PlayerPrefs.SetInt(OPTION[option], value);
	}

	public static int GetOption ( int option ) {
		return _OptionValue[option];
	}

	private OptionManager () {
	}

}
