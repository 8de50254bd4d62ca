using UnityEngine;

/// <summary>
/// Draws the frames of a CSprite. An animation frame names a multi sprite placed at the frame
/// position; each part of the multi sprite is a single sprite, a rectangle of one of the sprite's
/// images (pImg[single.nIndex]), placed at the part position. Each part goes to Graphics as one
/// clipped image, and Graphics hands it back here (SetSpriteObj, SetMesh, SetShader) to fill one
/// pooled BaseSprite. The pool is rewound at the end of every frame, so a sprite shows only
/// while it is drawn each frame.
/// </summary>
public class ForceSprite : Singleton<ForceSprite>
{
	// Each quad drawn later sits this much nearer to the camera.
	private const float DEPTH_STEP = 0.01f;

	private Graphics			cGraphics;
	private Util				cUtil;

	private CSpriteObjList		m_pSpriteObjList;

	// 현재 채우고 있는 스프라이트
	private BaseSprite			m_pCurSprite;
	// Pivot of the current quad; its vertices are stored relative to it, so rotating the object
	// turns the quad around the pivot.
	private Vector3				m_vPivot;
	private Vector3[]			m_pVertices = new Vector3[4];

	private CRect				m_rtClip = new CRect();
	// 날개 이펙트 출력 중
	private bool				m_bCostumeDraw = false;

	void Awake()
	{
		cGraphics = Graphics.Instance;
		cUtil = Util.Instance;

		m_pSpriteObjList = new CSpriteObjList();
		m_pSpriteObjList.Setup();
	}

	void LateUpdate()
	{
		SpriteObj_Init(false);
	}

	/// <summary>
	/// true returns every pooled sprite (a new map); false returns only those not drawn this frame.
	/// </summary>
	public void SpriteObj_Init(bool bAll)
	{
		if(bAll)
		{
			m_pSpriteObjList.Reset();
		}
		else
		{
			m_pSpriteObjList.ResetSurplus();
		}
		m_pCurSprite = null;
	}

	//=================================================================
	//	Graphics 출력 연결
	//=================================================================
	public void SetSpriteObj(Texture texture, CInfoMode pInfoMode)
	{
		m_pCurSprite = m_pSpriteObjList.GetSprite();
		m_pCurSprite._Material.mainTexture = texture;

		// Index already counts this sprite, so the first quad of a frame sits at one step.
		float fDepth = -m_pSpriteObjList.Index * DEPTH_STEP;
		if(pInfoMode.nRotate != Graphics.ROTATE_NONE)
		{
			// ptRotate is in mesh space (y already negated). Screen angles turn clockwise.
			m_vPivot = new Vector3(pInfoMode.ptRotate.x, pInfoMode.ptRotate.y, 0);
			m_pCurSprite.transform.localRotation = Quaternion.Euler(0, 0, -pInfoMode.nRotate);
		}
		else
		{
			m_vPivot = Vector3.zero;
			m_pCurSprite.transform.localRotation = Quaternion.identity;
		}
		m_pCurSprite.transform.localPosition = new Vector3(m_vPivot.x, m_vPivot.y, fDepth);
	}

	public void SetMesh(Vector3[] pVertices)
	{
		for(int i = 0; i < m_pVertices.Length; i++)
		{
			m_pVertices[i] = pVertices[i] - m_vPivot;
		}
		m_pCurSprite._Mesh.vertices = m_pVertices;
	}

	public void SetMesh(Vector2[] pTexture)
	{
		m_pCurSprite._Mesh.uv = pTexture;
	}

	public void SetShader(Shader shader, CInfoMode pInfoMode)
	{
		m_pCurSprite._Material.shader = shader;
		m_pCurSprite._Material.color = new Color(1f, 1f, 1f, pInfoMode.nAlpha / 100f);
	}

	//=================================================================
	//	애니메이션 정보
	//=================================================================
	/// <summary>
	/// Null when the sprite is not loaded, the number is out of range or the animation is empty.
	/// </summary>
	public CSprAni GetSpriteAni(CSprite pSpr, int nAniNo)
	{
		if(pSpr == null || pSpr.pSprAni == null || nAniNo < 0 || nAniNo >= pSpr.nAni)
			return null;

		CSprAni pSprAni = pSpr.pSprAni[nAniNo];
		if(pSprAni.nCnt <= 0)
			return null;

		return pSprAni;
	}

	/// <summary>
	/// One tick of an animation. A frame is shown nRepeatFrame ticks (at least one), nRepeatCount
	/// counting the ticks after its first. At the end of a frame group the group goes back to its
	/// start until it has played nRepeatCount times. Past the last frame nAniFrame reaches nCnt;
	/// wrapping is left to the caller.
	/// </summary>
	public void Sprite_SetAniInfo(CSprAni pSprAni, CFrameInfo pFrameInfo)
	{
		int nFrame = pFrameInfo.nAniFrame;

		if(nFrame < pSprAni.nCnt)
		{
			// 프레임 반복
			if(++pFrameInfo.nRepeatCount < pSprAni.nRepeatFrame[nFrame])
				return;
			pFrameInfo.nRepeatCount = 0;

			// 그룹 반복
			if(pFrameInfo.nCurGroupIndex < pSprAni.pGroupFrame.Length)
			{
				CGroupFrame pGroup = pSprAni.pGroupFrame[pFrameInfo.nCurGroupIndex];
				// A group still open at the last frame ends there.
				int nEndFrame = (pGroup.nEndFrame < 0) ? (pSprAni.nCnt - 1) : pGroup.nEndFrame;
				if(pGroup.nStartFrame >= 0 && nFrame == nEndFrame)
				{
					if(++pFrameInfo.nGroupCount < pGroup.nRepeatCount)
					{
						pFrameInfo.nAniFrame = pGroup.nStartFrame;
						return;
					}
					pFrameInfo.nGroupCount = 0;
					pFrameInfo.nCurGroupIndex++;
				}
			}
		}

		pFrameInfo.nAniFrame++;
	}

	/// <summary>
	/// The effect group of the attacker's current frame. Attacker 1 is the hero, 5 a monster and
	/// 6 a battle character.
	/// </summary>
	public CEffectGroup GetEffectGroup(int nAttacker, int nAttackerIndex)
	{
		CSprite pSpr = cUtil.GetObjectSprite(nAttacker, nAttackerIndex);
		CFrameInfo pFrameInfo = cUtil.GetObjectFrameInfo(nAttacker, nAttackerIndex);
		int nAniNo = 0;
		if(nAttacker == 1)				nAniNo = Hero.Instance.m_pHero.nAniNo;
		else if(nAttacker == 5)			nAniNo = Monster.Instance.m_pMon[nAttackerIndex].nAniNo;
		else if(nAttacker == 6)			nAniNo = BattleChar.Instance.m_pBattle[nAttackerIndex].nAniNo;

		return pSpr.pSprAni[nAniNo].pEffectGroup[pFrameInfo.nAniFrame];
	}

	/// <summary>
	/// Turns the wing effect on or off for the next draws of pSpr; callers clear bDraw after.
	/// </summary>
	public void SetCostumeEffect(CSprite pSpr, int nWing, int nAngle, bool bDraw)
	{
		pSpr.pCostumeEffect.nWing = nWing;
		pSpr.pCostumeEffect.nDir = Util.Get_AngleToDir(nAngle);
		pSpr.pCostumeEffect.bDraw = bDraw && nWing >= 0;
	}

	//=================================================================
	//	고정 프레임 출력
	//=================================================================
	public void Sprite_draw(CSprite pSpr, CSprite pEffectSpr, int nAniNo, int nFrame, int nPosX, int nPosY, int nAlpha = Graphics.ALPHA_NORMAL)
	{
		_Sprite_Draw(pSpr, pEffectSpr, nAniNo, nFrame, nPosX, nPosY, nAlpha);
	}

	/// <summary>
	/// Draws only the part of the frame left of its left edge plus nWidth (gauges). Callers pass
	/// nClipKind 1, which keeps the left side.
	/// </summary>
	public void Sprite_Clipdraw(CSprite pSpr, int nAniNo, int nFrame, int nPosX, int nPosY, int nWidth, int nClipKind)
	{
		CSprAni pSprAni = GetSpriteAni(pSpr, nAniNo);
		if(pSprAni == null)
			return;

		nFrame = Util.MIN(nFrame, pSprAni.nCnt - 1);
		m_rtClip.left = nPosX + pSprAni.nPosX[nFrame] + pSprAni.pRect[nFrame].left;
		m_rtClip.right = m_rtClip.left + nWidth;
		_Multi_Draw(pSpr, pSprAni, nFrame, nPosX, nPosY, Graphics.ALPHA_NORMAL, m_rtClip);
	}

	/// <summary>
	/// Turned nAngle degrees around (nPosX, nPosY).
	/// </summary>
	public void RotateSprite_draw(CSprite pSpr, int nAniNo, int nFrame, int nPosX, int nPosY, int nAngle)
	{
		cGraphics.SetDrawInfo(cGraphics.m_pOutsideInfoMode, nAngle, GameGlobal.CLEAR, nPosX, nPosY);
		_Sprite_Draw(pSpr, null, nAniNo, nFrame, nPosX, nPosY, Graphics.ALPHA_NORMAL);
		cGraphics.DrawInfo_Init(cGraphics.m_pOutsideInfoMode);
	}

	/// <summary>
	/// The wing effect layer, in screen blend.
	/// </summary>
	public void CostumeSprite_draw(CSprite pSpr, int nAniNo, int nFrame, int nPosX, int nPosY)
	{
		cGraphics.m_pOutsideInfoMode.nBlend = Graphics.BLEND_SCREEN;
		_Sprite_Draw(pSpr, null, nAniNo, nFrame, nPosX, nPosY, Graphics.ALPHA_NORMAL);
		cGraphics.DrawInfo_Init(cGraphics.m_pOutsideInfoMode);
	}

	//=================================================================
	//	애니메이션 출력
	//=================================================================
	/// <summary>
	/// Draws the current frame and moves pFrameInfo one tick on. After the last frame, nRepeat 1
	/// starts again, 2 holds the last frame and 0 leaves nAniFrame at nCnt (the caller ends the
	/// animation; until then the last frame is drawn).
	/// </summary>
	public void Sprite_drawAni(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat = 1)
	{
		_Ani_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, Graphics.ALPHA_NORMAL);
	}

	/// <summary>
	/// ptCurPos is how far the object has already moved by the animation's own frame moves; the
	/// frame positions include those moves, so it is taken off.
	/// </summary>
	public void Sprite_drawAni(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, CPoint ptCurPos)
	{
		_Ani_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo, nPosX - ptCurPos.x, nPosY - ptCurPos.y, nRepeat, Graphics.ALPHA_NORMAL);
	}

	public void Sprite_drawAni_Alpha(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, int nAlpha)
	{
		_Ani_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, nAlpha);
	}

	public void Sprite_drawAni_Screen(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, int nAlpha)
	{
		cGraphics.m_pOutsideInfoMode.nBlend = Graphics.BLEND_SCREEN;
		_Ani_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, nAlpha);
		cGraphics.DrawInfo_Init(cGraphics.m_pOutsideInfoMode);
	}

	/// <summary>
	/// Scaled nZoom percent around (nPosX, nPosY).
	/// </summary>
	public void Sprite_drawAni_Zoom(CSprite pSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, int nZoom)
	{
		cGraphics.Set_ZoomEffect(Graphics.EFFECT_ZOOM_ALPHA, nPosX, nPosY, Graphics.ZOOM_KIND_CENTER, nZoom, nZoom, Graphics.ALPHA_NORMAL);
		_Ani_Draw(pSpr, null, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, Graphics.ALPHA_NORMAL);
		cGraphics.ZoomEffect_Init();
	}

	public void RotateSprite_drawAni(CSprite pSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, int nAngle)
	{
		cGraphics.SetDrawInfo(cGraphics.m_pOutsideInfoMode, nAngle, GameGlobal.CLEAR, nPosX, nPosY);
		_Ani_Draw(pSpr, null, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, Graphics.ALPHA_NORMAL);
		cGraphics.DrawInfo_Init(cGraphics.m_pOutsideInfoMode);
	}

	public void CostumeSprite_drawAni(CSprite pSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat)
	{
		cGraphics.m_pOutsideInfoMode.nBlend = Graphics.BLEND_SCREEN;
		_Ani_Draw(pSpr, null, nAniNo, pFrameInfo, nPosX, nPosY, nRepeat, Graphics.ALPHA_NORMAL);
		cGraphics.DrawInfo_Init(cGraphics.m_pOutsideInfoMode);
	}

	/// <summary>
	/// An object under a script. Outside a scripted action it loops; in one it follows the
	/// script's repeat, and with a stop frame set (and no loop) it stays on that frame. A warp
	/// fades the object in over nWarpFrame ticks.
	/// </summary>
	public void ScriptSprite_drawAni(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, CScriptObj pScpObj)
	{
		CSprAni pSprAni = GetSpriteAni(pSpr, nAniNo);
		if(pSprAni == null)
			return;

		int nAlpha = Graphics.ALPHA_NORMAL;
		if(pScpObj.bWarp)
		{
			// 8 ticks left draws 0, 4 left draws 50.
			nAlpha = (8 - pScpObj.nWarpFrame) * 100 / 8;
			if(--pScpObj.nWarpFrame <= 0)
				pScpObj.bWarp = false;
		}

		_Sprite_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo.nAniFrame, nPosX, nPosY, nAlpha);

		if(!pScpObj.bAct)
		{
			_NextFrame(pSprAni, pFrameInfo, 1);
			return;
		}

		if(pScpObj.nRepeat != 1 && pScpObj.nStopFrame >= 0 && pFrameInfo.nAniFrame >= pScpObj.nStopFrame)
		{
			Util.SetFrameInfo(pFrameInfo, pScpObj.nStopFrame);
			return;
		}
		_NextFrame(pSprAni, pFrameInfo, pScpObj.nRepeat);
	}

	//=================================================================
	//	내부 출력
	//=================================================================
	void _Ani_Draw(CSprite pSpr, CSprite pEffectSpr, int nAniNo, CFrameInfo pFrameInfo, int nPosX, int nPosY, int nRepeat, int nAlpha)
	{
		// A frame of -1 is an animation switched off (HeroEffect_Init): nothing is drawn or advanced.
		CSprAni pSprAni = GetSpriteAni(pSpr, nAniNo);
		if(pSprAni == null || pFrameInfo.nAniFrame < 0)
			return;

		// The end (nAniFrame at nCnt) stays until the next draw, so the owner's process sees a
		// looping animation end too (Monster._Object_Proc leaves idle there).
		_Rewind(pSprAni, pFrameInfo, nRepeat);
		_Sprite_Draw(pSpr, pEffectSpr, nAniNo, pFrameInfo.nAniFrame, nPosX, nPosY, nAlpha);
		Sprite_SetAniInfo(pSprAni, pFrameInfo);
	}

	void _NextFrame(CSprAni pSprAni, CFrameInfo pFrameInfo, int nRepeat)
	{
		Sprite_SetAniInfo(pSprAni, pFrameInfo);
		_Rewind(pSprAni, pFrameInfo, nRepeat);
	}

	/// <summary>
	/// Past the last frame a looping animation (1) starts again and a held one (2) stays on its
	/// last frame.
	/// </summary>
	void _Rewind(CSprAni pSprAni, CFrameInfo pFrameInfo, int nRepeat)
	{
		if(pFrameInfo.nAniFrame < pSprAni.nCnt)
			return;

		if(nRepeat == 1)
		{
			// Only the frame counters restart; the casting state of pFrameInfo is kept.
			pFrameInfo.nAniFrame = 0;
			pFrameInfo.nCurGroupIndex = 0;
			pFrameInfo.nRepeatCount = 0;
			pFrameInfo.nGroupCount = 0;
		}
		else if(nRepeat == 2)
		{
			pFrameInfo.nAniFrame = pSprAni.nCnt - 1;
		}
	}

	/// <summary>
	/// Frame nFrame (past the end: the last frame) with its back effects under it, its front
	/// effects over it and, when on, the wing effect.
	/// </summary>
	void _Sprite_Draw(CSprite pSpr, CSprite pEffectSpr, int nAniNo, int nFrame, int nPosX, int nPosY, int nAlpha)
	{
		CSprAni pSprAni = GetSpriteAni(pSpr, nAniNo);
		if(pSprAni == null || nFrame < 0)
			return;

		nFrame = Util.MIN(nFrame, pSprAni.nCnt - 1);

		CEffectGroup pEffectGroup = pSprAni.pEffectGroup[nFrame];
		if(pEffectSpr != null)
			_Effect_Draw(pEffectSpr, pEffectGroup, 0, pEffectGroup.nBackCount, nPosX, nPosY, nAlpha);

		if(_IsDrawBody())
			_Multi_Draw(pSpr, pSprAni, nFrame, nPosX, nPosY, nAlpha, null);

		if(pEffectSpr != null)
			_Effect_Draw(pEffectSpr, pEffectGroup, pEffectGroup.nBackCount, pEffectGroup.nBackCount + pEffectGroup.nFrontCount, nPosX, nPosY, nAlpha);

		CCostumeEffect pCostume = pSpr.pCostumeEffect;
		if(pCostume.bDraw && _IsDrawCostume())
		{
			// Two layers per direction: 2 * dir is drawn on the frame of the animated 2 * dir + 1.
			CSprite pWingSpr = SelectEffect.Instance.Get_SelectSprite(SelectEffect.SELECTSPRITE_KIND_WING + pCostume.nWing);
			int nWingAni = pCostume.nDir << 1;
			m_bCostumeDraw = true;
			CostumeSprite_draw(pWingSpr, nWingAni, pCostume.pWingFrameInfo.nAniFrame, nPosX, nPosY);
			CostumeSprite_drawAni(pWingSpr, nWingAni + 1, pCostume.pWingFrameInfo, nPosX, nPosY, 1);
			m_bCostumeDraw = false;
		}
	}

	/// <summary>
	/// Effects nStart to nEnd - 1 of the group; shot markers (nShoot) only place projectiles and
	/// are not drawn.
	/// </summary>
	void _Effect_Draw(CSprite pEffectSpr, CEffectGroup pEffectGroup, int nStart, int nEnd, int nPosX, int nPosY, int nAlpha)
	{
		for(int i = nStart; i < nEnd; i++)
		{
			CEffectInfo pEffect = pEffectGroup.pEffectInfo[i];
			if(pEffect.nShoot != 0)
				continue;

			_Sprite_Draw(pEffectSpr, null, pEffect.nAniNo, pEffect.nFrame, nPosX + pEffect.ptPos.x, nPosY + pEffect.ptPos.y, nAlpha);
		}
	}

	/// <summary>
	/// The parts of the frame's multi sprite. A part's offset is mirrored when the frame is
	/// flipped. With rtClip, parts are cut at rtClip.right.
	/// </summary>
	void _Multi_Draw(CSprite pSpr, CSprAni pSprAni, int nFrame, int nPosX, int nPosY, int nAlpha, CRect rtClip)
	{
		int nMulti = pSprAni.nIndex[nFrame];
		if(pSpr.pMSpr == null || nMulti < 0 || nMulti >= pSpr.nMulti)
			return;

		CMultiSpr pMulti = pSpr.pMSpr[nMulti];
		CInfoMode pAniMode = pSprAni.pInfoMode[nFrame];
		CInfoMode pInfoMode = cGraphics.m_pInfoMode;
		int nX = nPosX + pSprAni.nPosX[nFrame];
		int nY = nPosY + pSprAni.nPosY[nFrame];

		for(int j = 0; j < pMulti.nCnt; j++)
		{
			CSingleSpr pSingle = pSpr.pSSpr[pMulti.nIndex[j]];
			if(pSingle.nIndex >= pSpr.pImg.Length || !_IsDrawImage(pSingle.nIndex))
				continue;

			CImage pImg = pSpr.pImg[pSingle.nIndex];
			if(pImg == null || pImg.texture == null)
				continue;

			cGraphics.SetDrawInfo(pInfoMode, pAniMode, pMulti.pInfoMode[j], nAlpha);

			int nPartX = pMulti.nPosX[j];
			if(pAniMode.nFlip != Graphics.FLIP_NONE)
			{
				// Mirrored around the frame origin: a part at 10 with width 30 goes to -40.
				nPartX = -nPartX - (pSingle.nSingleW * pInfoMode.nZoomX / 100);
			}
			Util.SetRect(pInfoMode.vert, nX, nY, nPartX, pMulti.nPosY[j], pSingle.nSingleW, pSingle.nSingleH, pInfoMode);
			// Pixels first; Set_ZoomEffect or the line below turns them into 0..1.
			Util.SetImgRectF(pInfoMode.tex, pSingle.nStX, pSingle.nStY, pSingle.nSingleW, pSingle.nSingleH);

			if(rtClip != null)
			{
				if(pInfoMode.vert.left >= rtClip.right)
				{
					cGraphics.DrawInfo_Init(pInfoMode);
					continue;
				}
				if(pInfoMode.vert.right > rtClip.right)
				{
					// The texture is cut in the same share: half the width keeps half the image.
					float fShare = (rtClip.right - pInfoMode.vert.left) / (pInfoMode.vert.right - pInfoMode.vert.left);
					pInfoMode.tex.right = pInfoMode.tex.left + (pInfoMode.tex.right - pInfoMode.tex.left) * fShare;
					pInfoMode.vert.right = rtClip.right;
				}
			}

			if(cGraphics.m_pZoomEffect.nEffect != GameGlobal.CLEAR)
			{
				cGraphics.Set_ZoomEffect(pInfoMode.tex, pInfoMode.vert, pImg.nWidth, pImg.nHeight);
			}
			else
			{
				Util.SetImgRectF(pInfoMode.tex, pInfoMode.tex, pImg.nWidth, pImg.nHeight);
			}

			if(pInfoMode.nRotate != Graphics.ROTATE_NONE)
			{
				cGraphics.SetRotate(pImg.texture, pInfoMode);
			}
			else
			{
				cGraphics.DrawClipImage(pImg.texture, pInfoMode.tex, pInfoMode.vert, pInfoMode);
			}
		}
	}

	// Menu character views draw the weapon image (slot 1), the rest of the body, or the wing
	// effect alone into separate raw images.
	bool _IsDrawImage(int nImage)
	{
		int nDrawIndex = cGraphics.m_nMenuCharDrawIndex;
		if(nDrawIndex == Graphics.MENUCHAR_DRAWINDEX_WEAPON)	return nImage == 1;
		if(nDrawIndex == Graphics.MENUCHAR_DRAWINDEX_CHAR)		return nImage != 1;
		return true;
	}

	// The wing effect view draws only the wing effect layers.
	bool _IsDrawBody()
	{
		return m_bCostumeDraw || cGraphics.m_nMenuCharDrawIndex != Graphics.MENUCHAR_DRAWINDEX_WINGEFFECT;
	}

	bool _IsDrawCostume()
	{
		int nDrawIndex = cGraphics.m_nMenuCharDrawIndex;
		return nDrawIndex == Graphics.MENUCHAR_DRAWINDEX_ALL || nDrawIndex == Graphics.MENUCHAR_DRAWINDEX_WINGEFFECT;
	}
}
