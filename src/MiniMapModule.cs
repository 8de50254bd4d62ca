/*
 * Shows the current map's name and opens the world map menu from its button. The button does
 * nothing in the raid scene, shows a popup if the move-map system is closed, and does nothing if
 * the map has no world map entry.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapModule : MonoBehaviour
{
    public Button BtnWorldMap;
    public Text TxtMapName;

    void Awake()
    {
        this.BtnWorldMap.onClick.AddListener(delegate ()
        {
            this._OnClickWorldMap();
        });
    }

    void OnEnable()
    {
        this.RefreshActive();
    }

    public void RefreshActive()
    {
        int textCode = Util.GetCode((int)Category.CATEGORY_MAP, 0, GameGlobal.m_pSlotInfo.nCurMap);
        // A code of 0 or less, or no text assigned, leaves the previous name in place.
        if (textCode > 0 && this.TxtMapName != null)
            this.TxtMapName.text = DataUtil.GetText(textCode);
    }

    void _OnClickWorldMap()
    {
        if (SceneController.IsCurrentScene("raid_scene") == true)
            return;

        // System close
        if (SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_MOVE_MAP) == false)
        {
            SystemClosedPopup popup = PopupController.Instance.AppendPopup("prefabs/popup/etc/systemclosed_popup") as SystemClosedPopup;
            popup.InitializeDescription(TutorialController.KIND_MOVE_MAP);
            return;
        }

        int textCode = Util.GetCode((int)Category.CATEGORY_MAP, 0, Map.Instance.m_nCurMap);
        // A zero value in column 15 of the current map's data makes the click do nothing.
        int worldMapCode = DataUtil.GetInfo(textCode, 15);
        if (worldMapCode != 0)
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/worldmap/world_map_menu"));
    }
}
