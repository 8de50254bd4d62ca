/*
 * Renders one hotkey slot and forwards its clicks to the hero. OnRefresh reads the slot's entry
 * from HotkeyManager by nHotkeyIndex, which SetHotkeyIndex supplies. An entry of 0 shows a lock
 * overlay with either localized text or the skill icon and its learn level. A category-12 code
 * shows a skill icon, and any other code shows an item icon with its inventory bundle count. The
 * cooldown display is driven from outside through RefreshGauge and RefreshNotEnough.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotkeyButton : MonoBehaviour
{
	public Image 		ImgSkillIcon;
	public Image 		ImgFuncIcon;
	public Text 		TxtBundle;
	public CurrentGaugeUI ObjCoolTimeGauge;

	public GameObject	ObjSkillLock;
	public Text 		TextSkillLock;
	
	private IconPool	pIconPool;
	private int 		nHotkeyIndex;
	
	
	
	/// <summary>
	/// Instance holds whichever HotkeyButton woke last, since every slot runs this Awake.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	
    public static HotkeyButton Instance
    {
        get;
        private set;
    }
	
	void OnEnable()
	{
		OnRefresh ();
	}
	
	void _Initilize()
	{
		ImgSkillIcon.gameObject.SetActive (false);
		ImgFuncIcon.gameObject.SetActive (false);
		ObjCoolTimeGauge.gameObject.SetActive (false);
		
		ObjSkillLock.SetActive (false);
	}
	
	/// <summary>
	/// The closure captures index, so each click passes this fixed value. It is separate from
	/// nHotkeyIndex, which OnRefresh uses, although HotkeyModule gives the first ten buttons the
	/// same number for both.
	/// </summary>
	public void Setup(int index)
	{
		GetComponent<Button> ().onClick.AddListener (() => {_OnClickButton(index);});
	}
	
	void _OnClickButton(int nIndex)
	{
		Hero pHero = Hero.Instance;
		AutoMove pAutoMove = AutoMove.Instance;

        // Game mode 4 ignores hotkey clicks entirely, including the AutoInvoke reset below.
        if( GameInfoManager.Instance.m_nGameMode == 4 )
		{
			return;
		}
		// If the hero accepts the hotkey while auto-movement is running and quest auto is off,
		// auto-movement is stopped. AutoInvoke_Init runs in every mode other than 4, whatever the
		// check returns.
		if (pHero.Hero_Hotkey_Check (nIndex) == true) {
			if (QuestManager.Instance.IsQuestAuto () == false && pAutoMove.IsPlayingAuto () == true) { 
				pAutoMove.AutoMove_Info_Init (false);
			}
		}
        pHero.AutoInvoke_Init();
   
	}
	
	public void SetHotkeyIndex(int index)
	{
		nHotkeyIndex = index;
	}
	
	public void OnRefresh()
	{
		_Initilize ();
		int i			= HotkeyManager.Instance.m_nHotkey [nHotkeyIndex];
        int nSkillCode  = HotkeyManager.Instance.m_nLearnSkill[nHotkeyIndex];
		if (i == 0) 
		{
            // An empty slot at index 0 shows nothing; any other empty slot shows the lock overlay.
            if (nHotkeyIndex != 0)
            {
                ObjSkillLock.SetActive(true);
                if (nSkillCode == 0)
                {
                    TextSkillLock.text = Lean.LeanLocalization.GetText("UI_TEXT_855" );
                }
                else
                {
                    ImgSkillIcon.sprite = IconPool.Instance.GetSkillIcon(nSkillCode);
                    ImgSkillIcon.gameObject.SetActive(ImgSkillIcon.sprite != null);
                    int nLearnLevel = DataUtil.GetInfo(nSkillCode, 1);
                    TextSkillLock.text = string.Format("LV {0}", nLearnLevel);
                }
            }
			return;
		}

        int nCate = Util.GetCategory(i);
        if (nCate == 12)
        {
            ImgSkillIcon.sprite = IconPool.Instance.GetSkillIcon(i);
            ImgSkillIcon.gameObject.SetActive(ImgSkillIcon.sprite != null);
        }
        else
        {
            ImgFuncIcon.gameObject.SetActive(true);
            ImgFuncIcon.sprite = IconPool.Instance.GetIcon(i);
            TxtBundle.gameObject.SetActive(true);
            // Items are looked up by the negated hotkey code; for example, code 5 looks up
            // inventory key -5. A missing item shows a count of 0.
            CItem pItem = Inventory.Instance.GetItem(0 - i);
            if (pItem == null)
            {
                TxtBundle.text = "0";
            }
            else
            {
                TxtBundle.text = pItem.prBundle.GetValue().ToString();
            }
        }
	}
	
	public void RefreshGauge(int nCurTime, int nMaxTime)
	{
		// A remaining time of 0 or less hides the gauge.
		if (nCurTime <= 0) 
		{
			ObjCoolTimeGauge.gameObject.SetActive (false);
		}
		else 
		{
			ObjCoolTimeGauge.gameObject.SetActive (true);
			ObjCoolTimeGauge.SetValue (nCurTime, nMaxTime);
		}
	}

	public void RefreshNotEnough(bool bActive)
	{
		// Only hides the gauge; passing false leaves the gauge as it is.
		if (bActive) 
		{
			ObjCoolTimeGauge.gameObject.SetActive (false);
		}
	}
    public void RefreshBundle()
    {
        int i = HotkeyManager.Instance.m_nHotkey[nHotkeyIndex];
        TxtBundle.gameObject.SetActive(true);
        CItem pItem = Inventory.Instance.GetItem(0 - i);
        if (pItem == null)
        {
            TxtBundle.text = "0";
        }
        else
        {
            TxtBundle.text = pItem.prBundle.GetValue().ToString();
        }
    }
}
