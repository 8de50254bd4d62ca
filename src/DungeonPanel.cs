/*
 * Routes the dungeon buttons, with Awake binding button i to index i. For 0 and 3, _OnClickButton
 * opens the boss-dungeon list or the time-dungeon menu through SceneController. For 1 and 2 it
 * calls InfiniteManager's tower entry or DungeonManager's pet dungeon menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonPanel : BasePanel
{
    private const int EVENT_BOSS_DUNGEON = 0;
    private const int EVENT_INFINITE = 1;
    private const int EVENT_PETISLAND = 2;
    private const int EVENT_TIME_DUNGEON = 3;

    [SerializeField]
    public Button[] BtnDungeons;

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i < BtnDungeons.Length; ++i)
        {
            // It is created per iteration so each click handler carries its own button index, not
            // the loop's final i.
            IntMessage message = new IntMessage(i);
            BtnDungeons[i].onClick.AddListener(() =>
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
            case EVENT_BOSS_DUNGEON:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, BossDungeonListMenu.PATH));
                }
                break;
            case EVENT_INFINITE:
                {
                    // The tower entry is left to InfiniteManager rather than opening a menu path
                    // here.
                    InfiniteManager.Instance.EnterTower();
                }
                break;
            case EVENT_PETISLAND:
                {
                    DungeonManager.Instance.PetDungeonMenu();
                }
                break;
            case EVENT_TIME_DUNGEON:
                {
                    Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, TimeDungeonMenu.PATH));
                }
                break;
        }
    }

    #endregion
}
