/*
 * VIP info panel: each refresh sets the NPC face from a data lookup, and the move button appends
 * the seed shop menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventVipPanel : BasePanel
{
    public FaceRawImage ImgNpc;
    public Button BtnMove;

    protected override void Awake()
    {
        // The listener is added before base.Awake runs.
        BtnMove.onClick.AddListener(() => {
            SceneController.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/shop/seed_shop_menu"));
        });

        base.Awake();
    }

    //=================================================
    // 갱신
    //=================================================
    public override void OnRefresh()
    {
        ImgNpc.ChangeSprite(Util.GetNo(DataUtil.GetInfo(64010, 6)));
    }
}
