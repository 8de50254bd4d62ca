/*
 * Lists house themes from HouseManager and forwards each row's buy, change and furniture clicks,
 * identified by a captured row index, to the manager or to the furniture menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildThemePanel : BaseListPanel
{
    private HouseManager _cHouseManager;

    private List<CThemeItemInfo> pItems;

    protected override void Awake()
    {
        base.Awake();
        _cHouseManager = HouseManager.Instance;
    }

    public override void OnRefresh()
    {
        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();

        pItems = _cHouseManager.GetThemeListItems();
        // The list is re-fetched on every refresh, so the indices captured below refer to this
        // pItems.
        var size = pItems.Count;

        for (int i=0; i< size; i++)
        {
            var item = _InsertListItem();
            var themeItem = item.GetComponent<ThemeListItem>();
            themeItem.RefreshInfo(pItems[i]);
            var message = new IntMessage(i);
            // Buy and change share one handler, which passes the theme's state along with its code
            // to ModTheme.
            themeItem.AddBuyListener(() =>
            {
                OnClickButton(message);
            });
            themeItem.AddChangeListener(() =>
            {
                OnClickButton(message);
            });

            themeItem.AddFurnitureListener(() =>
            {
                OnClickFurniture(message);
            });
        }
    }

    private void OnClickButton(IntMessage message)
    {
        _cHouseManager.ModTheme(pItems[message.value].nState, pItems[message.value].nCode);
    }

    private void OnClickFurniture(IntMessage message)
    {
        // The furniture target is set on HouseManager with the theme's code before the menu opens.
        HouseManager.Instance.SetFurniture(1, pItems[message.value].nCode);
        Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/guild/furniture_list_menu"));
    }
}
