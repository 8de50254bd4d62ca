/*
 * Builds a 128×128 texture that marks every non-DEATH tile of the current map, then draws it with
 * portal, object, monster, NPC and hero icons inside a screen rectangle. Initialize must run first
 * to create the texture and cache the singletons, and SetMiniMap must run after each map load so
 * the texture and the source rect src match that map. MiniMap_Draw works out one clamped offset
 * for the whole map. Every overlay turns world coordinates into minimap pixels with _RealZoomValue
 * and adds that offset, so icons stay aligned with the background.
 */
using UnityEngine;

public class MiniMapManager
{
	public const int MAX_MINIMAP_SIZE = 128;
	
	private Util cUtil;
	private Map cMap;
	private Graphics cGraphics;
	private ForceSprite cSprite;
    private CSprite pWarSpr;

	private Texture2D pTexture;
    private Color pMinMapColor;
    private int QuestAniFrame;
    private CRect src = new CRect();
    private CRect dst = new CRect();

    private static MiniMapManager _instance = null;

    //----------------------------------------------------------------------------------------------
    public MiniMapManager() {
	}
	
	public static MiniMapManager Instance {
		get {
			if (_instance == null) { _instance = new MiniMapManager();  }
			return _instance;
		}
	}
   
    private Color[] pClearColor = new Color[MAX_MINIMAP_SIZE*MAX_MINIMAP_SIZE];
	 
	public void Initialize() 
	{
	    cUtil = Util.Instance;
		cMap = Map.Instance;
		
		cGraphics = Graphics.Instance;
		cSprite = ForceSprite.Instance;

        // Fully transparent buffer that SetMiniMap copies in to wipe the previous map before
        // painting the new one.
        for (int i = 0; i < MAX_MINIMAP_SIZE * MAX_MINIMAP_SIZE; i++) { pClearColor[i] = new Color(0f, 0f, 0f, 0f); }
		pMinMapColor = new Color(1f, 1f, 1f, 0.7f);


		pTexture = new Texture2D(MAX_MINIMAP_SIZE, MAX_MINIMAP_SIZE);
        pTexture.name = "minimap";

		pWarSpr = GameGlobal.m_pWarSpr;
        
        QuestAniFrame = 0;
    }

    public void SetMiniMap() 
	{
		// One texel per 32-unit tile, so these are the map's column and row counts in tiles.
		int nSizeOrg = cMap.m_pMapInfo.nWidth / 32;
		int nSizeOrgH = cMap.m_pMapInfo.nHeight / 32;

        pTexture.SetPixels(pClearColor);

		for (int dy = 0; dy < nSizeOrgH; dy++) 
		{
			for (int dx = 0; dx < nSizeOrg; dx++) 
			{
				int nAtt = cMap.GetTileAtt(dx, dy);
				if (nAtt == eTileAtt.DEATH)  { continue; }

				// Unity textures put y = 0 at the bottom row, so the row is flipped to keep tile
				// row 0 at the top of the image.
				pTexture.SetPixel(dx, 127 - dy, pMinMapColor);
			}
		}

        pTexture.Apply();

        // Source rect covers only the used nSizeOrg × nSizeOrgH corner of the 128-square texture,
        // so the unused transparent area is not stretched onto the screen.
        Util.SetImgRectF(src, 0, 0, nSizeOrg, nSizeOrgH, MAX_MINIMAP_SIZE, MAX_MINIMAP_SIZE);
        QuestAniFrame = 0;
    }

    private int _GetMiniIconNo(int nZoom)
    {
        // Offset added to each base icon frame, selecting the frame set used at zoom 100.
        return (nZoom == 100) ? 11 : 0;
    }

	/// <summary>
	/// Scales a world coordinate to minimap pixels by integer math; the final shift makes the
	/// result always even. Example: nValue 640, nZoom 100 gives 64000, then 1280, then 20, then 40;
	/// at nZoom 50 it gives 20.
	/// </summary>
	private int _RealZoomValue(int nValue, int nZoom) 
	{
		return (nValue * nZoom / 50 / 64) << 1;
	}
	
	public void MiniMap_Draw(int nZoom, int nSizeX, int nSizeY, int nPosX, int nPosY) 
	{
		int nMapX = _RealZoomValue(cMap.m_pMapInfo.nWidth, nZoom);
		int nMapY = _RealZoomValue(cMap.m_pMapInfo.nHeight, nZoom);
		int nScreenCenterX = _RealZoomValue(cMap.ptScreenCenter.x, nZoom);
    	int nScreenCenterY = _RealZoomValue(cMap.ptScreenCenter.y, nZoom);

		int nStartX, nStartY, nSubX, nSubY;
		// Start offsets first place the screen center in the middle of the panel.
		nStartX = (nSizeX >> 1) - nScreenCenterX;
		nStartY = (nSizeY >> 1) - nScreenCenterY;
		nSubX = nSizeX - nMapX;
		nSubY = nSizeY - nMapY;
		
		// If the map is smaller than the panel it is centered. Otherwise the offset is clamped so
		// no gap shows at either edge. Example: panel 200, map 400, center 40 gives 100 − 40 = 60,
		// clamped to 0; center 380 gives −280, clamped to nSubX = −200.
		if (nMapX < nSizeX) 		{ nStartX = nSubX >> 1; } 
		else if (nStartX > 0) 		{ nStartX = 0; } 
		else if (nStartX < nSubX) 	{ nStartX = nSubX; }
		
		if (nMapY < nSizeY) 		{ nStartY = nSubY >> 1; }
		else if (nStartY > 0) 		{ nStartY = 0; }
		else if (nStartY < nSubY) 	{ nStartY = nSubY; }
		
		// Background gets the panel origin and offset separately; overlays below get the origin
		// with the offset already added.
		_MiniMap_Back_Draw(nZoom, nPosX, nPosY, nStartX, nStartY, nSizeX, nSizeY, nMapX, nMapY);
		
		nPosX += nStartX;
		nPosY += nStartY;

		_MiniMap_Portal_Draw(nZoom, nPosX, nPosY);
		_MiniMap_Object_Draw(nZoom, nPosX, nPosY);
		_MiniMap_Monster_Draw(nZoom, nPosX, nPosY);
		_MiniMap_Npc_Draw(nZoom, nPosX, nPosY);
		_MiniMap_Hero_Draw(nZoom, nPosX, nPosY);
	}

    private void _MiniMap_Back_Draw(int nZoom, int nPosX, int nPosY, int nStartX, int nStartY, int nSizeX, int nSizeY, int nWidth, int nHeight)
    {
        Util.SetRect(dst, nPosX + nStartX, nPosY + nStartY, nWidth, nHeight);
        cGraphics.DrawClipImage(pTexture, src, dst);
    }
	
	private void _MiniMap_Portal_Draw(int nZoom, int nPosX, int nPosY) 
	{
        int nNo = _GetMiniIconNo(nZoom);

		for (int i = 0; i < eMapParam.PORTAL_LIMIT; i++) 
		{
			CPortal pPortal = cMap.m_pMapInfo.pPortal[i];
			// Skips portals with no linked map, no sprite, or a closed state.
			if (pPortal.nLinkMap < 0 || pPortal.pSpr == null) { continue; }
			if (pPortal.nState == Define.PORTAL_STATE_CLOSE) { continue; }

			int nX = nPosX + _RealZoomValue(pPortal.ptPortal.x, nZoom);
			int nY = nPosY + _RealZoomValue(pPortal.ptPortal.y, nZoom);
            
			// Icons away from zoom 100 are drawn through a zoom effect. ZoomEffect_Init after each
			// draw resets it so the next draw is not scaled as well.
			if(nZoom != 100) { cGraphics.Set_ZoomEffect(200, nX, nY, 0, 70, 70, 100); }

			cSprite.Sprite_draw(pWarSpr, null, 13, 8 + pPortal.nKind + nNo, nX, nY);
			cGraphics.ZoomEffect_Init();
		}
	}

	private void _MiniMap_Npc_Draw(int nZoom, int nPosX, int nPosY) 
	{
		Npc cNpc = Npc.Instance;
		int nMonCount = cNpc.m_nNpcCount;
        int nNo = _GetMiniIconNo(nZoom);

		for (int i = 0; i < nMonCount; i++) 
		{
			CNpcObj pNpc = cNpc.m_pNpc[i];
			if (!pNpc.bLive) 	{ continue; }

			CQuestState pQuestState = pNpc.pQuestState;
			
			int nKind = DataUtil.GetInfo(pNpc.nCode, eNpcParam.SHOP_KIND);
			int nX = nPosX + _RealZoomValue(pNpc.ptNpc.x, nZoom);
			int nY = nPosY + _RealZoomValue(pNpc.ptNpc.y, nZoom);

            if (nZoom != 100) { cGraphics.Set_ZoomEffect(200, nX, nY, 0, 70, 70, 100); }
            
			// NPCs whose shop kind matches none of these three kinds get no base icon but can
			// still show the quest marker.
			if (nKind == eNpcShop.SHOP) 			{ cSprite.Sprite_draw(pWarSpr, null, 13, 2 + nNo, nX, nY); } 
			else if (nKind == eNpcShop.STORAGE) 	{ cSprite.Sprite_draw(pWarSpr, null, 13, 3 + nNo, nX, nY); } 
			else if (nKind == eNpcShop.SCALLION) 	{ cSprite.Sprite_draw(pWarSpr, null, 13, 4 + nNo, nX, nY); }

			// QuestAniFrame advances once per completed-quest NPC drawn, so the marker bobs from
			// −8 to −3 pixels, one step every four increments: values 0–3 give −8 and 4–7 give −7.
			// SetMiniMap resets it.
			if (pQuestState.nMainState == Npc.NPC_QUESTSTATE_COMPLETE)	{ cSprite.Sprite_draw(pWarSpr, null, 13, 6 + nNo, nX, nY + ((QuestAniFrame++ / 4) % 6) - 8); }
			cGraphics.ZoomEffect_Init();
		}
	}
	
	private void _MiniMap_Object_Draw(int nZoom, int nPosX, int nPosY) 
	{
		MapObject cMapObject = MapObject.Instance;
		int nObjCount = cMapObject.m_nMapObjCount;
        int nNo = _GetMiniIconNo(nZoom);

		for (int i = 0; i < nObjCount; i++) 
		{
			CMapObj pMapObj = cMapObject.m_pMapObj[i];
			if (!pMapObj.bLive) 					{ continue; }

			int nX = nPosX + _RealZoomValue(pMapObj.ptObj.x, nZoom);
			int nY = nPosY + _RealZoomValue(pMapObj.ptObj.y, nZoom);

            if (nZoom != 100) { cGraphics.Set_ZoomEffect(200, nX, nY, 0, 70, 70, 100); }
            
			// Chests use frame 0 and attributes from INN through SHOP_POTION inclusive use frame
			// 1. Other live objects draw nothing.
			if (pMapObj.nAtt == eTileAtt.CHEST) 	{ cSprite.Sprite_draw(pWarSpr, null, 13, 0 + nNo, nX, nY); }
			else if (pMapObj.nAtt >= eTileAtt.INN && pMapObj.nAtt <= eTileAtt.SHOP_POTION)
													{ cSprite.Sprite_draw(pWarSpr, null, 13, 1 + nNo, nX, nY); }

            cGraphics.ZoomEffect_Init();
		}
	}

	private void _MiniMap_Monster_Draw(int nZoom, int nPosX, int nPosY) 
	{
		Monster cMonster = Monster.Instance;
		int nMonCount = cMonster.m_nMonCount;
        int nNo = _GetMiniIconNo(nZoom);

		for (int i = 0; i < nMonCount; i++) 
		{
			CMonObj pMon = cMonster.m_pMon[i];
			if (!pMon.bLive) { continue; }
            
			CQuestState pQuestState = pMon.pQuestState;
            int nBoss = DataUtil.GetInfo(pMon.nCode, DataOffset.MONSTER_CLASS);
			int nX = nPosX + _RealZoomValue(pMon.ptMon.x, nZoom);
			int nY = nPosY + _RealZoomValue(pMon.ptMon.y, nZoom);
            
			// An open quest state wins over the boss icon for class 3. These icons are drawn
			// without a zoom effect.
			if (pQuestState.nMainState == Npc.NPC_QUESTSTATE_OPEN) { cSprite.Sprite_draw(pWarSpr, null, 13, 5 + nNo, nX, nY); } 
			else if (nBoss == 3) { cSprite.Sprite_draw(pWarSpr, null, 13, 7 + nNo, nX, nY); }
		}
	}

	private void _MiniMap_Hero_Draw(int nZoom, int nPosX, int nPosY) 
	{
		CPoint ptHero = Hero.Instance.m_pHero.ptHero;
		int nX = nPosX + _RealZoomValue(ptHero.x, nZoom);
		int nY = nPosY + _RealZoomValue(ptHero.y, nZoom);

		if (nZoom == 100) 
		{ 
			cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, Define.EFFECT_ANINO_HERODIR, 2, nX, nY);
		} 
		else 
		{
			// Groups slot classes in threes starting at 1: classes 1–3 use frame 0 and classes 4–6
			// use frame 1.
			int nClass = (GameGlobal.m_pSlotInfo.nClass - 1) / 3;
			cGraphics.Set_ZoomEffect(200, nX, nY, 0, 70, 70, 100);
			cSprite.Sprite_draw(pWarSpr, null, 14, nClass, nX, nY);
			cGraphics.ZoomEffect_Init();
		}
	}
}
