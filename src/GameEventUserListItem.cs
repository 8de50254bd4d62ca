/*
 * One ranking row that shows a user's class icon, level and name, and a 1-based rank. It also
 * fills as many reward slots as the event data has items.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventUserListItem : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtName;
    public Text TxtRank;
    public GameObject ObjRewardContainer;

    private GameEventRewardInfoUI[] _ObjRewards;

    private void Awake()
    {
        // Slots are collected once and then hidden. GetComponentsInChildren finds only active
        // children by default, so the slots must start active.
        _ObjRewards = ObjRewardContainer.GetComponentsInChildren<GameEventRewardInfoUI>();

        for(int i = 0; i < _ObjRewards.Length; ++i)
        {
            _ObjRewards[i].gameObject.SetActive(false);
        }
    }

    //=================================================
    // 초기화
    //=================================================
    private void _Initialize()
    {
        for (int i = 0; i < _ObjRewards.Length; ++i)
        {
            _ObjRewards[i].gameObject.SetActive(false);
        }
    }

    //=================================================
    // 갱신
    //=================================================
    public void RefreshInfo(int index, CGameEventData data, CUserInfo info)
    {
        _Initialize();

        var iconPool = IconPool.Instance;
        ImgIcon.sprite = iconPool.GetClassIcon(info.Class);
        TxtName.text = Common.FormatLevelName(info.Level, info.Name);
        TxtRank.text = (index + 1).ToString();

        // Each item fills the slot at the same index, so data.Items must not outnumber the slots;
        // unused slots stay hidden by _Initialize.
        for (int i = 0; i < data.Items.Count; ++i)
        {
            _ObjRewards[i].gameObject.SetActive(true);
            _ObjRewards[i].ImgIcon.sprite = IconPool.Instance.GetIcon(data.Items[i].Code);
            _ObjRewards[i].TxtName.text = string.Format("{0} {1}", Lean.LeanLocalization.GetText("UI_TEXT_8"), i + 1);
            _ObjRewards[i].TxtCount.text = string.Format("x{0}", data.Items[i].Count);
        }
    }
}
