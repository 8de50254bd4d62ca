/*
 * Tracks the player's blessing amount in one static CBlessingInfo and keeps it between 0 and
 * MAX_BLESSING_VALUE when giving and using. A single registered view is told to refresh after each
 * change. BuyBlessing checks room under the cap, then emeralds, then asks for confirmation before
 * sending an expand request whose listener refreshes the scene. The other public methods open
 * alert popups. Running out also pauses the game until the player is sent to the saved town.
 */
using UnityEngine;
using System;

public class BlessingManager
{
    private static BlessingManager _instance = null;
    /// <summary>
    /// Being static, this value is shared by every caller.
    /// </summary>
    public static CBlessingInfo m_pBlessingInfo = new CBlessingInfo();
    public const int MAX_BLESSING_VALUE = 5000;
    /// <summary>
    /// Holds one callback only; SetBlessingListener replaces any earlier one instead of adding to
    /// it.
    /// </summary>
    private Action pBlessingListener = null;

    // singleton
    public static BlessingManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new BlessingManager();
            return _instance;
        }
    }

    public void Initialize()
    {
    }

    public void SetBlessingListener(Action listener)
    {
        pBlessingListener = listener;
    }

    private void _RefreshBlessingView()
    {
        if (pBlessingListener == null)
            return;

        pBlessingListener();
    }

    public int GetCurBlessing()
    {
        return m_pBlessingInfo.prCurBlessing.GetValue();
    }

    public bool CheckGiveBlessing(int value)
    {
        // Fails only when the sum exceeds the cap, so reaching exactly 5000 is allowed: 4800 + 200
        // passes, while 4800 + 300 is refused and shows the cap popup.
        if (m_pBlessingInfo.prCurBlessing.GetValue() + value > MAX_BLESSING_VALUE)
        {
            NotExpandBlessing();
            return false;
        }
        return true;
    }

    public void NotExpandBlessing()
    {
        BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
        popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_154_TITLE"));
        popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_154_DESC"));
    }

    public void NotBuyBlessing()
    {
        BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
        popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_78_TITLE"));
        popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_78_DESC"));
    }

    public void NotEnoughBlessing()
    {
        // 게임 일시정지
        GameGlobal.m_bDisplayPause = true;

        var basePopup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
        basePopup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_BLESSING_TITLE"));
        basePopup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_BLESSING_DESC"));
        // The handler ignores the popup result, so any answer moves the player to the save town.
        // If SetMapMove does not return 1, the game scene is reloaded instead. The pause flag is
        // cleared only inside this callback.
        basePopup.AddListener(((int result) =>
        {
            // 마을이동 사용
            if (MapMoveManager.Instance.SetMapMove(GameGlobal.m_pSlotInfo.nSaveTown) != 1)
            {
                // 마을이동 실패
                Singleton<SceneController>.Instance.ChangeScene("game_scene");
            }

            // 게임 진행
            GameGlobal.m_bDisplayPause = false;
        }));
    }

    public void ApplyBlessing(int value)
    {
        // Stores the value as given, without the clamping done by GiveBlessing and UseBlessing.
        m_pBlessingInfo.prCurBlessing.SetValue(value);
        _RefreshBlessingView();
    }

    public void GiveBlessing(int value)
    {
        int nValue = m_pBlessingInfo.prCurBlessing.GetValue();

        nValue += value;

        // Clamps at the cap, so 4900 + 300 stores 5000.
        if (nValue > MAX_BLESSING_VALUE)
            nValue = MAX_BLESSING_VALUE;

        m_pBlessingInfo.prCurBlessing.SetValue(nValue);
        _RefreshBlessingView();
    }

    public void UseBlessing(int value)
    {
        int nValue = m_pBlessingInfo.prCurBlessing.GetValue();

        nValue -= value;

        // Clamps at 0 when more is used than is held.
        if (nValue < 0)
            nValue = 0;

        m_pBlessingInfo.prCurBlessing.SetValue(nValue);
        _RefreshBlessingView();
    }

    public void SetBuyBlessingValue(int value)
    {
        const int MAX_COUNT = 3;

        // 현재 구입가능 횟수,
        int[] buyCount = new int[MAX_COUNT];
        // The first three counts are copied before the list is cleared, so pBuyBlessing must
        // already hold at least three entries or the indexer throws.
        for (int i = 0; i < MAX_COUNT; ++i)
        {
            buyCount[i] = m_pBlessingInfo.pBuyBlessing[i];
        }

        m_pBlessingInfo.pBuyBlessing.Clear();
        for (int i = 0; i < MAX_COUNT; ++i)
        {
            // Each old count passes through Util.MIN with MAX_COUNT before value is added. The
            // list is rebuilt in the same order with exactly three entries.
            int count = Util.MIN(buyCount[i], MAX_COUNT);
            m_pBlessingInfo.pBuyBlessing.Add(count + value);
        }
    }

    public void BuyBlessing(CExpandItemInfo info)
    {
        // Room under the cap is checked before emeralds, so an over-cap purchase shows the cap
        // popup and never reaches the emerald check.
        if (!CheckGiveBlessing(info.nBundle))
            return;

        if (Inventory.Instance.CheckUseEmerald(info.nCost))
        {
            BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
            popup.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_25"));       // Notice
            popup.SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_152_DESC"), info.nCost, info.nBundle));
            popup.AddListener((((int result) =>
            {
                // Only result 0 sends the request, and the protocol's listener refreshes the scene
                // view.
                if (result == 0)
                {
                    ExpandProtocol protocol = (ExpandProtocol)ProtocolFactory.Create(132);
                    protocol.ExpandType = 3;
                    protocol.ExpandIndex = info.nIndex;
                    protocol.SetListener(() =>
                        {
                            Singleton<SceneController>.Instance.RefreshView();
                        });

                    Singleton<GameNetwork>.Instance.SendProtocol(protocol);
                }
            })));
        }
    }
}
