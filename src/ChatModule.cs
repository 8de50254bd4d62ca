/*
 * Drives the in-game chat panel. Tab buttons pick a chat state held by ChattingManager, the expand
 * and chat buttons change a shared size value, and the channel button opens a number popup that
 * changes the public channel. Every change ends in _OnRefresh, which shows or hides the panel and
 * rebuilds the message list from the manager's keys for the current state. While enabled,
 * _OnRefresh is the manager's listener, so changes to manager data redraw the panel; OnDisable
 * removes it.
 */
using Lean;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatModule : ChatListUI
{
    /// <summary>
    /// Localization keys for the tab labels. OnEnable indexes this array by tab position, so
    /// TxtTabLabel must not hold more entries than it does.
    /// </summary>
    public readonly static string[] TAB_LABELS = new[]
    {
        "UI_TEXT_652", // 전체
        "UI_TEXT_500", // 길드
        "UI_TEXT_654", // 귓속말
        "UI_TEXT_635" // 채팅설정
    };

    private ChattingManager _Manager;
    private RectTransform _RectTransform;

    private List<int> _ChatKeys;
    private InputField _InputField;

    public BaseTabContainerUI ObjTabContainer;

    public GameObject ObjChat;
    public GameObject ObjInput;
    public InputField EtEdit;
    public Button BtnExpand;
    public Button BtnChannel;
    public Button BtnChat;

    public Image ImgChannel;

    public Text TxtNormalChannel;
    public Text TxtOtherChannel;
    public Text TxtPlaceHolder;
    public Text[] TxtTabLabel;

    void Awake()
    {
        // Initializes.
        _Manager = ChattingManager.Instance;
        _RectTransform = gameObject.GetComponent<RectTransform>();
        _InputField = EtEdit.GetComponent<InputField>();

        // Adds event to button.
        BtnExpand.onClick.AddListener(delegate
        {
            // Cycles 0 → 1 → 2 → 0. From 2 the increment gives 3, which exceeds 2 and wraps to 0,
            // the collapsed size.
            if (++_Manager.ChatSize > 2) _Manager.ChatSize = 0;
            this._RefreshChatSize();
        });
        BtnChat.onClick.AddListener(delegate
        {
            // Size 0 is the only size that shows this button, and pressing it reopens the panel at
            // the middle size.
            _Manager.ChatSize = 1;
            this._RefreshChatSize();
        });
        BtnChannel.onClick.AddListener(delegate
        {
            InputPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/input_popup") as InputPopup;
            popup.SetTitle(LeanLocalization.GetText("DT_POPUP_CHANGE_CHANNEL_TITLE"));
            popup.SetDescription(string.Format(LeanLocalization.GetText("DT_POPUP_CHANGE_CHANNEL_DESC"), _Manager.MinChannel, _Manager.MaxChannel));

            popup.EtInput.contentType = InputField.ContentType.IntegerNumber;
            // Two digits at most, so a channel above 99 cannot be entered.
            popup.EtInput.characterLimit = 2;
            popup.TxtDesc.alignment = TextAnchor.MiddleCenter;
            popup.AddListener(delegate (int result)
            {
                int channel;
                // Only result 0 with parseable text inside [MinChannel, MaxChannel] changes the
                // channel. For example, with a range of 1 to 10, entering 12 does nothing.
                if (result == 0 && int.TryParse(popup.EtInput.text, out channel))
                {
                    if (channel <= _Manager.MaxChannel && channel >= _Manager.MinChannel)
                    {
                        _Manager.ChangeChannel(channel);
                    }
                }
            });
        });
        EtEdit.onEndEdit.AddListener(delegate (string text)
        {
            // Fires whenever editing ends, and sends under whatever tab is current at that moment.
            this._SendChat(_Manager.ChatState);
        });

        ObjTabContainer.SetListener(delegate (int index)
        {
            _Manager.ChatState = index;
            _RefreshChatState();
        });

        this._RefreshChatSize();
        this._RefreshChatState();
    }

    void OnEnable()
    {
        for (int i = 0; i < TxtTabLabel.Length; i++)
        {
            TxtTabLabel[i].text = LeanLocalization.GetText(TAB_LABELS[i]);
        }

        // Refresh when the data is changed.
        _Manager.SetListener(_OnRefresh);

        // Need to wait when other objects are unloaded.
        StartCoroutine(_SetTabIndex());
        // Redraws after the labels are set above, because for non-public states _OnRefresh copies
        // the tab's label text.
        this._RefreshChatState();
    }

    void OnDisable()
    {
        // Disable listener.
        _Manager.SetListener(null);
    }

    IEnumerator _SetTabIndex()
    {
        // Selects the tab matching the stored ChatState at the end of the frame, so the tab
        // container reflects state kept across activations.
        yield return GameGlobal.EndFrame;
        ObjTabContainer.SetIndex(_Manager.ChatState);
    }

    void _SendChat(int state)
    {
        string text = EtEdit.text;
        // The trimmed copy only decides whether anything was typed. The untrimmed text is what
        // gets filtered and sent.
        string trimStr = text.Trim();
        if (trimStr.Length == 0)
            return;

        // The field is cleared before the switch, so it empties for every non-blank entry whatever
        // the state.
        EtEdit.text = string.Empty;

        // Executes profanity filter.
        text = server.Profanity.FilterChange(text);
        // Only states 0 and 1 send; other tab indices reach no case.
        switch (state)
        {
            // Public
            case 0: _Manager.SendPublicMessage(text); break;

            // Guild
            case 1: _Manager.SendGuildMessage(text); break;
        }
    }

    void _OnRefresh()
    {
        // Size 0 is the collapsed bar: the list is hidden and BtnChat is shown to reopen it.
        if (_Manager.ChatSize == 0)
        {
            ObjChat.SetActive(false);
            BtnExpand.gameObject.SetActive(false);
            BtnChat.gameObject.SetActive(true);
        }
        else
        {
            ObjChat.SetActive(true);
            BtnExpand.gameObject.SetActive(true);
            BtnChat.gameObject.SetActive(false);

            // Public shows the channel number, for example "ch.3". Other states show that tab's
            // localized label, so ChatState must be a valid index into TxtTabLabel.
            if (_Manager.ChatState == 0) // 0 : Public
                TxtNormalChannel.text = string.Format("ch.{0}", _Manager.CurrentChannel);
            else TxtOtherChannel.text = TxtTabLabel[_Manager.ChatState].text;

            this._RefreshList();
        }
    }

    void _RefreshChatState()
    {
        // Resets the input, channel button, icon and placeholder to hidden or empty defaults, so
        // the branches below only turn on what a state needs. States 2 and 3 keep the input
        // hidden.
        ObjInput.SetActive(false);

        BtnChannel.gameObject.SetActive(false);
        ImgChannel.gameObject.SetActive(false);

        TxtPlaceHolder.text = string.Empty;

        _InputField.enabled = true;

        if (_Manager.ChatState == 0) // 0 : Public
        {
            ObjInput.SetActive(true);

            BtnChannel.gameObject.SetActive(true);
            ImgChannel.gameObject.SetActive(false);
        }
        else if (_Manager.ChatState == 1) // 1 : Guild
        {
            // Is not guild member?
            if (GuildManager.Instance.m_pMyGuild.nGuildDBID == 0)
            {
                // Without a guild (id 0), the input stays visible but disabled and shows a
                // localized placeholder.
                _InputField.enabled = false;
                TxtPlaceHolder.text = LeanLocalization.GetText("UI_TEXT_68");
            }

            ObjInput.SetActive(true);

            BtnChannel.gameObject.SetActive(false);
            ImgChannel.gameObject.SetActive(true);
        }

        this._OnRefresh();
    }

    void _RefreshChatSize()
    {
        int height;

        // Heights for size 0, size 1 and any other value are 30, 124 and 292. Only the height
        // changes; the width is kept.
        if (_Manager.ChatSize == 0)
            height = 30;
        else if (_Manager.ChatSize == 1)
            height = 124;
        else height = 292;

        Vector2 sizeDelta = new Vector2(_RectTransform.sizeDelta.x, height);
        _RectTransform.sizeDelta = sizeDelta;
        this._OnRefresh();
    }

    void _RefreshList()
    {
        this._ClearListItems();

        // The list is rebuilt from scratch on each refresh: old items are cleared, then one item
        // is added per key in the order the manager returns.
        _ChatKeys = _Manager.GetChatKeys(_Manager.ChatState);

        // With no keys the list stays empty and is not scrolled.
        if (_ChatKeys == null)
            return;

        int size = this._ChatKeys.Count;
        for (int i = 0; i < size; i++)
        {
            ChatListItem item = this._InsertListItem().GetComponent<ChatListItem>();
            item.RefreshInfo(_Manager.GetChat(_ChatKeys[i]));
        }

        _ScrollToLast();
    }
}
