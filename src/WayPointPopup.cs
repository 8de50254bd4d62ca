/*
 * Shows the current map, the saved respawn town and a fixed set of town buttons. A town button
 * checks whether a move is allowed and starts it if so; the waypoint button saves the current map
 * as the respawn point and reports it to the server. During the tutorial the save happens only on
 * the client, and closing the popup completes the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WayPointPopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/waypoint_popup";

    /// <summary>
    /// Town button i moves to the map with code i, so BtnTowns must not have more entries than this
    /// array.
    /// </summary>
    private static readonly int[] WAYPOINT_MAP_CODES = {
        80001, 80002, 80005, 80006, 80003
    }; 

    public Button BtnClose;

    public Button BtnWayButton;
    public Button[] BtnTowns;
    // 튜토리얼용
    private bool _IsTutorial;

    public WayPointPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        // Read once in Awake, so the tutorial mode stays fixed for this popup's life.
        _IsTutorial = Singleton<TutorialController>.Instance.IsTutorial();
        
        BtnWayButton.onClick.AddListener(_OnClickWaypoint);

        BtnClose.onClick.AddListener(() =>
        {
            if (_IsTutorial)
            {
                Singleton<TutorialController>.Instance.CompleteTutorial();
            }
            _ClosePopup(0);
        });

        for (int i = 0; i < BtnTowns.Length; ++i)
        {
            // A fresh wrapper per button keeps each handler bound to its own index.
            IntMessage message = new IntMessage(i);
            BtnTowns[i].onClick.AddListener(() => 
            {
                _OnClickMove(message);  
            });
        }

        _RefreshInfo();
    }

    private void _RefreshInfo()
    {
        int code = Util.GetCode(8, 0, GameGlobal.m_pSlotInfo.nCurMap);
        SetTitle(DataUtil.GetText(code, 0));

        int waypoint = GameGlobal.m_pSlotInfo.nSaveTown;
        // Saved town 18 shows no waypoint line.
        if(waypoint == 18)
        {
            SetDescription(string.Empty);
        }
        else
        {
            int code2 = Util.GetCode(8, 0, waypoint);
            SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_CURRENT_WAYPOINT"), DataUtil.GetText(code2, 0)));
        }


        for (int i = 0; i < BtnTowns.Length; ++i)
        {
            Text town = BtnTowns[i].GetComponentInChildren<Text>();
            if (town != null)
            {
                town.text = DataUtil.GetText(WAYPOINT_MAP_CODES[i], 0);
            }
        }
    }

    private void _OnClickMove(IntMessage message)
    {
        // Turns the map code into the map number that the move manager works with.
        int mapNo = Util.GetNo(WAYPOINT_MAP_CODES[message.value]);

        int result = MapMoveManager.Instance.MapMove_Check(mapNo);

        // Negative results show a toast; other non-zero results do nothing. The popup closes in
        // every case.
        if (result == -2)
        {
            Singleton<ToastManager>.Instance.ShowMessage(28);
        }
        else if (result == -1)
        {
            Singleton<ToastManager>.Instance.ShowMessage(46);
        }
        else if (result == 0)
        {
            MapMoveManager.Instance.SetMapMove(mapNo);
        }

        _ClosePopup(0);
    }
    /// <summary>
    /// 서버에 현재 위치에서 부활할 위치 알림
    /// </summary>
    private void _OnClickWaypoint()
    {
        CSlotInfo charInfo = GameGlobal.m_pSlotInfo;

        if (_IsTutorial)
        {
            // Tutorial mode changes only the local value and refreshes, with no request and no
            // progress indicator.
            charInfo.nSaveTown = charInfo.nCurMap;

            _RefreshInfo();

            return;
        }

        int curmap = charInfo.nCurMap;
        int savetown = charInfo.nSaveTown;

        // Saving the town the player is already in shows a toast instead of a request.
        if(curmap == savetown)
        {
            Singleton<ToastManager>.Instance.ShowMessage(66);
            return;
        }

        // Set locally before sending, so the request of type 1 carries the new respawn map.
        charInfo.nSaveTown = charInfo.nCurMap;

        // The progress indicator stays up until the server replies, when the listener refreshes
        // the text and hides it.
        Singleton<ProgressController>.Instance.Show();

        UpdateCharInfoProtocol protocol = ProtocolFactory.Create(server.ProtocolGameServer.UPDATE_CHARACTER) as UpdateCharInfoProtocol;

        protocol.Type = 1;
        protocol.SetListener(() =>
        {
            _RefreshInfo();

            Singleton<ProgressController>.Instance.Hide();
        });

        Singleton<GameNetwork>.Instance.SendProtocol(protocol);
    }
}
