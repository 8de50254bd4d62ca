/*
 * Binds the battle buttons to map-move checks. Awake gives button i the index i, and
 * _OnClickButton sends 0 to the PvP check and 1 to the pet-battle check on MapMoveManager. Other
 * indices do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePanel : BasePanel
{
    private const int EVENT_PVP = 0;
    private const int EVENT_PETBATTLE = 1;

    [SerializeField]
    public Button[] BtnBattles;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < BtnBattles.Length; ++i)
        {
            // It is built inside the loop so each closure keeps its own index instead of sharing
            // i.
            IntMessage message = new IntMessage(i);
            BtnBattles[i].onClick.AddListener(() =>
            {
                _OnClickButton(message);
            });
        }
    }

    #region Button_Click

    private void _OnClickButton(IntMessage message)
    {
        switch(message.value)
        {
            case EVENT_PVP:
                {
                    MapMoveManager.Instance.PvpBattle_MapMoveCheck();
                }
                break;
            case EVENT_PETBATTLE:
                {
                    MapMoveManager.Instance.PetBattle_MapMoveCheck();
                }
                break;
        }

    }

    #endregion
}
