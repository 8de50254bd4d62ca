/*
 * One guild row in the join list. RefreshInfo fills the texts and flag and remembers the row
 * index, and the join button reports that index with EVENT_REQUEST to the listener installed
 * through SetListener.
 */
using Lean;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuildJoinListItem : MonoBehaviour
{
    public const int EVENT_REQUEST = 0x00;

    public Image ImgFlag;
    public Text TxtLevel;
    public Text TxtJoinType;
    public Text TxtName;
    public Text TxtMasterName;
    public Text TxtMemberCount;
    public Button BtnJoin;
    public Button BtnVisit;

    private int _CurrentIndex;
    private Action<int, int> pListener;

    protected void Awake()
    {
        // The join button is optional; without it the row never reports a click.
        if (BtnJoin != null)
            BtnJoin.onClick.AddListener(() =>
            {
                // Clicks made before SetListener is called are ignored.
                if (pListener != null)
                    pListener(_CurrentIndex, EVENT_REQUEST);
            });
    }

    public void RefreshInfo(int index, CGuildInfo info)
    {
        // The stored index is what the listener receives, so it must be the item's position in the
        // caller's list.
        _CurrentIndex = index;
        TxtLevel.text = Common.FormatLevel(info.nLevel);
        TxtJoinType.text = string.Format("({0})", (info.nJoinType == 0) ? LeanLocalization.GetText("UI_TEXT_534") : LeanLocalization.GetText("UI_TEXT_533"));
        TxtName.text = info.pName;
        TxtMasterName.text = string.Format("- {0} : {1}", LeanLocalization.GetText("UI_TEXT_535"), info.pMaster);
        TxtMemberCount.text = string.Format("- {0} : ({1}/{2})", LeanLocalization.GetText("UI_TEXT_536"), info.nMember, info.nMaxMember);
        ImgFlag.sprite = IconPool.Instance.GetFlagIcon(info.nFlag);
        ImgFlag.sprite = IconPool.Instance.GetFlagIcon(info.nFlag);
    }

    /// <summary>
    /// Replaces any earlier listener, so only one is kept.
    /// </summary>
    public void SetListener(Action<int, int> listener)
    {
        pListener = listener;
    }
}
