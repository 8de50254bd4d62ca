/*
 * Keeps a static pool of inventory cells built from one prefab. Initialize must run first: it
 * loads the template, creates 100 cells through GetItem and returns them with Clear, so the pool
 * starts warm. Each GetItem centers the cell's anchors and records the cell. Clear returns every
 * recorded cell and then forgets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvenPool {

    private const int DEFAULT_CREATE_COUNT = 100;
    private static InvenListItem _Template;
    private static List<InvenListItem> _Items;

    public static void Initialize() {
        _Items = new List<InvenListItem>();
        _Template = Resources.Load<GameObject>("prefabs/menu/components/list/inven_list_item").GetComponent<InvenListItem>();
        for (int iCnt = 0; iCnt < DEFAULT_CREATE_COUNT; iCnt++) {
            GetItem();
        }
        Clear();
    }

    public static InvenListItem GetItem() {
        InvenListItem inven = _Template.GetPooledInstance<InvenListItem>();

        Transform trans = inven.gameObject.transform;
        trans.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        trans.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);

        // Recording the cell here is what lets Clear reclaim it later.
        _Items.Add(inven);
        return inven;
    }

    public static InvenListItem GetItem(GameObject _parent) {
        InvenListItem inven = _Template.GetPooledInstance<InvenListItem>();

        Transform trans = inven.gameObject.transform;
        trans.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        trans.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        // This overload also parents the cell and resets its local scale and position.
        trans.SetParent(_parent.transform);
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;

        _Items.Add(inven);
        return inven;
    }

    public static void Clear() {
        for (int iCnt = 0; iCnt < _Items.Count; iCnt++) {
            _Items[iCnt].ReturnToPool();
        }
        _Items.Clear();
    }

}
