/*
 * Adds a pooled list of item GameObjects, built from ListItemPrefab under ListContainer, to
 * BaseMenu. _InsertListItem reuses a pooled object or instantiates one, activates it and moves it
 * to the end of the container. _ClearListItems deactivates every in-use object and pushes it back
 * onto the pool. The scroll helpers start coroutines that yield GameGlobal.EndFrame and then set
 * the parent ScrollRect's normalized position, vertically or horizontally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Menu类型控制
/// </summary>
public abstract class BaseListMenu : BaseMenu 
{
    /// <summary>
    /// 对应的prefab
    /// </summary>
    public GameObject ListItemPrefab;

    /// <summary>
    /// 容器对应的gameobject
    /// </summary>
    public GameObject ListContainer;

    /// <summary>
    /// icon_pool
    /// </summary>
    protected IconPool pIconPool;

    /// <summary>
    /// 回收的item 池
    /// </summary>
    private Stack<GameObject> pListItemPool = new Stack<GameObject>();

    /// <summary>
    /// 使用中的item对象
    /// </summary>
    protected List<GameObject> pListItems = new List<GameObject>();

    protected List<BaseListItem> _ListItems = new List<BaseListItem>();
    protected List<int> _ShowIndicies = new List<int>();
    protected UnityEngine.UI.ScrollRect _ScrollRect;
    protected int _ItemCount = -1;
    public bool IsVertical = true;

    protected BaseListMenu(string path, string[] tab_labels = null)
        : base(path, tab_labels)
    {
    }

    protected override void Awake()
    {
        base.Awake();
        _ShowIndicies = new List<int>();
        pIconPool = IconPool.Instance;
    }

    /// <summary>
    /// 清理
    /// </summary>
    protected void _ClearListItems()
    {
        _ListItems.Clear();
        _ShowIndicies.Clear();
        if (pListItems == null)
            return;

        var length = pListItems.Count;
        // Going backwards pushes the last item first, so the first item ends on top of the stack
        // and is popped first by the next insert, which keeps objects in their old order.
        for (int i = length - 1; i >= 0; --i)
        {
            var handler = pListItems[i].GetComponent<ButtonRepeatController>();
            if (handler != null)
                handler.gameObject.SetActive(false);
            pListItems[i].SetActive(false);
            pListItemPool.Push(pListItems[i]);
        }
        pListItems.Clear();
    }

    /// <summary>
    /// list item 插入
    /// </summary>
    protected GameObject _InsertListItem()
    {
        GameObject obj;
        Transform trans;

        // New instances get their parent, unit scale and zero position once; pooled objects keep
        // that placement and are only reactivated.
        if (pListItemPool.Count == 0)
        {
            obj = GameObject.Instantiate(ListItemPrefab) as GameObject;
            trans = obj.transform;
            trans.SetParent(ListContainer.transform);
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;
        }
        else
        {
            obj = pListItemPool.Pop() as GameObject;
            trans = obj.transform;
        }
        obj.SetActive(true);
        // Moving each item to the last sibling makes display order follow insertion order, even
        // for recycled objects.
        trans.SetAsLastSibling();

        pListItems.Add(obj);

        return obj;
    }

    protected void _ScrollToFirst()
    {
        // In a vertical ScrollRect a normalized y of 1 is the top and 0 the bottom, so "first"
        // means scrolling to the top.
        if (pListItems != null && pListItems.Count > 0)
            StartCoroutine("_MoveScroll", 1);
    }

    protected void _ScrollToLast()
    {
        if (pListItems != null && pListItems.Count >0)
        StartCoroutine("_MoveScroll", 0);
    }
    
    protected void _ScrollTo(float pos)
    {
         // Unlike the first and last helpers, this one starts the coroutine without checking for
         // items.
         StartCoroutine("_MoveScroll", pos);
    }
    
    IEnumerator _MoveScroll(float pos)
    {
        // The position is assigned only after yielding GameGlobal.EndFrame, not in the call that
        // requested it.
        yield return GameGlobal.EndFrame;
        ListContainer.transform.GetComponentInParent<ScrollRect>().normalizedPosition = new Vector2(0.0f, pos);
    }

    IEnumerator _MoveScrollX(float pos)
    {
        yield return GameGlobal.EndFrame;
        ListContainer.transform.GetComponentInParent<ScrollRect>().normalizedPosition = new Vector2(pos, 0.0f);
    }

    public void MoveScroll(int index)
    {
        // The index is mapped to a horizontal fraction: with 5 items, index 2 gives 2 / 4 = 0.5,
        // and a single item always gives 0.
        if (pListItems != null && pListItems.Count > index)
            StartCoroutine("_MoveScrollX", pListItems.Count > 1 ? (float)index / (pListItems.Count - 1) : 0.0f);
    }

    public override void OnDestroy()
    {
        // Both lists are emptied before BaseMenu.OnDestroy clears the shared IconPool.
        pListItemPool.Clear();
        pListItems.Clear();
        base.OnDestroy();
    }
}
