/*
 * Lists the player's mail for the selected tab. The lists, load flags and totals all come from
 * PostManager, each indexed by nCurrentState. OnRefresh asks PostManager to load a tab whose flag
 * is 0 and builds rows only when the flag is 2. Each row's receive button checks its post with
 * CheckPostReceive, then either receives it or shows a capacity toast.
 */
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class PostMenu : BaseListMenu
{
    public new const string PATH = "prefabs/menu/post/post_menu";

    public static readonly string[] TAB_LABELS = new string[2]{ "UI_TEXT_688", "UI_TEXT_691" };

    public Text TxtPostCount;

    private PostManager cPostManager;
    private List<CPostInfo> pItems;
    public const int STATE_ITEM = 0;
    public const int STATE_SUMMON = 1;

    public PostMenu() : base(PATH, TAB_LABELS)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        cPostManager = PostManager.Instance;
        // Initialize runs once here, before any OnRefresh reads Loaded, PostData or TotalCounts.
        cPostManager.Initialize();
    }
    public override void OnRefresh()
    {
        TxtPostCount.gameObject.SetActive(false);

        // Flag values other than 0 and 2 leave the list untouched and the count text hidden.
        if (cPostManager.Loaded[this.nCurrentState] == 0)
        {
            cPostManager.LoadList(this.nCurrentState);
        }
        else if (cPostManager.Loaded[this.nCurrentState] == 2)
        {
            _RefreshList();
            TxtPostCount.gameObject.SetActive(true);
        }
    }
    private void _RefreshList()
    {
        _ClearListItems();

        pItems = cPostManager.PostData[this.nCurrentState];
        int count = pItems.Count;

        // An empty list while the total is still above zero triggers another load instead of
        // drawing an empty page.
        if (count == 0 && cPostManager.TotalCounts[this.nCurrentState] > 0)
        {
            cPostManager.LoadList(this.nCurrentState);
            return;
        }

        for (int i = 0; i < count; ++i)
        {
            CPostInfo postInfo = pItems[i];
            GameObject item = _InsertListItem();

            PostListItem postItem = item.GetComponent<PostListItem>();
            postItem.RefreshInfo(postInfo);

            // A new IntMessage per iteration gives each closure its own index, because the loop
            // variable i is shared by every iteration.
            IntMessage message = new IntMessage(i);
            // Clears listeners already on the button, so one click runs only this handler.
            postItem.ReceiveBtn.onClick.RemoveAllListeners();
            postItem.ReceiveBtn.onClick.AddListener(() => _OnClickReceivePost(message));
        }
        TxtPostCount.text = string.Format(LeanLocalization.GetText("FM_POST_COUNT"), cPostManager.TotalCounts[this.nCurrentState]);

        _ScrollToFirst();
    }
    private void _OnClickReceivePost(IntMessage message)
    {
        // message.value indexes pItems, the list taken at the last _RefreshList. Result 1 receives
        // the post and returns; -1 and any other value only show a toast.
        int result = cPostManager.CheckPostReceive(pItems[message.value]);

        if (result == 1)        // 문제 없음.
        {
            cPostManager.ReceivePost(this.nCurrentState, message.value);
            return;
        }
        else if (result == -1)  // 보관함 수용량 초과 - 아이템.
        {
            Singleton<ToastManager>.Instance.ShowMessage(90);
        }
        else                    // 보관함 수용량 초과 - 펫.
        {
            Singleton<ToastManager>.Instance.ShowMessage(87);
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();

        // Closing the menu switches notification 3 off; PvpInfoPanel switches the same status on
        // after a claimed reward.
        NotificationManager.ChangeStatus(3, false);
    }
}
