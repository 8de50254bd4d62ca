/*
 * Plain data holders for sprite animation, effects, geometry and touch input, with no logic beyond
 * the CImage texture setter. Field initializers create the CFrameInfo, CPoint and CRect members,
 * so a newly constructed object never has them null and callers can write into them at once.
 * CSprite fields start null. CFrameInfo owns a CCasting in turn, so every object that holds frame
 * info also carries casting state.
 */
using UnityEngine;

public class CCostumeEffect  
{
	public int nWing;
	public int nDir;
	public bool bDraw;
	public CFrameInfo pWingFrameInfo = new CFrameInfo();
}

public class CDashEffect  
{
	public int nAniNo;
	public int nAniCnt;
	public CPoint ptPos = new CPoint();
	public int nFrame;
	public bool bEffect;
}

public class CEffect  
{
	public CSprite pSpr;
	public int nCode;
	public int nIndex;
	public int nLayer;
	public int nAniNo;
	public int nAniCnt;
	public int nRepeat;
	public int nStopFrame;
	public bool bEffect;
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CPoint ptPos = new CPoint();
	public CPoint ptMove = new CPoint();
}

public class CEffectInfo  
{
	// sprites in effects
	public int nAniNo;
	public int nFrame;
	public int nFixed;
	public int nLayer;
	public int nShoot;
	public CPoint ptPos = new CPoint();
}

public class CEmoticon  
{
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public int nRepeat;
	/// <summary>
	/// Starts at -1 instead of 0, so a new emoticon holds no animation number until one is
	/// assigned.
	/// </summary>
	public int nAni = -1;
}

public class CFrameInfo  
{
	public int nAniFrame;
	public int nCurGroupIndex;
	public int nRepeatCount;
	public int nGroupCount;
    /// <summary>
    /// Created with its owner, so each frame info carries its own casting state and never shares it
    /// with another.
    /// </summary>
    public CCasting pCasting = new CCasting();
}

public class CGroupFrame  
{
	public int nRepeatCount;
	public int nStartFrame;
	public int nEndFrame;
}

public class CInfoMode  
{
	public int nFlip; // 좌우반전
	public int nRotate;
	public int nZoomX; // 수평크기
	public int nZoomY; // 수직크기
	public int nAlpha;
	/// <summary>
	/// CInfoMode keeps separate texture and vertex rectangles, both as float edges.
	/// </summary>
	public CRect tex = new CRect();
	public CRect vert = new CRect();
	public int nBlend;
	public CPoint ptMulti = new CPoint();
	public int nMultiFlip;
	public int nAniFlip;
	public CPoint ptRotate = new CPoint();
	public int nMultiRotate;
	public int nAniRotate;

	public CPoint ptAni = new CPoint();
}

public class CImage  
{
	private Texture _Texture;
	
	/// <summary>
	/// Setting a texture also records its width and height. Assigning null keeps the previous
	/// nWidth and nHeight instead of zeroing them.
	/// </summary>
	public Texture texture
	{
		get
		{ 
			return _Texture;
		}
		set
		{ 
			_Texture = value; 

			if(_Texture != null)
			{
				this.nWidth = _Texture.width;
				this.nHeight = _Texture.height;
			}
		}
	}

    public string Key { get; set; }

    /// <summary>
    /// Filled in by the texture setter. Direct writes here can drift from the texture actually
    /// held.
    /// </summary>
    public int nWidth;
    public int nHeight;
}

public class CPortal  
{
	public CSprite pSpr;
	public int nKind;
	public int nState;
	public int nLinkMap;
	public int nLinkPortal;
	public CPoint ptPortal = new CPoint();
	public CPoint ptTile = new CPoint();
}

public class CMove  
{
	public CPoint ptBefore = new CPoint();
	public CPoint ptMove = new CPoint();
	public int nFrame;
}

public class CQuestState  
{
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public int nMainState;
}

/// <summary>
/// Uses float edges, unlike the integer coordinates of CPoint.
/// </summary>
public class CRect  
{
	public float left;
	public float right;
	public float top;
	public float bottom;
}

public class CPoint  
{
	public int x;
	public int y;
}

public class CShakeMap  
{
	public CPoint ptShake = new CPoint();
	public int nStrength;
	public int nFrame;
	public int nContinue;
}

public class CSortObj  
{
	public int nType;
	public int nTarget;
	public int nIndex;
	public CPoint ptObj = new CPoint();
}

public class CStateInfo  
{
	public int nPass;
	public int nGod;
	public int nSuper;
	public int nShake;
}

public class CTouchRect  
{
	public int nMode;
	public CRect rt = new CRect();
	public int nMove;
}

public class CZoomEffect  
{
	public int nEffect;
	public int nZoomKind;
	public int nZoomX;
	public int nZoomY;
	public int nAlpha;
	public CPoint ptPos = new CPoint();
}

public class CLoadEffect  
{
	public CSprite pSpr;
	public int nAniNo;
	public int nLoadFrame;
	public CFrameInfo pFrameInfo = new CFrameInfo();
}

public class CSkillEffect  
{
	public int nLayer;
	public int nZoom;
	public int nRepeat;
	public int nAniNo;
	public int nTime;
	public CPoint ptPos = new CPoint();
	public CFrameInfo pFrameInfo = new CFrameInfo();
}

public class CSuckEffect  
{
	public CSprite pSpr;
	public int nState;
	public int nAttacker;
	public int nAttackerIndex;
	public int nKind;
	public int nAniNo;
	public int nAngle;
	public int nTurnDir;
	public int nTurnSpeed;
	public int nTurnAngle;
	public float nMoveSpeed;
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CPoint ptCurPos = new CPoint();
}
