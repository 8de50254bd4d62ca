/*
 * Pet-battle combat HUD with a pause button and a speed button whose label shows the current
 * battle speed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 펫배틀전 해당UI를 추가해서 쓴다.
/// </summary>
public class CombatPetBattleUI : BaseCombatUI
{
    public Button BtnPause, BtnSpeed;
    public Text TxtSpeed;


    void Awake()
    {
        BtnPause.onClick.AddListener(() =>
        {
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/pause_menu"));
        });

        //기본 전투속도 UI 등록
        BtnSpeed.onClick.AddListener(() =>
        {
            // The manager changes the speed first, so the label refresh reads the new value.
            PetBattleManager.Instance.PetBattleSpeed();
            _RefreshSpeed();
        });
    }

    void Start()
    {
        //전투속도 지정
        _RefreshSpeed();
    }

    void _RefreshSpeed()
    {
        // The label is the stored speed plus one, so a stored 0 shows "x1" and a stored 1 shows
        // "x2".
        TxtSpeed.text = string.Format("x{0}", PetBattleManager.Instance.m_nPetBattle_Speed + 1);
    }
}
