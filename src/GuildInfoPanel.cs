/*
 * Displays the player's own guild: header texts, level gauge, flag, notice field, join-type
 * toggles, a history list, and leave and manage buttons at the bottom. OnRefresh first resets the
 * controls to a locked-down state, then re-enables what the guild info allows, so the master sees
 * the manage button while other members get the notice and toggle locks shown. Toggle and button
 * handlers are bound once in Awake with a captured index. Join-type changes and leaving both go
 * through a confirm popup before calling GuildManager, and a cancelled join-type change restores
 * the toggles from the stored guild info.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildInfoPanel : BaseListPanel
{
    public const int EVENT_WITHDRAW = 0x00;
    public const int EVENT_MANAGE = 0x01;

    public Button[] ObjsBottomButton;
    public Text TxtName;
    public Text TxtLevel;
    public Text TxtMember;
    public Text TxtPower;
    public Text TxtRanking;
    public Text TxtBattleScore;
    public Text TxtBattleRanking;
    public InputField EtNotice;
    public Text TxtPlaceHolder;
    public BaseGaugeUI ObjLevelGauge;
    public Image ImgFlag;
    public Button BtnRanking;
    public Button BtnBattleRanking;

    public Color TextColor;

    public Toggle[] TogglesType;
    public GameObject ObjInputLock;     // 길마만 입력가능
    public GameObject ObjToggleLock;    // 가입승인 토글 잠금

    private GuildManager cGuildManager;
    private CGuildInfo _GuildInfo;
    private List<CGuildHistory> _Items;

    protected override void Awake()
    {
        cGuildManager = GuildManager.Instance;
        base.Awake();

        for (int i = 0; i < TogglesType.Length; i++)
        {
            // A fresh IntMessage per iteration gives each handler its own index, and the toggle
            // index is the join type it selects, matching _SetToggleValue.
            var message = new IntMessage(i);
            TogglesType[i].onValueChanged.AddListener((bool value) =>
            {
                // Only a toggle turning on reacts, so the paired toggle switching off does not
                // open a second popup.
                if (value) _OnChangeType(message);
            });
        }

        for (int i=0; i< ObjsBottomButton.Length; i++)
        {
            // Button index 0 is leave and 1 is manage, as handled in _OnClickButton.
            var message = new IntMessage(i);
            ObjsBottomButton[i].onClick.AddListener(()=> 
            {
                _OnClickButton(message);
            });
        }

        BtnRanking.onClick.AddListener(() =>
        {
            // The last argument (0 here, 1 for the battle ranking button) is the only difference
            // between the two rank menu openings.
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/guild/guild_rank_menu", 0));
        });

        BtnBattleRanking.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/guild/guild_rank_menu", 1));
        });

        EtNotice.onEndEdit.AddListener((string text) =>
        {
            // Every finished edit sends the field's text to the manager, including text that did
            // not change.
            cGuildManager.ChangeNotice(text);
        });
    }

    /// <summary>
    /// Hides every bottom button and clears both locks so that _RefreshInfo starts from the same
    /// state on each refresh.
    /// </summary>
    private void _Initialize()
    {
        _GuildInfo = GuildManager.Instance.m_pMyGuild;
        for (int i = 0; i < ObjsBottomButton.Length; i++)
        {
            Util.SetActiveButton(ObjsBottomButton[i].gameObject, false);
        }

        ObjInputLock.SetActive(false);
        ObjToggleLock.SetActive(false);
    }

    public override void OnRefresh()
    {
        // Order matters: _RefreshInfo reads the _GuildInfo set by _Initialize and turns on only
        // what that guild allows.
        _Initialize();
        _RefreshInfo();
        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();
        _Items = cGuildManager.GetGuildHistory();
        // A null history leaves the list empty after the clear above.
        if (_Items == null)
        {
            return;
        }

        for (int i=0; i<_Items.Count; i++)
        {
            var item = _InsertListItem();
            var textItem = item.GetComponent<TextItem>();
            textItem.RefreshInfo(i, _Items[i], TextColor);
        }
    }

    private void _RefreshInfo()
    {
        // The leave button is always shown; manage is shown only to the master, while a non-master
        // gets both locks instead.
        Util.SetActiveButton(ObjsBottomButton[0].gameObject, true);
        if (_GuildInfo.IsMaster)
        {
            Util.SetActiveButton(ObjsBottomButton[1].gameObject, true);
        }
        else
        {
            ObjInputLock.SetActive(true);
            ObjToggleLock.SetActive(true);
        }

        // With no notice, the placeholder shows a localized template filled with the guild name.
        if (string.IsNullOrEmpty(_GuildInfo.pNotice))
        {
            var description = string.Format(LeanLocalization.GetText("UI_TEXT_284"), _GuildInfo.pName);
            TxtPlaceHolder.text = description;
        }
        else
        {
            TxtPlaceHolder.text = _GuildInfo.pNotice;
        }

        TxtName.text = string.Format("{0}({1} : {2})", _GuildInfo.pName, LeanLocalization.GetText("UI_TEXT_535"), _GuildInfo.pMaster);
        // The gauge runs from the current exp toward the exp needed at the current level.
        ObjLevelGauge.SetValue(_GuildInfo.nExp, GuildManager.Instance.GetLevelUpExp(_GuildInfo.nLevel), false);
        TxtLevel.text = Common.FormatLevel(_GuildInfo.nLevel);
        TxtMember.text = string.Format("{0} : {1}/{2}", LeanLocalization.GetText("UI_TEXT_549"), _GuildInfo.nMember, _GuildInfo.nMaxMember);
        TxtPower.text = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_886"), Util.ValueAddComma(_GuildInfo.nPower));
        TxtRanking.text = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_237"), Util.ValueAddComma(_GuildInfo.nRanking));
        TxtBattleScore.text = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_299"), Util.ValueAddComma(_GuildInfo.nBattleScore));
        // A battle ranking of zero or below is shown as "--" rather than a number.
        if (_GuildInfo.nBattleRanking > 0)
        {
            TxtBattleRanking.text = string.Format("{0} : {1}", LeanLocalization.GetText("UI_TEXT_996"), Util.ValueAddComma(_GuildInfo.nBattleRanking));
        }
        else
        { 
            TxtBattleRanking.text = string.Format("{0} : --", LeanLocalization.GetText("UI_TEXT_996"));
        }
        ImgFlag.sprite = IconPool.Instance.GetFlagIcon(_GuildInfo.nFlag);

        _SetToggleValue();
    }

    private void _OnChangeType(IntMessage message)
    {
        // Returns early when the selected type is already current, which is what happens when
        // _SetToggleValue re-applies the stored type.
        if (_GuildInfo.nJoinType == message.value)
        {
            return;
        }

        var popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
        popup.SetDescription(string.Format(LeanLocalization.GetText("FM_CHANGE_JOINTYPE"),_GetJoinString(_GuildInfo.nJoinType), _GetJoinString(message.value)));
        popup.AddListener((int result) =>
        {
            // Result 0 confirms the change; any other result puts the toggles back to the stored
            // join type.
            if (result == 0)
            {
                GuildManager.Instance.ChangeJoinType(message.value);
            }
            else
            {
                _SetToggleValue();
            }
        });
    }

    private string _GetJoinString(int jointype)
    {
        // Join type 0 maps to one label and every other value maps to the second.
        return (jointype == 0) ? LeanLocalization.GetText("UI_TEXT_534") : LeanLocalization.GetText("UI_TEXT_533");
    }

    private void _SetToggleValue()
    {
        // Assumes nJoinType is 0 or 1: with type 1, the first line turns toggle 1 on and the
        // second turns toggle 0 off.
        TogglesType[_GuildInfo.nJoinType].isOn = true;
        TogglesType[1 - _GuildInfo.nJoinType].isOn = false;
    }

    private void _SendNotice()
    {
    }

    private void _OnClickButton(IntMessage message)
    {
        switch (message.value)
        {
            case 0x00:  // 탈퇴
                // A master with other members still in the guild only gets an alert; a master
                // alone, or any non-master, gets a confirm popup whose result 0 leaves the guild.
                if (_GuildInfo.IsMaster && _GuildInfo.nMember > 1)
                {
                    var popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
                    popup.SetDescription(LeanLocalization.GetText("DT_POPUP_107_DESC"));
                }
                else
                {
                    var popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
                    popup.SetTitle(LeanLocalization.GetText("DT_POPUP_6_TITLE"));
                    popup.SetDescription(LeanLocalization.GetText("DT_POPUP_6_DESC"));
                    popup.AddListener((int result) =>
                    {
                        if (result == 0)
                        {
                            cGuildManager.LeaveGuild();
                        }
                    });
                }
                break;
            case 0x01:  // 관리
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/guild/guild_manage_menu"));
                break;
        }
    }
}
