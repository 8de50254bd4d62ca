/*
 * Play reward popup. The caller sets Type, Index and IsReward before Start, which fills the reward
 * slots and shows the claim button's container only when IsReward is true. Claiming sends protocol
 * 146 with Type, then closes with 0 on a zero result and otherwise with 1, the same code the close
 * button uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayRewardPopup : BasePopup
{
    public const string PATH = "prefabs/popup/reward/play_reward_popup";

    public Button BtnClose;
    public Button BtnReward;
    public PlayRewardItem[] RewardItems;

    public int Type { get; set; }
    public int Index { get; set; }
    public bool IsReward { get; set; }

    public PlayRewardPopup() : base(PATH)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        BtnClose.onClick.AddListener(() => { _ClosePopup(1); });

        BtnReward.onClick.AddListener(() =>
        {
            var protocol = (ReceivePlayRewardProtocol)ProtocolFactory.Create(146);
            protocol.Type = Type;
            protocol.SetListener(() =>
            {
                if (protocol.Result == 0)
                {
                    _ClosePopup( 0);
                }
                else
                {
                    _ClosePopup(1);
                }
            });
            Singleton<GameNetwork>.Instance.SendProtocol(protocol);
        });
    }

    private void Start()
    {
        _RefreshInfo();
        BtnReward.transform.parent.gameObject.SetActive(IsReward);
    }

    private void _RefreshInfo()
    {
        // Type 1 reads data set 0 and every other type reads set 1. Slot i takes entry i, for as
        // many entries as there are slots.
        if (Type == 1)
        {
            for (int i = 0; i < RewardItems.Length; i++)
            {
                int nCode = DataUtil.GetInfo(30, 0, i, 0);
                int nValue = DataUtil.GetInfo(30, 0, i, 1);

                // Only category 16 codes show their stored value; every other code is shown with a
                // count of 1.
                if (Util.GetCategory(nCode) == 16)
                {
                    RewardItems[i].RefreshInfo(nCode, nValue);
                }
                else
                {
                    RewardItems[i].RefreshInfo(nCode, 1);
                }

                // Marks the slot matching Index; other slots are not switched off here.
                if (Index == i)
                {
                    RewardItems[i].OnOffCurrent(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < RewardItems.Length; i++)
            {
                int nCode = DataUtil.GetInfo(30, 1, i, 0);
                int nValue = DataUtil.GetInfo(30, 1, i, 1);

                if (Util.GetCategory(nCode) == 16)
                {
                    RewardItems[i].RefreshInfo(nCode, nValue);
                }
                else
                {
                    RewardItems[i].RefreshInfo(nCode, 1);
                }

                if (Index == i)
                {
                    RewardItems[i].OnOffCurrent(true);
                }
            }
        }
    }
}
