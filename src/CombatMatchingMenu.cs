/*
 * Matching screen that, when SetChangeInfo is called, resets its frame info and shows the player's
 * half portrait beside the one for the first entry in BattleChar. It also loads a map tile texture
 * chosen by the requested state. The tile is released in OnDestroy before the base teardown runs.
 */
using UnityEngine;

public class CombatMatchingMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/matching/matching_menu";
    private const int STATE_PVP = 0;
    private const int STATE_PETBATTLE = 1;
    public AnimationRawImage ObjMatching;
    public FaceRawImage ObjHalfHero = null;
    public FaceRawImage ObjHalfOther = null;

    private CImage pTile = new CImage();
    private CSprite pHeroFaceSpr = new CSprite();
    private CSprite pOtherFaceSpr = new CSprite();
    private CFrameInfo pFrameInfo = new CFrameInfo();

    public CombatMatchingMenu()
        : base(PATH, null, null, null)
    {
    }

    public override void OnDestroy()
    {
        _ReleaseTile();
        base.OnDestroy();
    }

    private void Update()
    {
        _OnProcess();
        _OnDraw();
    }

    private void _LoadSprites()
    {
        ObjHalfHero.gameObject.SetActive(true);
        ObjHalfOther.gameObject.SetActive(true);

        // The lookup index is one less than nClass.
        int headIdx = DataUtil.GetInfo(DT.HEAD, 0, GameGlobal.m_pSlotInfo.nClass - 1, DT.HEAD_HALF);
        ObjHalfHero.ChangeSprite(Util.GetNo(headIdx));

        headIdx = DataUtil.GetInfo(DT.HEAD, 0, BattleChar.Instance.m_pBattle[0].pCharInfo.nClass - 1, DT.HEAD_HALF);
        ObjHalfOther.ChangeSprite(Util.GetNo(headIdx));
    }
    private void _LoadTile(int state)
    {
        int idx = 0;

        // STATE_PVP picks tile 23 and any other state picks 42. The name is zero-padded to three
        // digits, so 23 becomes t_023_0.
        if ( state == STATE_PVP ) 
            idx = 23; else 
            idx = 42;

        TextureLoader.Load(
          pTile,
          AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MAP),
          string.Format("t_{0:D3}_0", idx));
    }
    private void _ReleaseTile()
    {
        TextureLoader.Release(pTile);
    }

    private void _OnProcess()
    {
    }

    public void PvpMatch_Draw(int nPosX, int nPosY)
    {

    }

    

    private void _OnDraw()
    {
    }

    public override void SetChangeInfo(ChangeMenuInfo info)
    {
        base.SetChangeInfo(info);

        Util.FrameInfo_Init( pFrameInfo );

        _LoadSprites();
        _LoadTile(info.State);
    }
}
