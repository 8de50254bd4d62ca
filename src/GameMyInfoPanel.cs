/*
 * Character stat screen showing name, HP, MP and EXP gauges, per-stat rows, derived ability values
 * and remaining points, and letting the player stage stat points before committing them. Plus and
 * minus only change temporary investments in InvestStatManager and refresh the view. Apply sends
 * InvestStatProtocol, while Init spends seeds through StatInitProtocol. Disabling the panel with
 * staged changes offers to apply or discard them. In the tutorial, server calls are skipped and
 * the button layout follows the tutorial step.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class GameMyInfoPanel : BasePanel
{
	public Text TxtName;
	public BaseGaugeUI ObjHpGauge;
	public BaseGaugeUI ObjMpGauge;
	public BaseGaugeUI ObjExpGauge;
	public GameObject[] ObjStats;
	public Text[] TxtAbilities;
	public Text[] TxtPercents;
	public Button BtnApply;
	public Button BtnInit;
	public Text TxtPoint;
	public HeroRawImage ObjHeroRun;
	private GameMenuStatItem[] pStatItems;
	private CSlotInfo pSlotInfo;
	private bool _IsTutorial;
	private Color _OriginalColor;
	private Color _RecommendColor;

	protected override void Awake()
	{
		pSlotInfo = GameGlobal.m_pSlotInfo;
		pStatItems = new GameMenuStatItem[ObjStats.Length];
		for (int i = 0; i < ObjStats.Length; i++)
		{
			pStatItems[i] = ObjStats[i].GetComponent<GameMenuStatItem>();
			// A new IntMessage is made on each pass, so each row's buttons keep their own stat
			// index.
			IntMessage message = new IntMessage(i);
			pStatItems[i].BtnPlusStat.onClick.AddListener(() => { _OnClickPlus(message); });
			pStatItems[i].BtnMinusStat.onClick.AddListener(() => { _OnClickMinus(message); });
		}
		BtnApply.onClick.AddListener(_OnClickApply);
		BtnInit.onClick.AddListener(_OnClickInit);

		// Both buttons stay hidden until OnRefresh or _SetupTutorial decides.
		BtnApply.gameObject.SetActive(false);
		BtnInit.gameObject.SetActive(false);

		// Read once here, so a change in tutorial state later does not reach this instance.
		_IsTutorial = Singleton<TutorialController>.Instance.IsTutorial();

		// Components are 0-255 values scaled to 0-1; for example 238 / 255 is about 0.933.
		_OriginalColor = new Color(255.0f / 255.0f, 238.0f / 255.0f, 197.0f / 255.0f, 255.0f / 255.0f);
		_RecommendColor = new Color(75.0f / 255.0f, 188.0f / 255.0f, 78.0f / 255.0f, 255.0f / 255.0f);
	}

	protected override void Start()
	{
		base.Start();
		ObjHeroRun.SetSprite(Hero.Instance.m_pHero.pSpr, pSlotInfo.nWing);
		ObjHeroRun.AniNo = 4;
	}

	protected override void OnDisable()
	{
		// With nothing staged to apply, leaving needs no prompt.
		if (InvestStatManager.Instance.IsApply() == false)
		{
			return;
		}

      ConfirmPopup _popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
		_popup.SetTitle(LeanLocalization.GetText("DT_POPUP_148_TITLE"));
		_popup.SetDescription(LeanLocalization.GetText("DT_POPUP_148_DESC"));
		_popup.AddListener((result) =>
		{
			// Result 0 sends the invest request with no reply handling; any other result discards
			// the staged points.
			if (result == 0)
			{
				InvestStatProtocol protocol = (InvestStatProtocol)ProtocolFactory.Create(InvestStatProtocol.PROTOCOL);
				GameNetwork.Instance.SendProtocol(protocol);
			}
			else
			{
				InvestStatManager.Instance.Initialize();
			}
		});
	}

	private void _OnClickApply()
	{
		// In the tutorial, Apply only refreshes the view and sends nothing.
		if (_IsTutorial)
		{
			SceneController.Instance.RefreshView();
			return;
		}

		ConfirmPopup _popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
		_popup.SetTitle(LeanLocalization.GetText("DT_POPUP_148_TITLE"));
		_popup.SetDescription(LeanLocalization.GetText("DT_POPUP_148_DESC"));
		_popup.AddListener((int result) =>
		{
			if (result == 0)
			{
				InvestStatProtocol protocol = (InvestStatProtocol)ProtocolFactory.Create(InvestStatProtocol.PROTOCOL);
				protocol.SetListener(() =>
				{
					if (protocol.Result == 0)
					{
						OnRefresh();
					}
				});
				GameNetwork.Instance.SendProtocol(protocol);
			}
		});
	}

	private void _OnClickInit()
	{
		// The seed cost comes from the count of earlier stat resets in prStatInit.
		int _nSeed = InvestStatManager.Instance.GetInitSeed(pSlotInfo.prStatInit.GetValue());
		// In the tutorial, confirming only clears staged points locally and no seed check is made.
		if (_IsTutorial)
		{
			SceneController.Instance.RefreshView();

			ConfirmPopup _cfgPopup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
			_cfgPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_STAT_INIT_TITLE"));
			_cfgPopup.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_STAT_INIT_DESC"), _nSeed));
			_cfgPopup.AddListener((result) =>
			{
				if (result == 0)
				{
					InvestStatManager.Instance.Initialize();
					SceneController.Instance.RefreshView();
				}
			});

			return;
		}

		// Outside the tutorial, the flow stops here when CheckUseSeed rejects the cost.
		if (Inventory.Instance.CheckUseSeed(_nSeed) == false)
		{
			return;
		}

		ConfirmPopup _popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup") as ConfirmPopup;
		_popup.SetTitle(LeanLocalization.GetText("DT_POPUP_STAT_INIT_TITLE"));
		_popup.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_STAT_INIT_DESC"), _nSeed));
		_popup.AddListener((result) =>
		{
			if (result == 0)
			{
				StatInitProtocol protocol = (StatInitProtocol)ProtocolFactory.Create(StatInitProtocol.PROTOCOL);
				protocol.SetListener(() =>
				{
					if (protocol.Result == 0)
					{
						SceneController.Instance.RefreshView();
					}
				});
				GameNetwork.Instance.SendProtocol(protocol);
			}
		});
	}

	/// <summary>
	/// Plus and minus change only staged values; the full view refresh redraws rows and points.
	/// </summary>
	private void _OnClickPlus(IntMessage message)
	{
		InvestStatManager.Instance.SetTempPlus(message.value);
		SceneController.Instance.RefreshView();
	}

	private void _OnClickMinus(IntMessage message)
	{
		InvestStatManager.Instance.SetTempMinus(message.value);
		SceneController.Instance.RefreshView();
	}

	public override void OnRefresh()
	{
		var habMgr = HeroAbilityManager.Instance;
		var csb = CSBInfo.Instance;

		CHeroObj _pHero = Hero.Instance.m_pHero;
		CAbilityInfo _pAbility = _pHero.pAbility;
		// Until the hero has ability data, the panel keeps whatever it showed before.
		if (_pAbility == null)
		{
			return;
		}

		int nLevel = pSlotInfo.prLevel.GetValue();
		TxtName.text = Common.FormatLevelName(nLevel, pSlotInfo.pName);
		ObjHpGauge.SetValue(_pHero.prCurHP.GetValue(), _pAbility.TotalHP, false);
		ObjMpGauge.SetValue(_pHero.prCurMP.GetValue(), _pAbility.TotalMP, false);
		ObjExpGauge.SetValue(pSlotInfo.prCurExp.GetValue(), Util.GetLevelUpExp(nLevel), false);

		for (int i = 0; i < ObjStats.Length; i++)
		{
			// Staged points are added to the basic stat before the buff is computed, so the buff
			// preview already includes them.
			int _nTotalInvest = habMgr.GetBasicStatInfo(i) + InvestStatManager.Instance.GetTempInvest(i);
			int _nPlusStat = habMgr.GetPlusStatInfo(i);
			int _nBuffStat = habMgr.GetBuffStatInfo(i, _nTotalInvest);

			pStatItems[i].BtnPlusStat.gameObject.SetActive(InvestStatManager.Instance.IsPlus());
			pStatItems[i].BtnMinusStat.gameObject.SetActive(InvestStatManager.Instance.IsMinus(i));
			// The elixir count is shown against a fixed 200.
			pStatItems[i].TxtElixir.text = string.Format("{0} {1}/{2}", LeanLocalization.GetText("UI_TEXT_813"),
				pSlotInfo.prInvestElixir[i].GetValue(), 200);
			pStatItems[i].TxtBasicStat.text = _nTotalInvest.ToString();
			pStatItems[i].TxtPlusStat.text = string.Format("+{0}", _nPlusStat + _nBuffStat);

			// The table value at row nClass - 1, column 7 + i marks a recommended stat; a positive
			// value paints that row's label in the recommend colour.
			int _nProperty = DataUtil.GetInfo(6, 0, pSlotInfo.nClass - 1, 7 + i);
			if (_nProperty > 0)
			{
				pStatItems[i].TxtRecommend.color = _RecommendColor;
			}
		}

		int[] _nAbilityArray = AbilityManager.m_nAbilityKind;
		int[] _nPercentArray = AbilityManager.m_nDisplayPercent;
		for (int i = 0; i < TxtAbilities.Length; ++i)
		{
			int _nAbilityType = AbilityManager.Instance.GetStatKind(_nAbilityArray[i]);
			// An ability row turns green when the stat behind it has staged points; kind 9 shows
			// casting increase in place of the invest value.
			if (InvestStatManager.Instance.GetTempInvest(_nAbilityType) > 0)
			{
				TxtAbilities[i].color = _RecommendColor;
			}
			else
			{
				TxtAbilities[i].color = _OriginalColor;
			}
			if (_nAbilityArray[i] == 9) // casting_speed
			{
				TxtAbilities[i].text = Util.ValueAddComma(habMgr.GetCastingIncrease(true));
			}
			else
			{
				TxtAbilities[i].text = Util.ValueAddComma(habMgr.GetInvestHeroAbilityValue(_nAbilityArray[i]));
			}
		}

		for (int i = 0; i < TxtPercents.Length; ++i)
		{
			int _nAbilityType = AbilityManager.Instance.GetStatKind(_nPercentArray[i]);
			if (InvestStatManager.Instance.GetTempInvest(_nAbilityType) > 0)
			{
				TxtPercents[i].color = _RecommendColor;
			}
			else
			{
				TxtPercents[i].color = _OriginalColor;
			}
			if (_nPercentArray[i] == 9)
			{
				// Integer division by 100 drops the fraction, so 1234 is shown as (12%).
				TxtPercents[i].text = string.Format("({0}%)", habMgr.GetCastingIncrease(true) / 100);
			}
			else
			{
				TxtPercents[i].text = string.Format("({0}%)", habMgr.GetInvestHeroAbilityValue(_nPercentArray[i]) / 100);
			}
		}

		// Remaining points are the stored points minus the staged ones; 10 points with 3 staged
		// shows 7.
		int _nRemainPoint = pSlotInfo.prStatPoint.GetValue() - InvestStatManager.Instance.GetTempInvests();
		TxtPoint.text = _nRemainPoint.ToString();

		if (_IsTutorial)
		{
			_SetupTutorial();
		}
		else
		{
			BtnApply.gameObject.SetActive(InvestStatManager.Instance.IsApply());
			BtnInit.gameObject.SetActive(InvestStatManager.Instance.IsInit());
		}
	}

	/// <summary>
	/// Steps 9-11 show only Apply, 12-14 only Init, and 2-8 and 15-16 neither; any other step
	/// leaves the buttons as they were.
	/// </summary>
	private void _SetupTutorial()
	{
		int _nStep = Singleton<TutorialController>.Instance.GetStep();
		switch (_nStep)
		{
			case 9:
			case 10:
			case 11:
				BtnApply.gameObject.SetActive(true);
				BtnInit.gameObject.SetActive(false);
				break;
			case 12:
			case 13:
			case 14:
				BtnApply.gameObject.SetActive(false);
				BtnInit.gameObject.SetActive(true);
				break;
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 15:
			case 16:
				BtnApply.gameObject.SetActive(false);
				BtnInit.gameObject.SetActive(false);
				break;
		}
	}
}
