/*
 * Holds one pending destination type and carries it out later. SetReservekey stores the type and
 * OnProcess performs the matching action, opening a menu, loading a mode or asking the guild
 * server. OnProcess then resets the type to 0, so each reservation runs at most once. A second
 * SetReservekey before OnProcess overwrites the first.
 */
using UnityEngine;
using Lean;

public class ReservekeyManager
{
	public const int RESERVE_TYPE_NONE = 0;
	public const int RESERVE_TYPE_ANCIENT = 1;
	public const int RESERVE_TYPE_INFINITE = 2;
	public const int RESERVE_TYPE_PVP = 3;
	public const int RESERVE_TYPE_PETBATTLE = 4;
	public const int RESERVE_TYPE_BOSSDUNGEON = 5;
	public const int RESERVE_TYPE_TIMEDUNGEON = 6;
	public const int RESERVE_TYPE_PETISLAND = 7;
	public const int RESERVE_TYPE_CLASSCHANGE = 8;
	public const int RESERVE_TYPE_BURNING = 9;
    public const int RESERVE_TYPE_GUILDBATTLE = 10;
    public const int RESERVE_TYPE_GUILDATTEND = 11;

    /// <summary>
    /// Only one reservation is kept at a time.
    /// </summary>
    public int nReserveType;

	private static ReservekeyManager _instance;

	public ReservekeyManager()
	{
	}

	public static ReservekeyManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ReservekeyManager ();
			}

			return _instance;
		}
	}

	public void OnProcess()
	{
		switch(nReserveType)
		{
		// Does nothing, but still falls through to the reset below.
		case RESERVE_TYPE_ANCIENT:
			break;
		case RESERVE_TYPE_INFINITE:
			InfiniteManager.Instance.EnterTower ();
			break;
		case RESERVE_TYPE_PVP:
			PvpManager.Instance.LoadInfo ();
			break;
		case RESERVE_TYPE_PETBATTLE:
			PetBattleManager.Instance.LoadInfo ();
			break;
		case RESERVE_TYPE_BOSSDUNGEON:
			Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/dungeon/boss/boss_dungeon_list_menu"));
			break;
		case RESERVE_TYPE_TIMEDUNGEON:
			Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/dungeon/time_dungeon_menu"));
			break;
		case RESERVE_TYPE_PETISLAND:
			DungeonManager.Instance.PetDungeonMenu();
			break;
		case RESERVE_TYPE_CLASSCHANGE:
			Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/etc/change_class_menu"));
			break;
		case RESERVE_TYPE_BURNING:
			Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/personal/burning_menu"));
			break;
		case RESERVE_TYPE_GUILDBATTLE:
			{
				// The guild menu opens only if this request returns result 0; any other result
				// drops the reservation without a message, because the type has already been reset
				// by then.
				GuildInfoProtocol protocol = (GuildInfoProtocol)ProtocolFactory.Create (153);
				protocol.Type = 2;
				protocol.SetListener (() =>
					{
						if (protocol.Result == 0)
						{
							Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/guild/guild_menu"));
						}
					});
				Singleton<GameNetwork>.Instance.SendProtocol (protocol);
			}
			break;
        case RESERVE_TYPE_GUILDATTEND:
            Singleton<ToastManager>.Instance.ShowMessage(47);
            NotificationManager.ChangeStatus(NotificationManager.TYPE_SHORTCUT_BUTTON, true);
            break;
		}

		// The reset also runs for unknown types, so a value with no case is simply discarded.
		nReserveType = 0;
	}

	public void SetReservekey(int nType)
	{
		nReserveType = nType;
	}
}
