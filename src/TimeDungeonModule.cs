/*
 * Shows the current dungeon's remaining time and, for category-72 dungeons, the value gained
 * against an expected total. Awake reads the dungeon info from DungeonManager once, picks the exp
 * or gold form by type and registers _OnRefreshMonCode as a listener. That listener sets the total
 * and shows the panel once a monster code is known. While the component is enabled, a coroutine
 * refreshes the text and gauge each GameGlobal.RefreshSecond until OnDisable clears isRefresh.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeDungeonModule : MonoBehaviour
{
    public GameObject ObjTimeDungeon;
    public BaseGaugeUI ObjValueGauge;
    public Text TxtValue;

    public Text TxtTime;

    public GameObject ObjFormExp;
    public GameObject ObjFormGold;

	private CDungeonInfo		pDungeonInfo;

    private int _Cate;
    private int _Type;
    private int _TotalValue;
	private bool isRefresh;
	
	void Awake()
	{
		// pDungeonInfo is fetched only here; later refreshes read its fields as they are at that
		// moment.
		pDungeonInfo = DungeonManager.Instance.GetDungeonInfo();

        ObjTimeDungeon.SetActive(false);
        // A dungeon code of 0 hides the timer and skips all setup, and OnEnable then starts no
        // refresh loop.
        if (pDungeonInfo.nDungeonCode == 0)
        {
            TxtTime.gameObject.SetActive(false);
        }
        else
        {
            _Cate = Util.GetCategory(pDungeonInfo.nDungeonCode);
            _Type = Util.GetType(pDungeonInfo.nDungeonCode);
            if (_Cate == 72)
            {
                if (_Type == 0)
                {
                    ObjFormExp.SetActive(true);
                    ObjFormGold.SetActive(false);
                }
                else if (_Type == 1)
                {
                    ObjFormExp.SetActive(false);
                    ObjFormGold.SetActive(true);
                }
                DungeonManager.Instance.SetListener(_OnRefreshMonCode);
            }
            TxtTime.gameObject.SetActive(true);
        }
	}

	void OnEnable()
	{
        if(pDungeonInfo.nDungeonCode != 0)
        {
		    isRefresh = true;
		    StartCoroutine(_OnRefresh());
        }
	}

	void OnDisable()
	{
		isRefresh = false;
	}

	IEnumerator _OnRefresh()
	{
		yield return GameGlobal.EndFrame;

		// The flag is checked once per tick, so the loop ends on the first tick after OnDisable
		// clears it.
		while(isRefresh)
		{
			_OnRefreshInfo ();
			yield return GameGlobal.RefreshSecond;
		}
	}
	
	void _OnRefreshMonCode()
	{
        if (pDungeonInfo.nMonCode == 0)
        {
            ObjTimeDungeon.SetActive(false);
        }
        else
        {
            int nMonExp = Monster.Instance.GetMonExp(pDungeonInfo.nMonCode);
            // The expected total is the monster's exp times a fixed multiplier: 180 for type 0 and
            // 420 for type 1. For example, exp 50 gives 9000 or 21000. Other types keep the
            // previous _TotalValue.
            if (_Type == 0)
            {
                _TotalValue = 180 * nMonExp;
            }
            else if (_Type == 1)
            {
                _TotalValue = 420 * nMonExp;
            }
            ObjTimeDungeon.SetActive(true);
        }
	}
	
	void _OnRefreshInfo()
	{
        if(_Cate == 72)
        {
            int gain = pDungeonInfo.nGiveValue;
            if (_Type == 0)
            {
                TxtValue.text = string.Format("{0}({1})", Lean.LeanLocalization.GetText("UI_TEXT_540"), Util.ValueAddComma((int)gain));
            }
            else if (_Type == 1)
            {
                TxtValue.text = string.Format("{0}({1})", Lean.LeanLocalization.GetText("UI_TEXT_97"), Util.ValueAddComma((int)gain));
            }
            ObjValueGauge.SetValue((int)gain, (int)_TotalValue);
        }
        
		// The timer text updates for every non-zero dungeon code, not only category 72.
		TxtTime.text = Util.ConvertFrameToTime (pDungeonInfo.prRemainFrame.GetValue ());
	}
}
