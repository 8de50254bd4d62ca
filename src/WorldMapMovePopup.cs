/*
 * Map move confirmation popup. Awake maps the close, move and teleport buttons to results -1, 0
 * and 1, and the caller fills the text through SetMapCode.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class WorldMapMovePopup : BasePopup
{
    public const string PATH = "prefabs/popup/world_map/world_map_move_popup";

    public const int RESULT_CLOSE = -1;
    public const int RESULT_MOVE = 0;
    public const int RESULT_TELEPORT = 1;

    public Button BtnClose;
    public Button BtnMove;
    public Button BtnTeleport;

    public Text TxtLevel;

    public GameObject ObjTeleport;

    public WorldMapMovePopup() : base(PATH)
    {
    }

    public void SetMapCode(int mapCode)
    {
        string strMapName = DataUtil.GetText(mapCode, 0, true);
        // Field 17 is used as the map level; at 0 or below, the level text keeps whatever it
        // already had.
        int mapLevel = DataUtil.GetInfo(mapCode, 17);

        if (mapLevel > 0)
        {
            TxtLevel.text = string.Format(LeanLocalization.GetText("UI_TEXT_993", true), mapLevel);
            TxtLevel.color = DefineColor.GetLevelColor(mapLevel);
        }

        // The map name and the green hex color fill the lobby map format.
        TxtDesc.text = string.Format(LeanLocalization.GetText("FM_LOBBY_MAP", true), strMapName, DefineColor.HEXCOLOR_GREEN);

        int count = PaymentManager.m_pVipInfo.prMoveScroll.GetValue();
        // When the VIP info has a positive scroll count, ObjTeleport is hidden.
        if (count > 0)
        {
            ObjTeleport.SetActive(false);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        BtnClose.onClick.AddListener(() => { _ClosePopup(RESULT_CLOSE); });
        BtnMove.onClick.AddListener(() => { _ClosePopup(RESULT_MOVE); });
        BtnTeleport.onClick.AddListener(() => { _ClosePopup(RESULT_TELEPORT); });
    }
}
