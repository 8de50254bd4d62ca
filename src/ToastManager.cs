/*
 * Shows one-line toast messages in a container that persists across scenes. Awake creates and
 * hides the container. The ShowMessage overloads build a localization key from a kind number,
 * format the text with the given values, and skip empty results. The message is queued, and the
 * _Next coroutine shows each queued message for a fixed time, fading the text before moving on.
 * When the queue runs out, the container is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ToastManager : Singleton<ToastManager>
{
    /// <summary>
    /// The prefab that Awake loads and instantiates as the toast container.
    /// </summary>
    public const string PATH = "prefabs/menu/common/toast_container";

    public const int MAX_ITEMTOAST_COUNT = 5;

    /// <summary>
    /// The KIND values are key numbers for ShowMessage and are not in numeric order. Each maps to
    /// the identifier TOAST_ plus three digits, so KIND_SLOTEXPAND (73) looks up "TOAST_073".
    /// </summary>
    public const int KIND_INVENEXPAND = 0;           //인벤 확장에 사용한 돈
    public const int KIND_PUREEXPAND = 1;           //정화창 확장에 사용한 돈
    public const int KIND_WAYPOINT = 4;
    public const int KIND_ENTRANCE_NOT_ITEM = 5;
    public const int KIND_GREET_SEND = 6;
    public const int KIND_FRIEND = 7;
    public const int KIND_FRIEND_SEND = 8;
    public const int KIND_FRIEND_DELETE = 9;
    public const int KIND_CHEER_SEND = 10;
    public const int KIND_PRESENT = 11;
    public const int KIND_GUILDJOIN = 12;
    public const int KIND_GUILD_DELEGATE = 13;
    public const int KIND_GUILD_KICKOUT = 14;
    public const int KIND_POTION = 15;

    public const int KIND_ALREADY_CLASS = 16;

    public const int KIND_SLOTEXPAND = 73;      //슬롯 확장

    public const int KIND_NOTSKILLENCHANT = 74;
    public const int KIND_SKILLENCHANT = 75;

    public const int KIND_CURMAP = 46;
    public const int KIND_POSTITEM = 47;
    public const int KIND_ITEMALLSELL = 48;

    public const int KIND_GUILDBUFF = 49;
    public const int KIND_GUILDJOIN_CONTINUE = 50 ;

    public const int KIND_ITEM_SKILLCHANGE = 51;
    public const int KIND_ITEM_OPTCHANGE = 52;

    public const int KIND_NOT_WEAPON = 18;
    public const int KIND_NOT_SKILL = 19;
    public const int KIND_NOT_QUESTMOVE = 20;
    public const int KIND_WRONG_INPUT_NAME = 21;
    public const int KIND_COOLTIME = 22;
    public const int KIND_NOTBUFF = 23;
    public const int KIND_ALLMONSTER = 24;
    public const int KIND_BOSSMONSTER = 25;

    public const int KIND_INVENTORY = 26;
    public const int KIND_MAXBUNDLE = 27;

    public const int KIND_QUESTCOMPLETE = 28;

    public const int KIND_HPPOTION_NOTUSE = 29;
    public const int KIND_MPPOTION_NOTUSE = 30;
    public const int KIND_FULLPOTION_NOTUSE = 31;
    public const int KIND_PUREPOTION_NOTUSE = 32;

    public const int KIND_MONSTERAI_HELP = 33;

    public const int KIND_DEVILDOM = 39;

    public const int KIND_MONSTER_ANGRY = 40;

    public const int KIND_NOTGIVEEXP = 41;

    public const int KIND_NOTMAP = 42;

    public const int KIND_NOT_ELIXIR = 43;

    public const int KIND_POTION_NOTUSE = 44;

    public const int KIND_MATERIAL_NOTENOUGH = 45;

    public const int KIND_CHAT_INVALID_SESSION = 34;

    public const int KIND_CHAT_NO_HAVE_CHANNEL = 35;

    public const int KIND_CHAT_CHANNEL_IS_FULLL = 36;

    public const int KIND_CHAT_INVALID_CHANNEL = 37;

    public const int KIND_CHAT_FAILED_TO_JOIN = 38;

    public const int KIND_OTHER_CLASS_EQUIP = 61;

    public const int KIND_BUY_COMPLETE = 62;

	public const int KIND_PET_MAXLEVEL = 65;

    public const int KIND_ALREADY_TOWN = 66;
	
    public const int KIND_HOTKEY_SETTING = 67;

    public const int KIND_BREAK_ROOM = 68;

    public const int KIND_NOTENOUGH_LEVEL_EQUIP = 77;

    public const int KIND_NOTENOUGH_LEVEL_MOVE = 78;

    public const int KIND_NOTENOUGH_LEVEL_ADVANCE = 81;

    public const int KIND_PETISLAND_ENTRANCE = 82;

    public const int KIND_NOT_GROW_MATERIAL = 83;

    public const int KIND_NOT_PETBATTLE_ONEPET = 84;

    public const int KIND_BLESSING_RECOVERY = 85;

    public const int KIND_MODE_CHANGE = 86;

    public const int KIND_NOT_ENOUGH_PET_INVEN = 87;

    public const int KIND_NOT_ENOUGH_ITEM_INVEN = 90;

    GameObject _Container;
    Text _Text;

    /// <summary>
    /// Messages waiting to be shown; _Next dequeues one per display cycle.
    /// </summary>
    Queue<string> _MessageQueue = new Queue<string>();

    private ToastManager()
    { }

    public void Initilize()
    { }

    /// <summary>
    /// DontDestroyOnLoad keeps the toast across scene changes. _Text is the first Text found under
    /// the container, and the container stays hidden until a message arrives.
    /// </summary>
    void Awake()
    {
        GameObject loader = Util.Instance.LoadPrefab(PATH);
        _Container = Instantiate(loader) as GameObject;
        DontDestroyOnLoad(_Container);
        _Text = _Container.GetComponentInChildren<Text>();
        _Container.SetActive(false);
    }

    public void Set_ToastGiveValue(int kind, int giveValue)
    {
    }
    public void ShowMessage(int kind, int value)
    {
        // The D3 format pads the kind to three digits, so kind 7 gives "TOAST_007".
        string identifier = string.Format("TOAST_{0:D3}", kind);
        string message = Lean.LeanLocalization.GetText(identifier, true);
        if (string.IsNullOrEmpty(message))
            return;

        // The localized text may use only placeholder {0} here. A higher index makes string.Format
        // throw FormatException.
        _ShowChangeToastMessage(string.Format(message, value));
    }

    public void ShowMessage(int kind, string value)
    {
        string identifier = string.Format("TOAST_{0:D3}", kind);
        string message = Lean.LeanLocalization.GetText(identifier, true);
        if (string.IsNullOrEmpty(message))
            return;
        _ShowChangeToastMessage(string.Format(message, value));
    }

    public void ShowMessage(int kind, string value0, int value1)
    {
        string identifier = string.Format("TOAST_{0:D3}", kind);
        string message = Lean.LeanLocalization.GetText(identifier, true);
        if (string.IsNullOrEmpty(message))
            return;
        _ShowChangeToastMessage(string.Format(message, value0, value1));
    }

    public void ShowMessage(int kind)
    {
        string identifier = string.Format("TOAST_{0:D3}", kind);
        string message = Lean.LeanLocalization.GetText(identifier, true);
        if (string.IsNullOrEmpty(message))
            return;
        _ShowChangeToastMessage(message);
    }

    /// <summary>
    /// Shows raw text without a localization lookup; null or empty text is ignored.
    /// </summary>
    public void ShowMessage(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return;

        _ShowChangeToastMessage(msg);
    }

    /// <summary>
    /// Clearing first drops any pending messages, so the newest message replaces them.
    /// </summary>
    void _ShowChangeToastMessage(string message)
    {
        _MessageQueue.Clear();
        _MessageQueue.Enqueue(message);
        StartCoroutine(_Next());
    }

    /// <summary>
    /// Keeps earlier pending messages and adds this one behind them.
    /// </summary>
    void _ShowAppendToastMessage(string message)
    {
        _MessageQueue.Enqueue(message);
        StartCoroutine(_Next());
    }

    /// <summary>
    /// Waits for the end of the frame before acting. If the container does not exist yet, it
    /// restarts itself and tries again.
    /// </summary>
    IEnumerator _Next()
    {
        yield return GameGlobal.EndFrame;

        if (_Container == null)
        {
            StartCoroutine(_Next());
            yield break;
        }

        if (_MessageQueue.Count == 0)
        {
            _Container.SetActive(false);
            yield break;
        }

        // The message stays fully visible for 2 seconds, then the text fades to alpha 0 over 0.5
        // seconds. When the fade completes, _Next runs again for the next message, or hides the
        // container if none remain.
        _Container.SetActive(true);
        _Text.text = _MessageQueue.Dequeue();
        LeanTween.alpha(_Text.gameObject, 0f, 0.5f).setDelay(2f).onComplete = () =>
        {
            StartCoroutine(_Next());
        };
    }
}
