/*
 * PvP combat HUD: pause opens the pause menu, and in guild battles the virtual pad and field
 * objects are hidden once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatPvpUI : BaseCombatUI
{
    public GameObject ObjVirtualPad;
    public GameObject ObjField;
    public Button BtnPause;

    void Awake()
    {
        BtnPause.onClick.AddListener(() =>
        {
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/pause_menu"));
        });

        // The guild-battle check runs only in Awake, so a change of PvP type afterwards does not
        // re-show or re-hide these objects.
        if (PvpState.Type == PvpState.TYPE_GUILDBATTLE)
        {
            ObjVirtualPad.SetActive(false);
            ObjField.SetActive(false);
        }
    }
}
