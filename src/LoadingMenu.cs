/*
 * Loading screen that drives LoadingManager. It shows a background from the loading bundle and
 * calls LoadingManager.OnProcess every frame. On refresh it passes its menu state to
 * MoveMap_Setting. It exposes itself through a static Instance so its gauge can be set through
 * RefreshGauge.
 */
using AssetBundles;
using Lean;
using UnityEngine;
using UnityEngine.UI;
public class LoadingMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/loading/loading_menu";

    public BaseGaugeUI ObjGauge;

    public Image ImgBack;
    LoadingManager cLoadingManager;

    public static LoadingMenu Instance { get; private set; }

    public LoadingMenu() 
        : base(PATH) { }

    protected override void Awake()
    {
        // Instance points at the most recently created loading menu and is not cleared on destroy.
        Instance = this;

        cLoadingManager = LoadingManager.Instance;

        Texture texture = AssetBundleManager.LoadAssetSync<Texture>(AssetBundles.Bundles.Name(Bundles.TYPE.LOADING), "loading_0");
        if (texture != null)
        {
            Rect rect = new Rect(0f, 0f, texture.width, texture.height);
            ImgBack.sprite = Sprite.Create((Texture2D)texture, rect, new Vector2(0.5f, 0.5f));
        }

        base.Awake();
    }

    void Update()
    {
        cLoadingManager.OnProcess();
    }

    public override void OnDestroy()
    {
        ImgBack.sprite = null;
    }

    public override void OnRefresh()
    {
        cLoadingManager.MoveMap_Setting(nCurrentState);

        base.OnRefresh();
    }

    public void RefreshGauge(int nCurValue, int nMaxValue)
    {
        // The current value is treated as zero-based, so (0, 10) shows the gauge at 1 of 10.
        nCurValue++;

        ObjGauge.SetValue(nCurValue, nMaxValue, false);
    }
}
