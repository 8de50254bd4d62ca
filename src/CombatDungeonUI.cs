/*
 * Dungeon combat HUD whose pause button opens the pause menu; registering with GameUI comes from
 * BaseCombatUI.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CombatDungeonUI : BaseCombatUI
{
    public Button BtnPause;

    private void Awake()
    {
        BtnPause.onClick.AddListener(() =>
        {
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/pause_menu"));
        });
    }
}
