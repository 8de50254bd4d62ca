/*
 * Shows a store entry as either an item view or a pet view inside ObjContainer. Each view is
 * created from its prefab on first use and reused afterwards.
 */
using UnityEngine;

public class GuildStoreItemUI : MonoBehaviour
{
    public ItemInvenInfoUI PfItemInfo;
    public PetInfoUI PfPetInfo;
    public GameObject ObjContainer;

    private CItem _ItemInfo;
    private CPetInfo _PetInfo;
    private ItemInvenInfoUI _ItemInfoUI;
    private PetInfoUI _PetInfoUI;

    /// <summary>
    /// Hides both views and drops the cached data, so that only the view matching the next entry's
    /// Type is visible.
    /// </summary>
    private void _Initialize()
    {
        if (_ItemInfoUI != null)
        {
            _ItemInfoUI.gameObject.SetActive(false);
        }

        if (_PetInfoUI != null)
        {
            _PetInfoUI.gameObject.SetActive(false);
        }
        _ItemInfo = null;
        _PetInfo = null;
    }

    public void RefreshInfo(GuildStoreItem storeItem)
    {
        _Initialize();
        // Type 1 uses the item view and every other value uses the pet view, matching
        // GuildStoreItem's routing.
        if (storeItem.Type == 1)
        {
            _ItemInfo = storeItem.pItem;
            if (_ItemInfoUI == null)
            {
                _ItemInfoUI = Instantiate(PfItemInfo);
            }

            _ItemInfoUI.gameObject.SetActive(true);
            var itemTrans = _ItemInfoUI.transform;
            // After reparenting, scale and position are reset so the view sits at the container's
            // origin at its own size.
            itemTrans.SetParent(ObjContainer.transform);
            itemTrans.localScale = Vector3.one;
            itemTrans.localPosition = Vector3.zero;

            _ItemInfoUI.RefreshInfo(_ItemInfo, 0, 0);
        }
        else
        {
            _PetInfo = storeItem.pPet;
            if (_PetInfoUI == null)
            {
                _PetInfoUI = Instantiate(PfPetInfo);
            }

            _PetInfoUI.gameObject.SetActive(true);
            var itemTrans = _PetInfoUI.transform;
            itemTrans.SetParent(ObjContainer.transform);
            itemTrans.localScale = Vector3.one;
            itemTrans.localPosition = Vector3.zero;

            _PetInfoUI.RefreshInfo(_PetInfo);
        }
    }
}
