using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grid 패널의 기본
/// 
/// 네트워크 통신으로부터 엄청 많은 그리드 아이템을 받았을때
/// 그 아이템개수만큼 그리드 아이템 프리팹을 계속해서 인스턴스화 하는건 부하가 큼
/// 
/// 그래서 한 번 인스턴스화한걸 풀기능까지 넣어서 그리드의 재활용을 높인다.
/// </summary>
public abstract class BaseGridPanel : BasePanel
{
    //------- Property -------
    /// <summary>
    /// 리스트가 갖추어야 할 프리팹.
    /// </summary>
	public GameObject GridItemPrefab;
    /// <summary>
    /// Parent of the rows. Awake looks up the scroll bar from its parents.
    /// </summary>
    public GameObject GridContainer;
    //------- Attribute -------
    /// <summary>
    /// 스크롤바를 껐다 켰다하는 찍는 컨트롤러 입니다.
    /// </summary>
    private Scrollbar pScrollBar;
    
    /// <summary>
    /// 그리드 아이템 풀드
    /// </summary>
    protected Stack<GameObject> pGridItemPool;

    /// <summary>
    /// 그리드의 자식들
    /// </summary>
    protected List<GameObject> pGridItems;
    
    #region 생성자, 소멸자, Awake, OnDestroy
    /// <summary>
    ///     생성자.
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected BaseGridPanel()
        :base()
    {
    }

    /// <summary>
    ///     Awake물림.
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        pGridItemPool = new Stack<GameObject>();
        pGridItems = new List<GameObject>();

        // May be null when no parent has a Scrollbar, and the scroll helpers check for that.
        pScrollBar = GridContainer.GetComponentInParent<Scrollbar>();
    }

    /// <summary>
    ///     소멸자물림.
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected override void OnDestroy()
    {
        // Only references are dropped, and pooled rows are not destroyed here. Any helper called
        // after this fails on the null lists.
        pGridItemPool.Clear();
        pGridItems.Clear();
        
        pGridItemPool = null;
        pGridItems = null;
    }
    #endregion

    #region 팀
    /// <summary>
    ///     풀드 그리드 아이템 갱신
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected void _ClearGridItems()
    {
        // 찌거리(자식) 정리하고
        for (int i = 0; i < pGridItems.Count; i++)
        {
            Toggle pToggle = pGridItems[i].GetComponent<Toggle>();
            if (pToggle != null)
            {
                // Listeners are removed first so resetting isOn fires no old handler, and a reused
                // row starts unchecked.
                pToggle.onValueChanged.RemoveAllListeners();
                pToggle.isOn = false;
            }

            // Pooled rows stay under the container, only deactivated, so reuse needs no
            // reparenting.
            pGridItems[i].SetActive(false);
            pGridItemPool.Push(pGridItems[i]);
        }

        // 실제 자식 카운트 0 만들어 두기
        pGridItems.Clear();
    }

    /// <summary>
    ///     찌거리(그리드 아이템)를 인스턴스화 하거나 풀에서 꺼내는...
    ///     
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected GameObject _InsertGridItem()
    {
        GameObject pRetVal;
        Transform pTransform;

        // 인스턴스화가 가능한 찌거리(?)이면
        if (pGridItemPool.Count == 0)
        {
            // Only new instances are parented. SetParent keeps world space, so local scale and
            // position are reset for the layout.
            pRetVal = Instantiate(GridItemPrefab);
            pTransform = pRetVal.transform;
            pTransform.SetParent(GridContainer.transform);
            pTransform.localScale = Vector3.one;
            pTransform.localPosition = Vector3.zero;
        }
        // 보관창고에 찌거리가 있다면
        else
        {
            // 꺼내세요.
            pRetVal = pGridItemPool.Pop();
            pTransform = pRetVal.transform;
        }
        pRetVal.SetActive(true);

        // 일단 저 찌거리를 맨 마지막에 달도록 설정.
        pTransform.SetAsLastSibling();
        // 아이템 리스트에 하나 추가.
        pGridItems.Add(pRetVal);

        return pRetVal;
    }
    /// <summary>
    ///     스크롤바 맨 처음으로
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected void _ScrollToFirst()
    {
        // For a bottom-to-top bar, 1 is the top of the list.
        if (pScrollBar != null)
            pScrollBar.value = 1.0f;
    }

    /// <summary>
    ///     스크롤바 맨 마지막으로
    /// 
    ///     Parameters:
    ///         nothing.
    /// </summary>
    protected void _ScrollToLast()
    {
        if (pScrollBar != null)
            pScrollBar.value = 0.0f;
    }
    #endregion
}
