/*
 * One friend row. It fills name with level, connection time, attack, defence and two grade badges
 * from a CUserInfo. It reports button presses to a single listener as row index and event. Awake
 * wires the remove and action buttons only if they are assigned, plus the character icon, which
 * opens that user's info by DBID. RefreshInfo sets the index and id that the clicks use.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FriendListItem : MonoBehaviour
{
    public const int EVENT_ACTION = 0;
    public const int EVENT_REMOVE = 1;

    public GameObject ObjCharIcon;
    public Text TxtName;
    public Text TxtTime;

    public Text TxtAttack;
    public Text TxtDefence;
    
    public Image ImgPvpGrade;
    public Text TxtPvpGrade;

    public Image ImgPetBattleGrade;
    public Text TxtPetBattleGrade;

    public Button BtnRemove;
    public Button BtnAction;
	public Text TxtAction;

    /// <summary>
    /// Row position passed back to the listener; set by RefreshInfo.
    /// </summary>
    private int _CurrentIndex;
    private long _CharIdx;

    private Action<int, int> pListener;
    private Image _ImgCharIcon;

    protected void Awake()
    {
        _ImgCharIcon = ObjCharIcon.GetComponent<Image>();

		// Both buttons are optional, and with no listener set a click does nothing.
		if (BtnRemove != null)
		{
			BtnRemove.onClick.AddListener(delegate
			{
				if (pListener != null)
				{
					pListener(_CurrentIndex, EVENT_REMOVE);
				}
			});
		}

		if (BtnAction != null)
		{
			BtnAction.onClick.AddListener(delegate
			{
				if (pListener != null)
				{
					pListener(_CurrentIndex, EVENT_ACTION);
				}
			});
		}

        ObjCharIcon.GetComponent<Button>().onClick.AddListener(_OnClickCharIcon);
    }

    void _OnClickCharIcon()
    {
        CharInfoManager.Instance.DoOtherCharInfo(_CharIdx);
    }

    public void RefreshInfo(int index, CUserInfo info)
    {
		// The action area is shown again on each refresh, since a panel can hide it for a row.
		BtnAction.transform.parent.gameObject.SetActive(true);
		
        _CurrentIndex = index;
        _CharIdx = info.DBID;

        var iconPool = IconPool.Instance;

        _ImgCharIcon.sprite = iconPool.GetClassIcon(info.Class);

        TxtName.text = Common.FormatLevelName(info.Level, info.Name);
        TxtTime.text = info.Connect;

        TxtAttack.text = Util.ValueAddComma(info.Attack);
        TxtDefence.text = Util.ValueAddComma(info.Defence);

        ImgPvpGrade.sprite = iconPool.GetPvpGradeIcon(info.PvpGrade);
        TxtPvpGrade.text = Util.ChangeGradeToTier(info.PvpGrade);

        ImgPetBattleGrade.sprite = iconPool.GetPetBattleGradeIcon(info.PetBattleGrade);
        TxtPetBattleGrade.text = Util.ChangeGradeToTier(info.PetBattleGrade);
    }

    public void SetListener(Action<int, int> listener)
    {
        // Replaces any earlier listener instead of adding one.
        pListener = listener;
    }
}
