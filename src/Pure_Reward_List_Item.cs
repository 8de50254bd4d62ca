/*
 * Lists the rewards in data set 111, one row per distinct reward code, with a lock overlay on
 * rewards that have no count. The popup has two tabs, and the tab index picks which count column
 * is read. Switching tabs rebuilds the whole list, and a duplicated code keeps only its last row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PureRewardListItem : MonoBehaviour {
    public GameObject ObjClose;
    public Text ItemName;
    public Image ItemIcon;

    /// <summary>
    /// state picks the count column: 0 reads column 2 and 1 reads column 3.
    /// </summary>
    public void RefreshInfo(int state, int index)
    {
        int code = DataUtil.GetInfo(111, 0, index, 0);
        int category = Util.GetCategory(code);
        int type = Util.GetType(code);
        int count = DataUtil.GetInfo(111, 0, index, 2 + state);

        // Only category 16 with type 1, and category 4, set a name; for any other code the label
        // keeps its previous text.
        if (category == 16 && type == 1)
        {
            ItemName.text = Lean.LeanLocalization.GetText("UI_TEXT_97");
        }else if (category == 4)
        {
            ItemName.text = DataUtil.GetText(code, 0);
        }

        ItemIcon.sprite = IconPool.Instance.GetIcon(code);

        // A count of zero or less shows the lock overlay, and a positive count hides it.
        if(count > 0)
        {
            ObjClose.SetActive(false);
        }
        else
        {
            ObjClose.SetActive(true);
        }
    }
}


public class PureRewardPopup : BaseListPopup
{
    public const string PATH = "prefabs/popup/pure/pure_reward_popup";

    const int TYPE_REWARD_PURE = 0;         //순수결정구 보상 보기창.
    const int TYPE_REWARD_GATEKEY = 1;      //문지기 열쇠 보상 보기창.
    public Button BtnClose;

    int nCurrentType;

    /// <summary>
    /// Maps each reward code to the last row number it appears on; rebuilt on every refresh.
    /// </summary>
    Dictionary<int, int> pItems;

    public PureRewardPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        BaseTabContainerUI tabs = GetComponentInChildren<BaseTabContainerUI>();
        if(tabs != null)
        {
            tabs.SetListener(_OnSubTabChanged);
        }

        pItems = new Dictionary<int, int>();
    }

    void Start()
    {
        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });
        // Opens on the first tab, so the list is built once before any tab event arrives.
        _OnSubTabChanged(0);
    }

    void _OnSubTabChanged(int index)
    {
        nCurrentType = index;
        _RefreshList();
    }

    void _RefreshList()
    {
        _ClearListItems();

        // Later rows overwrite earlier ones for the same code; for codes A, B, A on rows 0 to 2
        // the map ends as A to 2 and B to 1.
        pItems.Clear();
        int iCnt = DataUtil.GetCount(111, 0);
        for(int i = 0; i < iCnt; ++i)
        {
            int code = DataUtil.GetInfo(111, 0, i, 0);
            if(pItems.ContainsKey(code))
            {
                pItems[code] = i;
            }
            else
            {
                pItems.Add(code, i);
            }
        }

        for (int i = 0; i < iCnt; ++i)
        {
            // Only rows that are the last row for their code are shown, in row order: rows 1 and 2
            // in the example above.
            if(pItems.ContainsValue(i))
            {
                PureRewardListItem rewardItem = _InsertListItem().GetComponent<PureRewardListItem>();
                rewardItem.RefreshInfo(nCurrentType, i);
            }
        }
    }
}
