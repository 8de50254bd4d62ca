/*
 * Builds the ordered list of hotkey buttons and keeps them in step with HotkeyManager's current
 * slot set. Awake registers the potion button, then dash, then every HotkeyButton under each
 * ObjsSlot entry. Each button gets its list position as its click index, and the first ten get
 * hotkey indexes 0-9. _RefreshContainer shows one of two slot groups according to m_nChangeHotkey
 * and refreshes those ten buttons. The Refresh* methods pass per-index updates on to the matching
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HotkeyModule : MonoBehaviour
{
	public Button 			BtnChange;
	public Text 			TxtCurrentSlot;
	public GameObject[]		ObjsSlot;
	
	public HotkeyButton 	BtnDash; 	// 순서 중요!!
	public HotkeyButton 	BtnPotion;

	private HotkeyManager 	cHotkeyManager;
    private List< HotkeyButton > pHotkeyButtons = new List<HotkeyButton>();
	void Awake()
	{
        Instance = this;

		cHotkeyManager = HotkeyManager.Instance;

		BtnChange.onClick.AddListener (() => {_OnClickChangeSlot();});

        // Registration order defines the indexes: potion is 0, dash is 1, and slot buttons follow
        // in hierarchy order.
        pHotkeyButtons.Clear();
        BtnPotion.Setup(pHotkeyButtons.Count);
        pHotkeyButtons.Add(BtnPotion);
        BtnDash.Setup(pHotkeyButtons.Count);
        pHotkeyButtons.Add(BtnDash);
        
        for(int i = 0; i < ObjsSlot.Length; ++i)
        {
            HotkeyButton[] hkButton = ObjsSlot[i].GetComponentsInChildren<HotkeyButton>();
            for (int j = 0; j < hkButton.Length; ++j)
            {
                hkButton[j].Setup(pHotkeyButtons.Count);
                pHotkeyButtons.Add(hkButton[j]);
            }
        }

        // Needs at least ten collected buttons; with fewer, the list index throws.
        for(int i = 0; i < 10; ++i)
        {
            pHotkeyButtons[i].SetHotkeyIndex(i);
        }

	}

    public static HotkeyModule Instance
    {
        get;
        private set;
    }

    void OnEnable()
    {
        _RefreshContainer();
    }

    private void _OnClickChangeSlot()
    {
        cHotkeyManager.SetHotkeyChange();
        _RefreshContainer();
    }
	private void _RefreshContainer()
	{
		// m_nChangeHotkey is shown 1-based: a value of 0 shows the first group with label 1, and
		// any other value shows the second group.
		int i = cHotkeyManager.m_nChangeHotkey + 1;

		if (i == 1) 
		{
			ObjsSlot [0].SetActive (true);
			ObjsSlot [1].SetActive (false);
        }
        else 
		{
			ObjsSlot [0].SetActive (false);
			ObjsSlot [1].SetActive (true);
        }
        
		TxtCurrentSlot.text = i.ToString ();

        for (int j = 0; j < 10; ++j )
		{
			pHotkeyButtons [j].OnRefresh ();
		}
    }
    public void RefreshGauge(int nIndex, int nCurTime, int nMaxTime)
    {
        // nIndex must lie within the registered list; the check only skips entries that are null.
        if(pHotkeyButtons[nIndex] != null)
        {
            pHotkeyButtons[nIndex].RefreshGauge(nCurTime, nMaxTime);
        }
    }

    public void RefreshNotEnough(int nIndex, bool bActive)
    {
        if (pHotkeyButtons[nIndex] != null)
        {
            pHotkeyButtons[nIndex].RefreshNotEnough(bActive);
        }
    }

    public void RefreshBundle(int nIndex)
    {
        if (pHotkeyButtons[nIndex] != null)
        {
            pHotkeyButtons[nIndex].RefreshBundle();
        }
    }

}
