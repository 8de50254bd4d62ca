/*
 * Death screen offering a free revival in town or a paid seed revival. Choosing either path
 * revives the hero and closes the view, and backing out without choosing revives in town.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivalMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/etc/revival_menu";

    public Button BtnNormal;
    public BuyButtonUI  BtnSeed;

    /// <summary>
    /// Set once a revival has started, so a back press afterwards does not also revive in town.
    /// </summary>
    bool _IsProcess;

    public RevivalMenu()
        : base(PATH)
    {
    }

    protected override void Awake()
    {
        _IsProcess = false;

        BtnNormal.onClick.AddListener(
            () =>
            {
                _IsProcess = true;
                Hero.Instance.RevivalTown();
                Singleton<SceneController>.Instance.CloseView();
            }
            );

        int _cost = CostHelper.GetCost(3);

        BtnSeed.SetLabel(Lean.LeanLocalization.GetText("UI_TEXT_750"));
        BtnSeed.Refresh(2, _cost);
        BtnSeed.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                if (Inventory.Instance.CheckUseSeed(_cost))
                {
                    GameProtocol cProtocol = ProtocolFactory.Create(148);
                    // The seed revival and closing happen only when the protocol 148 reply
                    // arrives, after the seed check has passed.
                    cProtocol.SetListener(delegate()
                    {
                        _IsProcess = true;
                        Hero.Instance.RevivalSeed();
                        Singleton<SceneController>.Instance.CloseView();
                    });
                    Singleton<GameNetwork>.Instance.SendProtocol(cProtocol);
                }
            }
            );

        // The seed option is hidden once the hero has died more than once.
        if (Hero.Instance.m_pHero.nDieCount > 1)
        {
            BtnSeed.gameObject.SetActive(false);
        }

        base.Awake();
    }

    public override bool OnBackPressed()
    {
        if (_IsProcess == false)
        {
            Hero.Instance.RevivalTown();
        }
        return base.OnBackPressed();
    }

    /// <summary>
    /// Redraws the paused map every frame while this menu is open.
    /// </summary>
    protected void Update()
    {
        Map.Instance.PauseMap_Draw();
        
    }    
}
