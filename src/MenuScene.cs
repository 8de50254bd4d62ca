/*
 * Hosts the menu screen. It loads menu prefabs by path, parents each under the full-screen or
 * normal content root, and switches the matching background container. SceneController calls
 * OnChangeMenu with a change type: 1 stacks the current menu and opens a new one, 2 replaces it, 3
 * and 4 refresh it, and 5 returns to the stacked menu. The combat UI is hidden while this scene
 * exists and shown again when it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuScene : MonoBehaviour
{
    public const string NAME = "menu_scene";

    public static MenuScene Instance;

    public GameObject ObjNormalMenuContainer;
    public GameObject ObjFullMenuContainer;

    public GameObject ObjNormalContent;
    public GameObject ObjFullContent;

    public GameObject ObjBottomComponent;
    public Image ImgFadeIn;

    public MainTabContainerUI ObjMainTab;

    public GameObject ObjInvisibility;
    private SceneController pSceneController;

    protected BaseMenu pCurrentMenu;
    /// <summary>
    /// Static so SetInvisibility can run without an instance; it is filled only once Awake has run.
    /// </summary>
    private static Image InvisibilityImg;

    /// <summary>
    /// Holds menus hidden but kept alive by change type 1, which type 5 restores in reverse order.
    /// </summary>
    private Stack<BaseMenu> pMenuStacks = new Stack<BaseMenu>();

    protected MenuScene()
    {
    }

    protected virtual void Awake()
    {
        Instance = this;

        InvisibilityImg = ObjInvisibility.GetComponent<Image>();

        var rectTrans = GameObject.Find("Canvas").GetComponent<RectTransform>();
        DisplayManager.CanvasWidth = rectTrans.sizeDelta.x;
        DisplayManager.CanvasHeight = rectTrans.sizeDelta.y;
        DisplayManager.CanvasScale = rectTrans.localScale.x;

        pSceneController = Singleton<SceneController>.Instance;

        // Paired with the removal in OnDestroy, so the controller stops calling this scene once it
        // is destroyed.
        Singleton<SceneController>.Instance.AppendMenuListener(OnChangeMenu);

        ObjMainTab.SetListener(_OnChangeTab);

        GameUI.Instance.HideCombatUI();
    }

    private void OnDestroy()
    {
        Instance = null;
        GameUI.Instance.ShowCombatUI();

        if (pSceneController != null)
        {
            pSceneController.RemoveMenuListener(OnChangeMenu);
        }
    }

    protected virtual void Start()
    {
        var info = Singleton<SceneController>.Instance.GetChangeInfo();

        _LoadMenu(info);
    }

    private void _LoadMenu(ChangeMenuInfo info)
    {
        pCurrentMenu = null;

        var menuPrefab = Resources.Load(info.Path) as GameObject;
        var menuObj = Instantiate(menuPrefab);
        var menuTrans = menuObj.transform;

        pCurrentMenu = menuObj.GetComponent<BaseMenu>();

        if (pCurrentMenu.IsFullScreen)
        {
            menuTrans.SetParent(ObjFullContent.transform);
        }
        else
        {
            menuTrans.SetParent(ObjNormalContent.transform);
        }

        // Scale is reset after reparenting, and zero offsets put the menu's edges on its anchors
        // within the new parent.
        menuTrans.localScale = Vector3.one;

        ((RectTransform)menuTrans).offsetMin = Vector2.zero;
        ((RectTransform)menuTrans).offsetMax = Vector2.zero;

        pCurrentMenu.Show();

        _RefreshMenuScene(info);
        _RefreshBG();
    }

    protected void _RefreshMenuScene()
    {
        _RefreshMenuScene(new ChangeMenuInfo(3));
    }

    protected void _RefreshMenuScene(ChangeMenuInfo info)
    {
        // When no menu is tracked, it is recovered from whichever content root is active.
        if (pCurrentMenu == null)
        {
            if (ObjNormalContent.activeInHierarchy)
            {
                pCurrentMenu = ObjNormalContent.GetComponentInChildren<BaseMenu>();
            }
            else
            {
                pCurrentMenu = ObjFullContent.GetComponentInChildren<BaseMenu>();
            }
        }

        // Normal menus refresh immediately and sync the tab strip. Full-screen menus only store
        // the info and refresh through the deferred coroutine.
        if (!pCurrentMenu.IsFullScreen)
        {
            pCurrentMenu.RefreshMenu(info);

            RefreshTabLabels();

            ObjMainTab.SetIndex(pCurrentMenu.GetCurrentState());
        }
        else
        {
            pCurrentMenu.SetChangeInfo(info);
            StartCoroutine(_RefreshMenu());
        }

        // Type 4 schedules an extra deferred refresh for menus with no panels, and type 3 always
        // schedules one, so a full-screen menu on type 3 gets two.
        if (info.ChangeType == 4)
        {
            if (pCurrentMenu.Panels == null || pCurrentMenu.Panels.Length == 0)
            {
                StartCoroutine(_RefreshMenu());
            }
        }

        if (info.ChangeType == 3)
        {
            StartCoroutine(_RefreshMenu());
            return;
        }
    }

    protected void _RefreshBG()
    {
        if (pCurrentMenu.IsFullScreen)
        {
            ObjNormalMenuContainer.SetActive(false);
            ObjFullMenuContainer.SetActive(true);
        }
        else
        {
            ObjNormalMenuContainer.SetActive(true);
            ObjFullMenuContainer.SetActive(false);
        }
    }

    public void RefreshTabLabels()
    {
        if (pCurrentMenu != null)
        {
            if (pCurrentMenu.TabLabels != null)
            {
                // A menu with its own label array sets every tab; otherwise only the tab at its
                // current state gets its single label.
                ObjMainTab.SetLabels(pCurrentMenu.TabLabels, pCurrentMenu.TabWarns, pCurrentMenu.TabQuestions);
            }
            else
            {
                ObjMainTab.SetLabel(pCurrentMenu.GetTabLabel(), pCurrentMenu.GetCurrentState(), false, false);
            }
        }
    }

    public void OnRefresh()
    {
        StartCoroutine(_RefreshMenu());

        if (ImgFadeIn != null)
        {
            ImgFadeIn.gameObject.SetActive(true);
            var color = ImgFadeIn.color;
            color.a = 1f;
            ImgFadeIn.color = color;

            // The overlay starts opaque and fades to transparent over 0.2 seconds, then is
            // deactivated.
            LeanTween.alpha(ImgFadeIn.rectTransform, 0f, 0.2f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => 
            {
                ImgFadeIn.gameObject.SetActive(false);
            });
        }
    }

    IEnumerator _RefreshMenu()
    {
        // Defers OnRefresh by yielding GameGlobal.EndFrame. pCurrentMenu is read after the wait,
        // so a menu swapped in meanwhile gets the call.
        yield return GameGlobal.EndFrame;

        if (pCurrentMenu != null)
        {
            pCurrentMenu.OnRefresh();
        }
    }

    public virtual bool OnChangeMenu(ChangeMenuInfo menuInfo)
    {
        // A negative state is resolved first: a type 3 refresh keeps the current menu's state, and
        // anything else starts at 0.
        if (menuInfo.State < 0)
        {
            if (pCurrentMenu != null && menuInfo.ChangeType == 3)
            {
                menuInfo.State = pCurrentMenu.GetCurrentState();
            }
            else
            {
                menuInfo.State = 0;
            }
        }

        switch (menuInfo.ChangeType)
        {
        case 1:
            // Opening the menu already shown becomes a type 3 refresh instead of loading a second
            // copy.
            if (pCurrentMenu != null && pCurrentMenu.Path.Equals(menuInfo.Path))
            {
                menuInfo.ChangeType = 3;
                _RefreshMenuScene(menuInfo);
                return false;
            }
            pMenuStacks.Push(pCurrentMenu);
            // Hidden, not released, so the back path can show it again.
            pCurrentMenu.Hide();
            _LoadMenu(menuInfo);
            break;
        case 2:
            if ( pCurrentMenu != null && pCurrentMenu.Path.Equals(menuInfo.Path) )
            {
                return false;
            }
            // Type 2 releases the old menu without stacking it, so back returns past it.
            pCurrentMenu.Release();
            _LoadMenu(menuInfo);
            break;
        case 3:
        case 4:
            _RefreshMenuScene(menuInfo);
            break;
        case 5:
            // A false from OnBackPressed ends handling here. An accepted back with an empty stack
            // is the only case that returns true.
            if (!pCurrentMenu.OnBackPressed())
            {
                return false;
            }
            if (pMenuStacks.Count == 0)
            {
                return true;
            }
            pCurrentMenu.Release();
            pCurrentMenu = pMenuStacks.Pop();
            pCurrentMenu.Show();
            _RefreshBG();

            menuInfo.State = pCurrentMenu.GetCurrentState();
            menuInfo.ChangeType = 3;
            // 메뉴가 새로 로드된게 아님. 메뉴의 각 탭을 리프레쉬 시켜줘야함
            _RefreshMenuScene(menuInfo);
            break;
        }

        return false;
    }

    private void _OnChangeTab(int index)
    {
        _RefreshMenuScene(new ChangeMenuInfo(4, null, index));
    }

    public static void SetInvisibility()
    {
        Image img = InvisibilityImg;
        // Needs Awake to have cached the image; sets it to fully transparent black.
        img.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }
}
