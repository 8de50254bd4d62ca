/*
 * Gives BasePanel subclasses the same pooled list-item mechanism as the list menus, without the
 * scroll helpers. The pool and the in-use list are created in Awake, so subclasses must run
 * base.Awake before inserting anything. OnDestroy empties both lists and sets them to null.
 * Clearing and insertion are virtual, so subclasses can extend them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu类型控制
/// </summary>
public abstract class BaseListPanel : BasePanel 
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
    protected Stack<GameObject> pListItemPool;

    /// <summary>
    /// 使用中的item对象
    /// </summary>
    protected List<GameObject> pListItems;

    protected BaseListPanel()
    {

    }

    protected override void Awake()
    {
        base.Awake();

        pListItemPool = new Stack<GameObject>();
        pListItems = new List<GameObject>();
    }

    /// <summary>
    /// 清理
    /// </summary>
    protected virtual void _ClearListItems()
    {
        var length = pListItems.Count;
        // Pushing in reverse leaves the first item on top of the stack, so it is reused first.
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
    protected virtual GameObject _InsertListItem()
    {
        GameObject obj;
        Transform trans;

        // Only new instances are parented, scaled and positioned; recycled ones are simply
        // reactivated and moved to the end.
        if (pListItemPool.Count == 0)
        {
            obj = Object.Instantiate(ListItemPrefab) as GameObject;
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
        trans.SetAsLastSibling();

        pListItems.Add(obj);

        return obj;
    }

    protected virtual void OnDestroy()
    {
        pListItemPool.Clear();
        pListItems.Clear();
        pListItemPool = null;
        pListItems = null;
    }
}
