/*
 * Lets the player pick a language from a group of toggles: each toggle writes its index to the
 * "language" preference at once, and OK only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguagePopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/change_language_popup";

	[Header("Elements")]
	public BaseGroupToggleUI[] BtnsLanguage;
	public Button BtnOK;

	private int nCurrentIndex;

	public ChangeLanguagePopup() : base(PATH)																{ }
	protected override void Awake()
	{
		base.Awake();
		int nMax = BtnsLanguage.Length;

		SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_804"));
		BtnOK.onClick.AddListener(() => { _ClosePopup(RESULT_OK); });

		for(int i = 0; i < nMax; ++i)
		{
			// A new message object per iteration gives each listener its own index.
			IntMessage message = new IntMessage(i);
			BtnsLanguage[i].SetListener(() => { _OnChangeToggle(message); });
		}
	}

	protected void Start()
	{
		nCurrentIndex = PlayerPrefs.GetInt("language", Lean.LeanLocalization.DEFAULT_LANGUAGE);

		// If the stored index points at a hidden toggle, the default language is selected and
		// written back to preferences.
		if(!BtnsLanguage[nCurrentIndex].gameObject.activeSelf)
		{
			nCurrentIndex = Lean.LeanLocalization.DEFAULT_LANGUAGE;
			PlayerPrefs.SetInt("language", nCurrentIndex);
		}

		BtnsLanguage[nCurrentIndex].SetOn();
	}

	private void _OnChangeToggle(IntMessage message)
	{
		nCurrentIndex = message.value;
		PlayerPrefs.SetInt("language", nCurrentIndex);
	}
}
