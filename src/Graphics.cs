/*
 * Draws textured quads through a single shared ForceSprite, using one of several CInfoMode records
 * that describe flip, rotation, zoom, alpha and blend for the next draw. Callers fill a record
 * with SetDrawInfo, SetRotate or Set_ZoomEffect, then call DrawClipImage, which culls the quad,
 * pushes vertices, UVs and a shader to the sprite, and resets the record so every setting lasts
 * for one draw only. m_pOutsideInfoMode is never consumed by a draw; its non-CLEAR blend, rotation
 * and pivot override values combined in SetDrawInfo and SetRotate. Initialize must run before any
 * draw, because it fetches the sprite and shaders and fills the full-screen rectangles.
 */
using UnityEngine;
using AssetBundles;

public class Graphics
{
	public const int FLIP_NONE      = 0;
	public const int FLIP_MIRROR    = 1;
	
	public const int ROTATE_NONE    = 0;
	
	public const int BLEND_NORMAL   = 0;
	public const int BLEND_SCREEN   = 1;
	public const int BLEND_DODGE    = 2;
	public const int BLEND_WHITE    = 3;
	public const int BLEND_BLACK    = 4;
	public const int BLEND_RED      = 5;
	public const int BLEND_AREA     = 100;
	public const int BLEND_WAY      = 101;
	
	public const int EFFECT_ZOOM_ALPHA         = 200;
	public const int EFFECT_ZOOM_ALPHA_SHADOW  = 201;
	
	public const int ZOOM_KIND_CENTER       = 0;
	public const int ZOOM_KIND_LEFTTOP      = 1;
	public const int ZOOM_KIND_LEFTBOTTOM   = 2;
	public const int ZOOM_KIND_RIGHTTOP     = 3;
	public const int ZOOM_KIND_RIGHTBOTTOM  = 4;

	/// <summary>
	/// Alpha and zoom are percentages, so 100 means unchanged; SetEffect and Set_ZoomEffect compare
	/// against these exact values.
	/// </summary>
	public const int ALPHA_NORMAL   = 100;
	public const int ZOOM_NORMAL    = 100;
	
	public const int ZOOM_BUFF      = 50;
	
	public const int LONGPRESS_TIME   = 1000;
	
	/// <summary>
	/// Four corners of one quad, filled in the order bottom-left, bottom-right, top-left, top-right
	/// by SetVertexBuffer and SetTextureBuffer.
	/// </summary>
	private const int VERTEX_SIZE                  = 4;
	private const int TEXTURE_SIZE                 = 4;

	public const int RENDER_TEXTURE_NONE = 1;
	
	public const int MENUCHAR_DRAWINDEX_ALL    = 0;
	public const int MENUCHAR_DRAWINDEX_WEAPON = 1;
	public const int MENUCHAR_DRAWINDEX_WINGEFFECT = 2;
	public const int MENUCHAR_DRAWINDEX_CHAR = 3;
	
	public int RenderTexture;
	public int m_nMenuCharDrawIndex;
	public CInfoMode m_pInfoMode = new CInfoMode();
	public CInfoMode m_pCostumeInfoMode = new CInfoMode();
	public CInfoMode m_pOutsideInfoMode = new CInfoMode();
	public CZoomEffect m_pZoomEffect = new CZoomEffect();

	public static Shader m_pBasicShader;
	public static Shader m_pBasicShader2;
	public static Shader m_pScreenShader;
	public static Shader m_pScreenShader2;
	
	/// <summary>
	/// Created lazily by Instance; the constructor does nothing, so the instance is unusable until
	/// Initialize runs.
	/// </summary>
	static Graphics _instance = null;
	
	Util cUtil = null;
	ForceSprite cSprite = null;
	
	CImage pBlackImg = new CImage();
	CImage pWhiteImg = new CImage();

	int[] _pIndices = new int[]{ 0,3,1,2,3,0 };

	/// <summary>
	/// Scratch arrays reused by every draw and handed to the sprite each time; their contents are
	/// overwritten on the next call.
	/// </summary>
	Vector3[] _pVertices = new Vector3[VERTEX_SIZE];
	Vector2[] _pTexture = new Vector2[TEXTURE_SIZE];


	int nDrawDepth = 0;
	
	Texture BeforeTexture = null;

	public Graphics()
	{
		
	}
	
	public static Graphics Instance 
	{ 
		get 
		{
			if(_instance == null)
			{
				_instance = new Graphics();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Order matters: cSprite must be set before any draw, and texAlpha/vertAlpha describe the
	/// whole texture stretched over the 1100x660 screen used by the black and white fills.
	/// </summary>
	public void Initialize()
	{
		cUtil = Util.Instance;
		cSprite = ForceSprite.Instance;
		
		DrawInfo_Init(m_pInfoMode);
		DrawInfo_Init(m_pCostumeInfoMode);
		DrawInfo_Init(m_pOutsideInfoMode);
		ZoomEffect_Init();
		
		Util.SetRect(texAlpha, 0, 1, 0, 1);
		Util.SetRect(vertAlpha, 0, 0, 1100, 660);
		
		m_pBasicShader = Shader.Find(( "Custom/NormalBlend" ));
		m_pBasicShader2 = Shader.Find(( "Custom/NormalBlendAlpha" ));
		m_pScreenShader = Shader.Find(( "Custom/ScreenBlend" ));
		m_pScreenShader2 = Shader.Find(( "Custom/ScreenBlendAlpha" ));

		RenderTexture = RENDER_TEXTURE_NONE;
		m_nMenuCharDrawIndex = MENUCHAR_DRAWINDEX_ALL;
	}
	
	public void EtcTextureLoad()
	{
		TextureLoader.Load(pBlackImg, Bundles.Name(Bundles.TYPE.EFFECT), "black");
		TextureLoader.Load(pWhiteImg, Bundles.Name(Bundles.TYPE.EFFECT), "white");
	}

	/// <summary>
	/// Restores neutral settings; DrawClipImage calls this after every draw or skipped draw, so
	/// settings never leak into the next image.
	/// </summary>
	public void DrawInfo_Init(CInfoMode pInfoMode)
	{
		pInfoMode.nFlip = GameGlobal.CLEAR;
		pInfoMode.nRotate = GameGlobal.CLEAR;
		pInfoMode.nZoomX = 100;
		pInfoMode.nZoomY = 100;
		pInfoMode.nAlpha = 100;
		pInfoMode.nBlend = BLEND_NORMAL;
		pInfoMode.nMultiFlip = GameGlobal.CLEAR;
		pInfoMode.nAniFlip = GameGlobal.CLEAR;
		Util.SetPoint(pInfoMode.ptRotate, GameGlobal.CLEAR, GameGlobal.CLEAR);
	}

	public void SetDrawInfo(CInfoMode pInfoMode, CInfoMode pInfoMode2)
	{
		pInfoMode.nFlip = pInfoMode2.nFlip;
		pInfoMode.nRotate = pInfoMode2.nRotate;
		pInfoMode.nZoomX = pInfoMode2.nZoomX;
		pInfoMode.nZoomY = pInfoMode2.nZoomY;
		pInfoMode.nAlpha = pInfoMode2.nAlpha;
		pInfoMode.nBlend = pInfoMode2.nBlend;
		pInfoMode.nMultiFlip = pInfoMode2.nMultiFlip;
		pInfoMode.nAniFlip = pInfoMode2.nAniFlip;
		pInfoMode.nMultiRotate = pInfoMode2.nMultiRotate;
		pInfoMode.nAniRotate = pInfoMode2.nAniRotate;
		Util.SetPoint(pInfoMode.ptAni, pInfoMode2.ptAni);
		Util.SetPoint(pInfoMode.ptMulti, pInfoMode2.ptMulti);
		Util.SetPoint(pInfoMode.ptRotate, pInfoMode2.ptRotate);
		Util.SetRectF(pInfoMode.tex, pInfoMode2.tex);
		Util.SetRect(pInfoMode.vert, pInfoMode2.vert);
	}

	public void SetDrawInfo(CInfoMode pInfoMode, int nRotate, int nBlend, int nPosX = 0, int nPosY = 0)
	{
		pInfoMode.nRotate = nRotate;
		pInfoMode.nBlend = nBlend;
		// The y pivot is negated to match the flipped screen y used by SetVertexBuffer.
		Util.SetPoint(pInfoMode.ptRotate, nPosX, -nPosY);
	}

	public void SetDrawInfo(CInfoMode pInfoMode, int nFlip, int nRotate, int nZoomX, int nZoomY, int nAlpha, int nBlend)
	{
		pInfoMode.nFlip = nFlip;
		pInfoMode.nRotate = nRotate;
		pInfoMode.nZoomX = nZoomX;
		pInfoMode.nZoomY = nZoomY;
		pInfoMode.nAlpha = nAlpha;
		pInfoMode.nBlend = nBlend;
	}

	/// <summary>
	/// Combines animation and multi-file settings: flips cancel by XOR, zooms multiply as
	/// percentages (50 * 200 / 100 = 100), and alpha multiplies three percentages (80 * 50 * 100 /
	/// 10000 = 40).
	/// </summary>
	public void SetDrawInfo(CInfoMode pInfoMode, CInfoMode pInfoModeAni, CInfoMode pInfoModeMulti, int nAlpha)
	{
		//좌우반전
		pInfoMode.nFlip = pInfoModeAni.nFlip ^ pInfoModeMulti.nFlip;

		//애니메이션 * 멀티파일 확대 비율의 곱하기
		pInfoMode.nZoomX = (pInfoModeAni.nZoomX * pInfoModeMulti.nZoomX) / 100;
		pInfoMode.nZoomY = (pInfoModeAni.nZoomY * pInfoModeMulti.nZoomY) / 100;

		//애니메이션 * 멀티파일 투명도의 곱하기
		if (pInfoModeMulti.nBlend == Graphics.BLEND_AREA || pInfoModeMulti.nBlend == Graphics.BLEND_WAY)
		{
			// For area and way blends the multi-file alpha is ignored and the blend is cleared, so
			// the image draws with the default shader choice.
			pInfoMode.nAlpha = pInfoModeAni.nAlpha * nAlpha / 100;
			pInfoMode.nBlend = GameGlobal.CLEAR;
		}
		else
		{
			pInfoMode.nAlpha = (pInfoModeAni.nAlpha * pInfoModeMulti.nAlpha * nAlpha) / 10000;
			pInfoMode.nBlend = pInfoModeMulti.nBlend;
		}

		//회전정도
		pInfoMode.nMultiFlip = pInfoModeMulti.nFlip;
		pInfoMode.nAniFlip = pInfoModeAni.nFlip;
		// Rotations are negated when the animation is mirrored, so a mirrored frame turns the
		// opposite way.
		if(pInfoMode.nAniFlip == FLIP_NONE)
		{
			pInfoMode.nAniRotate = pInfoModeAni.nRotate;
			pInfoMode.nMultiRotate = pInfoModeMulti.nRotate;
		}
		else
		{
			pInfoMode.nAniRotate = -pInfoModeAni.nRotate;
			pInfoMode.nMultiRotate = -pInfoModeMulti.nRotate;
		}
		pInfoMode.nRotate = pInfoMode.nAniRotate + pInfoMode.nMultiRotate;
		
		//Outside
		if(m_pOutsideInfoMode.nBlend != GameGlobal.CLEAR)
		{
			pInfoMode.nBlend = m_pOutsideInfoMode.nBlend;
		}
		if(m_pOutsideInfoMode.nRotate != GameGlobal.CLEAR)
		{
			pInfoMode.nRotate = pInfoMode.nAniRotate = m_pOutsideInfoMode.nRotate;
		}
	}

	public void SetRotate(Texture texture, CInfoMode pInfoMode)
	{	
		CRect texPos = pInfoMode.tex;
		CRect vertPos = pInfoMode.vert;
		CPoint ptRotate = m_pOutsideInfoMode.ptRotate;
		// With no outside pivot, the image turns about its bottom-left corner, or its bottom-right
		// corner when the animation is mirrored.
		if(ptRotate.x == 0 && ptRotate.y == 0)
		{
			if(pInfoMode.nAniFlip == Graphics.FLIP_NONE) { Util.SetPoint(pInfoMode.ptRotate, (int)vertPos.left, (int)(-vertPos.bottom)); }
			else { Util.SetPoint(pInfoMode.ptRotate, (int)vertPos.right,(int)(-vertPos.bottom)); }
		}
		else
		{
			Util.SetPoint(pInfoMode.ptRotate, ptRotate);
		}
		DrawClipImage(texture, texPos, vertPos, pInfoMode);
	}

	public void Rotate_DrawClipImage(Texture texture, CRect tex, CRect vert, int nRotate)
	{
		m_pInfoMode.nRotate = nRotate;
		// Pivot is the centre of vert: for left 0, right 100, top 0, bottom 60 it is (50, -30);
		// the shift rounds odd negative sums down.
		Util.SetPoint(m_pInfoMode.ptRotate, (int)(vert.left + vert.right) >> 1, (int)(-(vert.bottom + vert.top)) >> 1);
		DrawClipImage(texture, tex, vert, m_pInfoMode);
	}

	public bool GetDrawCheck(CRect vert, CInfoMode pInfoMode)
	{
		// Rotated images and any non-CLEAR camera always draw because their final screen position
		// is not known here.
		if(pInfoMode.nRotate != 0 || RenderManager.CAMERA_NO != GameGlobal.CLEAR) { return true; }
		
		// Otherwise a quad lying wholly outside the 1100x660 screen is culled; left -50 and right
		// -10 gives a maximum below 0, so it returns false.
		if(Util.MIN(vert.left, vert.right) > 1100 || Util.MAX(vert.left, vert.right) < 0 || 
			Util.MIN(vert.top, vert.bottom) > 660 || Util.MAX(vert.top, vert.bottom) < 0)
		{
			return false;
		}
		
		return true;
	}
	
	public void DrawClipImage(Texture texture, CRect src, CRect dst)
	{		
		DrawClipImage(texture, src, dst, m_pInfoMode);
	}
	
	/// <summary>
	/// Steps run in a fixed order: bind the texture, set vertices, set UVs, pick the shader, then
	/// reset pInfoMode.
	/// </summary>
	public void DrawClipImage(Texture texture, CRect tex, CRect vert, CInfoMode pInfoMode)
	{
		//image 없을 경우도 체크해줌.. 
		if(texture == null || !GetDrawCheck(vert, pInfoMode))
		{
			DrawInfo_Init(pInfoMode);
			return;
		}
		
		// CharSelectMenu4 의 Draw를 막기위한 구간   /  uGUI 에서 uGUI용 Blend를 하지 않을 경우 
		if (RenderManager.IsNormalRawImage() && pInfoMode.nBlend == Graphics.BLEND_SCREEN)  
		{
			DrawInfo_Init(pInfoMode);
			return;
		}
		
		cSprite.SetSpriteObj(texture, pInfoMode);
		SetVertexBuffer(vert, pInfoMode);
		SetTextureBuffer(tex, pInfoMode);
		SetEffect(pInfoMode);
		DrawInfo_Init(pInfoMode);
	}

	public void SetVertexBuffer(CRect vert, CInfoMode pInfoMode)
	{
		// Screen y grows downward, so y is negated; bottom rows come first to match the corner
		// order.
		_pVertices[0] = new Vector3(vert.left, -vert.bottom);
		_pVertices[1] = new Vector3(vert.right, -vert.bottom);
		_pVertices[2] = new Vector3(vert.left, -vert.top);
		_pVertices[3] = new Vector3(vert.right, -vert.top);

		cSprite.SetMesh(_pVertices);
	}

	void SetTextureBuffer(CRect tex, CInfoMode pInfoMode)
	{		
		// V is stored as 1 minus the coordinate because the rect is top-down; any flip value other
		// than FLIP_NONE swaps left and right U to mirror.
		if(pInfoMode.nFlip == Graphics.FLIP_NONE)
		{
			_pTexture[0] = new Vector2(tex.left, 1 - tex.bottom);
			_pTexture[1] = new Vector2(tex.right, 1 - tex.bottom);
			_pTexture[2] = new Vector2(tex.left, 1 - tex.top);
			_pTexture[3] = new Vector2(tex.right, 1 - tex.top);			
		}
		else
		{
			_pTexture[0] = new Vector2(tex.right, 1 - tex.bottom);
			_pTexture[1] = new Vector2(tex.left, 1 - tex.bottom);
			_pTexture[2] = new Vector2(tex.right, 1 - tex.top);
			_pTexture[3] = new Vector2(tex.left, 1 - tex.top);			
		}
		cSprite.SetMesh(_pTexture);
	}

	void SetEffect(CInfoMode pInfoMode)
	{
		switch(pInfoMode.nBlend)
		{
			// Every blend except BLEND_SCREEN, including area, way and the zoom shadow value, uses
			// the normal shaders; the alpha variant is chosen whenever alpha is not exactly 100.
			default:
				if(pInfoMode.nAlpha == ALPHA_NORMAL)
				{
					_SetShader(m_pBasicShader, pInfoMode);
				}
				else
				{
					_SetShader(m_pBasicShader2, pInfoMode);
				}
				break;
			case BLEND_SCREEN:
				if(pInfoMode.nAlpha == ALPHA_NORMAL)
				{
					_SetShader(m_pScreenShader, pInfoMode);
				}
				else
				{
					_SetShader(m_pScreenShader2, pInfoMode);
				}
				break;
		}
	}
	
	void _SetShader(Shader shader, CInfoMode pInfoMode)
	{
		cSprite.SetShader(shader, pInfoMode);
	}
	
	/// <summary>
	/// Alpha is written to m_pInfoMode and cleared again by the draw, so it applies to this fill
	/// only.
	/// </summary>
	public void BlackImg_Draw(int nAlpha)
	{
		m_pInfoMode.nAlpha = nAlpha;
		DrawClipImage(pBlackImg.texture, texAlpha, vertAlpha);
	}
	
	public void WhiteImg_Draw(int nAlpha)
	{
		m_pInfoMode.nAlpha = nAlpha;
		DrawClipImage(pWhiteImg.texture, texAlpha, vertAlpha);
	}
	
	public void Set_ZoomEffect(int nEffect, int nPosX, int nPosY, int nZoomKind, int nZoomX, int nZoomY, int nAlpha)
	{
		// When zoom and alpha are all normal nothing is stored, so earlier effect values remain
		// until ZoomEffect_Init.
		if(nZoomX != ZOOM_NORMAL || nZoomY != ZOOM_NORMAL || nAlpha != ALPHA_NORMAL)
		{
			m_pZoomEffect.nEffect = nEffect;
			m_pZoomEffect.ptPos.x = nPosX;
			m_pZoomEffect.ptPos.y = nPosY;
			m_pZoomEffect.nZoomKind = nZoomKind;
			m_pZoomEffect.nZoomX = nZoomX;
			m_pZoomEffect.nZoomY = nZoomY;
			m_pZoomEffect.nAlpha = nAlpha;
		}
	}
	
	/// <summary>
	/// Scratch rects shared by the zoom overload below, reused on each call.
	/// </summary>
	CRect texPos = new CRect();
	CRect vertPos = new CRect();
	
	/// <summary>
	/// Changes the caller's vert and tex in place: vert is zoomed around ptPos as nZoomKind
	/// selects, and tex is rebuilt from the old texture rect and the image size. It also writes
	/// blend and alpha into m_pInfoMode, so it must precede the matching DrawClipImage.
	/// </summary>
	public void Set_ZoomEffect(CRect tex, CRect vert, int nImgWidth, int nImgHeight)
	{
		CZoomEffect pZoomEffect = m_pZoomEffect;
		Util.SetRect(vertPos, vert);
		Util.SetRectF(texPos, tex);
		Util.SetRectZoom(pZoomEffect.ptPos, vertPos, m_pZoomEffect.nZoomKind, pZoomEffect.nZoomX, pZoomEffect.nZoomY);
		Util.SetRect(vert, vertPos);
		Util.SetImgRectF(tex, texPos, nImgWidth, nImgHeight);
		if(pZoomEffect.nEffect == EFFECT_ZOOM_ALPHA_SHADOW) { m_pInfoMode.nBlend = EFFECT_ZOOM_ALPHA_SHADOW; }
		if(pZoomEffect.nAlpha != ALPHA_NORMAL) { m_pInfoMode.nAlpha = pZoomEffect.nAlpha; }
	}
	
	CRect texAlpha = new CRect();
	CRect vertAlpha = new CRect();
	
	/// <summary>
	/// Neutral state: 100 percent zoom and alpha, centre anchor, no effect.
	/// </summary>
	public void ZoomEffect_Init()
	{
		m_pZoomEffect.nEffect = GameGlobal.CLEAR;
		m_pZoomEffect.ptPos.x = GameGlobal.CLEAR;
		m_pZoomEffect.ptPos.y = GameGlobal.CLEAR;
		m_pZoomEffect.nZoomKind = ZOOM_KIND_CENTER;
		m_pZoomEffect.nZoomX = ZOOM_NORMAL;
		m_pZoomEffect.nZoomY = ZOOM_NORMAL;
		m_pZoomEffect.nAlpha = ALPHA_NORMAL;
	}
	
	public void SetMenuCharDrawIndex(int nDrawIndex)
	{
		m_nMenuCharDrawIndex = nDrawIndex;
	}
	

	//Effect 그리기
	public void Casting_Effect_Draw ( CCasting pCasting , CFrameInfo pFrameInfo , CFrameInfo pFrameInfo2 , int nHeight , int nPosX , int nPosY )
	{
		ForceText cForceText = ForceText.Instance;
		// Casting states other than 1 and 2 draw nothing.
		if (pCasting.nCastingState == 2)
		{
			cSprite.Sprite_drawAni( GameGlobal.m_pCommonSpr, null , 448, pFrameInfo2, nPosX, nPosY - (nHeight>>1), 0);
		}
		else if (pCasting.nCastingState == 1)
		{
			// Fill width comes from Util.GetClipValue with 70 and the current and maximum casting
			// values; the bar frame is drawn first and the clipped fill over it.
			int nWidth = Util.GetClipValue(70 , pCasting.nCurCasting,pCasting.nMaxCasting );
			cSprite.Sprite_drawAni( GameGlobal.m_pCommonSpr, null , 447, pFrameInfo, nPosX, nPosY - (nHeight>>1), 1);
			cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null , 4, 1, nPosX, nPosY);
			cSprite.Sprite_Clipdraw(GameGlobal.m_pWarSpr, 4, 0, nPosX, nPosY, nWidth, 1);
			cForceText.SetTextInfo ( DefineColor.WHITE , 12 );
			string szSkillName = DataUtil.GetText( pCasting.nSkillCode , GameGlobal.CLEAR , true);
			// Skill name is drawn 22 units from nPosY, anchored at its lower centre.
			cForceText.DrawText( szSkillName, nPosX, nPosY + 12 + 10 , TextAnchor.LowerCenter);
		}
	}
}
