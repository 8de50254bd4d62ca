/*
 * Chat-list version of the pooled list and scroll helpers used by list menus, as a standalone
 * MonoBehaviour. Items come from ListItemPrefab under ListContainer; clearing deactivates them and
 * stacks them for reuse, and inserting reactivates them in order at the end of the container.
 * Scroll requests run as coroutines that set the parent ScrollRect's normalized position after
 * yielding GameGlobal.EndFrame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class ChatListUI : MonoBehaviour 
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

    private void Awake()
    {
        // This replaces the list created by the field initializer with a new empty one.
        _ShowIndicies = new List<int>();
    }

    /// <summary>
    /// 清理
    /// </summary>
    protected void _ClearListItems()
    {
        _ListItems.Clear();
        _ShowIndicies.Clear();
        if (pListItems == null) return;

        var length = pListItems.Count;
        // Pushing in reverse puts the first item on top of the stack, so reuse follows the old
        // order.
        for (int i = length - 1; i >= 0; --i)
        {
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

        // New instances are parented, scaled and positioned once; pooled objects are only
        // reactivated.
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
        // Moving to the last sibling keeps display order the same as insertion order.
        trans.SetAsLastSibling();

        pListItems.Add(obj);

        return obj;
    }

    protected void _ScrollToFirst()
    {
        // A normalized y of 1 is the top of a vertical ScrollRect, and 0 is the bottom.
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
         StartCoroutine("_MoveScroll", pos);
    }
    
    IEnumerator _MoveScroll(float pos)
    {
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
        if (pListItems != null && pListItems.Count > index)
            StartCoroutine("_MoveScrollX", pListItems.Count > 1 ? (float)index / (pListItems.Count - 1) : 0.0f);
    }

    public virtual void OnDestroy()
    {
        // Both lists are only emptied here.
        pListItemPool.Clear();
        pListItems.Clear();
    }
}
