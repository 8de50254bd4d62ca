/*
 * Base for popups that show a list of prefab rows under ListContainer, hiding used rows in a pool
 * for reuse instead of destroying them. Subclasses call _ClearListItems before refilling and
 * _InsertListItem once per row, and both rely on the collections created in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseListPopup : BasePopup
{
	public GameObject ListContainer;
	public GameObject ListItemPrefab;

	protected Stack<GameObject> pListItemPool;
	protected List<GameObject> pListItems;

	protected BaseListPopup(string path) : base(path) { }

	protected override void Awake()
	{
		base.Awake();

		pListItemPool = new Stack<GameObject>();
		pListItems = new List<GameObject>();
	}

	/// <summary>
	/// 리스트 비우기.
	/// </summary>
	protected void _ClearListItems()
	{
		for(int i = 0; i < pListItems.Count; i++)
		{
			pListItems[i].SetActive(false);
			pListItemPool.Push(pListItems[i]);
		}
		pListItems.Clear();
	}

	/// <summary>
	/// 리스트 아이템 생성.
	/// </summary>
	protected GameObject _InsertListItem()
	{
		GameObject item;
		Transform trans;
		if(pListItemPool.Count == 0)
		{
			item = Instantiate(ListItemPrefab);
			trans = item.transform;
			// New copies get scale one and zero local position after parenting, so they sit at the
			// container's origin.
			trans.SetParent(ListContainer.transform);
			trans.localScale = Vector3.one;
			trans.localPosition = Vector3.zero;
		}
		else
		{
			item = pListItemPool.Pop();
			trans = item.transform;
		}

		item.SetActive(true);
		// Moving each item to the last sibling keeps on-screen order equal to insertion order,
		// even for reused items.
		trans.SetAsLastSibling();

		pListItems.Add(item);
		return item;
	}

	protected virtual void OnDestroy()
	{
		pListItemPool.Clear();
		pListItems.Clear();

		pListItemPool = null;
		pListItems = null;
	}
}
