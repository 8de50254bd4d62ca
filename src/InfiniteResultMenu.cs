/*
 * Result screen after an infinite tower run. SetChangeInfo reads success or failure from the menu
 * data. It shows the fail panel, or the success panel with the hero face and the cleared floor
 * list from InfiniteManager. The two buttons record an exit state and close the view.
 * OnBackPressed hands that state to the loading menu, so leaving by back goes through loading.
 */
using Lean;
using server;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InfiniteResultMenu : BaseListMenu
{
    public const string PATH = "prefabs/menu/infinite/infinite_result_menu";

    public const int KEY_SUCCESS = 0;

    public GameObject ObjSuccess;
    public GameObject ObjFail;

    public FaceRawImage ObjHalfHero;

    public Button BtnMenu;
    public Button BtnExit;

    int _ExitState;
    int _CurrentFaceNo;

    public InfiniteResultMenu() : base(PATH) { }

    protected override void Awake()
    {
        base.Awake();

        _ExitState = 0;

        BtnMenu.onClick.AddListener(() =>
        {
            _ExitState = 15;
            Singleton<SceneController>.Instance.CloseView();
        });

        BtnExit.onClick.AddListener(() =>
        {
            _ExitState = 4;

            Singleton<SceneController>.Instance.CloseView();
        });

        // Both result panels start hidden, and SetChangeInfo turns on exactly one of them.
        ObjSuccess.SetActive(false);
        ObjFail.SetActive(false);
    }

    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        base.SetChangeInfo(info);

        // Data[KEY_SUCCESS] must parse as an integer: 0 means failure and any other value means
        // success.
        int nResult = int.Parse(info.Data[KEY_SUCCESS]);
        if (nResult == 0)
        {
            ObjFail.SetActive(true);
        }
        else
        {
            ObjSuccess.SetActive(true);

            _SetFace();

            _RefreshList();
        }

        _RefreshActive();
    }

    void _RefreshList()
    {
        _ClearListItems();

        var clears = InfiniteManager.Instance.m_pClears;
        int nCount = clears.Count;

        for (int i = 0; i < nCount; ++i)
        {
            var itemObj = _InsertListItem();

            var item = itemObj.GetComponent<ClearListItem>();
            item.RefreshInfo(i, clears[i]);
        }
    }

    void _RefreshActive()
    {
        CQuestInfo curQuest = QuestManager.Instance.m_pCurMainQuest;
        int nMapCode = DataUtil.GetInfo(curQuest.nCode, 2);
        // When the current main quest's map code is 21, the menu button's container is hidden,
        // leaving only the exit button.
        if (nMapCode == 21)
        {
            BtnMenu.transform.parent.gameObject.SetActive(false);
        }
    }

    public override bool OnBackPressed()
    {
        // An exit state of 0 means no button chose one, so the default 4 is forwarded.
        if (_ExitState == 0)
        {
            _ExitState = 4;
        }
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, LoadingMenu.PATH, _ExitState));
        return false;
    }

    protected void Update()
    {
        Map.Instance.PauseMap_Draw();
    }

    void _SetFace()
    {
        // nClass is lowered by one before the lookup, so class 1 reads entry 0. The hero code is
        // then turned into the face number shown.
        int nHeroCode = DataUtil.GetInfo(6, 0, GameGlobal.m_pSlotInfo.nClass - 1, 6);
        _CurrentFaceNo = Util.GetNo(nHeroCode);

        ObjHalfHero.ChangeSprite(_CurrentFaceNo);
    }
}
