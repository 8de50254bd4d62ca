/*
 * Holds the state of one dungeon run in a single CDungeonInfo and handles the pet dungeon server
 * calls. DoEntrance resets the run, loads a countdown for categories 72 and 71 and opens the
 * loading menu. TimeDungeon_Proc then counts down by one per call; at zero it ends the run and
 * starts the result flow for that category. SetGiveValue accumulates kills until the run ends, and
 * the listener set by SetListener fires when the first monster code is recorded.
 */
using System;
using server;

public class DungeonManager
{
	private Action _Listener;
	Map cMap;

	/// <summary>
	/// Entrance counts are kept apart from the run. SetEntranceValue passes the total through
	/// Util.MIN with 100.
	/// </summary>
	int nEntranceValue;
	int nTotalEntranceValue;

	CDungeonInfo pDungeonInfo = new CDungeonInfo();

	public DungeonManager()
	{

	}

	private static DungeonManager _instance = null;

	public static DungeonManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DungeonManager();
			}
			return _instance;
		}
	}

    public void Initialize()
    {
        cMap = Map.Instance;
    }

    /// <summary>
    /// 던전 정보를 초기화 한다.
    /// </summary>
    public void DungeonInfo_Init()
    {
        // prRemainFrame is left untouched here; DoEntrance reloads it only for categories 72 and
        // 71. The listener is also dropped, so SetListener must be called again after each reset.
        pDungeonInfo.nDungeonCode = 0;
        pDungeonInfo.nMonCode = 0;
        pDungeonInfo.prMonCount.SetValue(0);
        pDungeonInfo.nGiveValue = 0;
        pDungeonInfo.bEnd = false;
		_Listener = null;
    }

    public void SetEntranceValue(int nValue, int nTotalValue)
    {
        nEntranceValue = nValue;
        nTotalEntranceValue = Util.MIN(nTotalValue, 100);
    }

    public int GetEntranceValue()
    {
        return nEntranceValue;
    }

    public int GetTotalEntranceValue()
    {
        return nTotalEntranceValue;
    }

    /// <summary>
    /// 던전 타임,몹코드,잡은몹,현재경험치량 ++
    /// </summary>
    public CDungeonInfo GetDungeonInfo()
    {
        return pDungeonInfo;
    }

    public void SetGiveValue(int nMonCode, int nValue)
    {
        // Kills reported after the run has ended are ignored.
        if (pDungeonInfo.bEnd)
        {
            return;
        }

        // Only the first monster code is latched and reported, so the listener fires at most once
        // per run.
        if (pDungeonInfo.nMonCode == 0)
        {
            pDungeonInfo.nMonCode = nMonCode;
            _RefreshMonCode();
        }

        // Each call adds one kill and adds nValue. For example, calls with 5 and then 7 leave a
        // count of 2 and a value of 12.
        pDungeonInfo.prMonCount.AddValue(1);
        pDungeonInfo.nGiveValue += nValue;
    }

    private void _RefreshMonCode()
    {
		if (_Listener != null)
        {
			_Listener();
        }
    }

    public void SetListener(Action listener)
    {
		_Listener = listener;
    }

    public void TimeDungeon_Proc()
    {
        if (pDungeonInfo.bEnd)
        {
            return;
        }

        int type = Util.GetCategory(pDungeonInfo.nDungeonCode);

        // Other categories have no countdown and never end through this method.
        if (type == 72 || type == 71)
        {
            int nRemainFrame = pDungeonInfo.prRemainFrame.GetValue();

            nRemainFrame--;

            // Example: with 1 frame left, the value drops to 0, bEnd is set and the result runs.
            // Later calls return early, so the result starts only once. The clamp keeps the stored
            // value from going below 0.
            if (nRemainFrame <= 0)
            {
                nRemainFrame = 0;
                pDungeonInfo.bEnd = true;       // 결과처리

                if (type == 72)
                {
                    Hero.Instance.Hero_Dungeon_Result();
                }
                else if (type == 71)
                {
                    PetDungeonClear();
                }
            }

            pDungeonInfo.prRemainFrame.SetValue(nRemainFrame);
        }
    }

	public void DoEntrance(int dungeonCode)
	{
		int loadingType = 12;
		int type = Util.GetCategory (dungeonCode);

		// 초기화
		DungeonInfo_Init();
		// The code is stored after the reset, because DungeonInfo_Init zeroes it.
		pDungeonInfo.nDungeonCode = dungeonCode;

		if(type == 72)
		{
			pDungeonInfo.prRemainFrame.SetValue(DataUtil.GetInfo(dungeonCode, (int)data.DUNGEON.TIME_SECOND));
		}
		else if(type == 71)
		{
			pDungeonInfo.prRemainFrame.SetValue(DataUtil.GetInfo(dungeonCode, (int)data.PET_DUNGEON.TIME));
		}


		Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", loadingType));
	}

    public void PetDungeonMenu()
    {
		WeekTodayProtocol protocol = (WeekTodayProtocol)ProtocolFactory.Create(169);
		protocol.SetListener(delegate
	    {
			// A non-zero result opens nothing.
			if (protocol.Result == 0)
			{
				Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/dungeon/pet/pet_dungeon_list_menu"));
			}
	    });

		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }

    public void PetDungeonClear()
    {
        ResultDungeonProtocol resultProtocol = (ResultDungeonProtocol)ProtocolFactory.Create(140);

        resultProtocol.SetListener(delegate 
        {
            if (resultProtocol.Result == 0)
            {
                ChangeMenuInfo param = new ChangeMenuInfo(1, "prefabs/menu/dungeon/pet/pet_dungeon_result_menu");
                // Slot 0 is 0 here and 1 in PetDungeonFail. Slots 1 and 2 hold the dungeon code
                // and exp, slot 3 the ID count, and each ID follows from slot 4; two IDs fill
                // slots 4 and 5.
                param.PutData(1, this.pDungeonInfo.nDungeonCode);
                param.PutData(0, 0);
                param.PutData(2, resultProtocol.ResultExp);
                // With a null ID list, slot 3 is never written.
                if (resultProtocol.ResultIDs != null)
                {
                    int count = resultProtocol.ResultIDs.Count;
                    param.PutData(3, count);

                    for (int i = 0; i < count; i++)
                    {
                        param.PutData(4 + i, resultProtocol.ResultIDs[i]);
                    }
                }
                Singleton<SceneController>.Instance.AppendMenu(param);
            }
            else
            {
                // A failed result request opens the loading menu with type 4 instead of the result
                // menu.
                Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(2, "prefabs/menu/loading/loading_menu", 4));
            }
        });

        Singleton<GameNetwork>.Instance.SendProtocol(resultProtocol);
    }

    public void PetDungeonFail()
    {
        // Only slot 0 is written, and its value 1 marks the failure case.
        ChangeMenuInfo param = new ChangeMenuInfo(1, "prefabs/menu/dungeon/pet/pet_dungeon_result_menu");
        param.PutData(0, 1);
        Singleton<SceneController>.Instance.AppendMenu(param);
    }
}
