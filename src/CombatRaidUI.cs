/*
 * Raid combat HUD: pause sets SceneController's GameContinue flag before opening the pause menu,
 * which the other combat HUDs' pause buttons do not do.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CombatRaidUI : BaseCombatUI
{
    public Button BtnPause;

    private void Awake()
    {
        BtnPause.onClick.AddListener(() =>
        {
            SceneController.Instance.GameContinue = true;
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/pause_menu"));
        });
    }
}
