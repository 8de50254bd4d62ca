/*
 * Shows the player's emerald, gold, seed and medal totals in a bottom bar and sends its buttons to
 * scene navigation. Awake caches the managers and wires the buttons, OnEnable registers
 * _RefreshMoney with the system manager and redraws, and OnDisable clears that registration.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonBottomUI : MonoBehaviour 
{
    public Text TxtEmerald;      // 보석
    public Text TxtGold;         // 골드
    public Text TxtSeed;         // 씨드
    public Text TxtMedal;        // 메달
        
    public Button BtnBack;
    public Button BtnSeed;
    public Button BtnGold;

	private SceneController pSceneController;
    private SystemManager cSystemManager;
    
    void Awake()
    {
        // Unity runs Awake before the first OnEnable, so both references are already set when
        // OnEnable uses them.
        cSystemManager = SystemManager.Instance;
        pSceneController = Singleton<SceneController>.Instance;

        BtnBack.onClick.AddListener(_OnClickBackpressed);
        BtnSeed.onClick.AddListener(_OnClickSeed);
        BtnGold.onClick.AddListener(_OnClickGold);
    }

    void OnEnable()
    {
        if( cSystemManager != null )
        {
            cSystemManager.SetMoneyRefreshListener(_RefreshMoney);
        }

        // Draws the totals right away, without waiting for the next refresh callback.
        _RefreshMoney();
    }

    void OnDisable()
    {
        if (cSystemManager != null)
        {
            // Clears the listener by passing null while this bar is disabled.
            cSystemManager.SetMoneyRefreshListener(null);
        }
    }

    void _OnClickBackpressed() {
        pSceneController.CloseView();
    }

    void _OnClickGold() {
        // Gold and Seed open the same shop prefab and differ only in the last argument: 3 here, 4
        // for Seed.
        pSceneController.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/shop/seed_shop_menu", 3));
    }

    void _OnClickSeed()
    {
        pSceneController.AppendMenu(new ChangeMenuInfo(1, "prefabs/menu/shop/seed_shop_menu", 4));
    }

    void _RefreshMoney()
    {
        // Every total is read fresh from global state at each refresh, with comma formatting.
        var pSlotInfo = GameGlobal.m_pSlotInfo;
        TxtEmerald.text = Util.ValueAddComma(pSlotInfo.nEmerald);
        TxtGold.text = Util.ValueAddComma(pSlotInfo.nGold);
        TxtSeed.text = Util.ValueAddComma(CAccountInfo.Seed);
        TxtMedal.text = Util.ValueAddComma( GuildManager.Instance.m_pMyGuild.nMedal );
    }
}
