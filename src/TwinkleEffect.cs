/*
 * Produces a background sparkle effect: eleven fixed sparkle spots that reappear after random
 * delays, and up to five firework bursts at random points outside a central rectangle, all drawn
 * from one firework sprite (animation 1 for sparkles, 0 for bursts). The instance is built on
 * first access. LoadSprites must run before OnProcess or OnDraw, because it sets the frame counts,
 * and ReleaseSprites frees the texture. Each frame, OnProcess rewinds animations that have passed
 * their last frame and schedules new bursts, while OnDraw counts down sparkle delays and draws
 * everything offset by the origin it is given.
 */
using UnityEngine;

//*****************************************
//* TwinkleEffect
//* 변신중 배경 반짝거림 이펙트
//*****************************************
public class TwinkleEffect
{
	/// <summary>
	/// The count matches the eleven positions hard-coded in _Initilize.
	/// </summary>
	private const int MAX_TWINKLEOBJ_COUNT = 11;
	/// <summary>
	/// The number of burst slots that can show at once.
	/// </summary>
	private const int SQUIB_COUNT = 5;

	private static TwinkleEffect _instance;

    private Util cUtil;
	private ForceSprite	cSprite;
	private Graphics 	cGraphics;

	/// <summary>
	/// Last valid frame index of each animation, set in LoadSprites.
	/// </summary>
	private int nTwinkleAniCount;
	private int nSquibAniCount;
	/// <summary>
	/// Frames left until OnProcess tries to place a new burst.
	/// </summary>
	private int nSquibDelay;

    /// <summary>
    /// A point of (0, 0) marks a free burst slot, so a burst can never be placed exactly at the
    /// origin.
    /// </summary>
    private CPoint[] pSquibPoints = new CPoint[SQUIB_COUNT];
    private CFrameInfo[] pSquibFrameInfos = new CFrameInfo[SQUIB_COUNT];
    
	private TwinkleObject[]	pTwinkleObjects = new TwinkleObject[MAX_TWINKLEOBJ_COUNT];	// 총 갯수만큼

	/// <summary>
	/// Both parts are shown by default and can be toggled separately.
	/// </summary>
	private bool bShowTwinkle = true;
	private bool bShowSquib = true;

	private CSprite	pSquibSprite = new CSprite();

	TwinkleEffect()
    {
        cUtil = Util.Instance;
		cGraphics = Graphics.Instance;
		cSprite = ForceSprite.Instance;
		
		// Positions and frame holders are built in the constructor, so the instance has all its
		// objects from the first access.
		_Initilize();
	}

    public static TwinkleEffect Instance 			// 인스턴스 가져올때 한번만 만들어준다
    {
		get
		{
			if (_instance == null) 
			{
				_instance = new TwinkleEffect();
			}
			return _instance;
		}
    }

	//=============
	// 최초 설정 
	//=============
	void _Initilize()	// 인스턴스 시에 자동으로 만들어줌
	{
		// 스프라이트 프레임 정보 초기화, 포인트 초기화
		for(int i=0; i<SQUIB_COUNT; i++) 
		{
			pSquibPoints[i] = new CPoint();
			pSquibFrameInfos[i] = new CFrameInfo();
		}

		// 반짝거림 위치 초기화
		pTwinkleObjects[0]	= new TwinkleObject(153, 113, 80);
		pTwinkleObjects[1]	= new TwinkleObject(443, 116, 70);
		pTwinkleObjects[2]	= new TwinkleObject(589, 144, 50);
		pTwinkleObjects[3]	= new TwinkleObject(649, 243, 40);
		pTwinkleObjects[4]	= new TwinkleObject(582, 323, 60);
		pTwinkleObjects[5]	= new TwinkleObject(481, 387, 70);
		pTwinkleObjects[6]	= new TwinkleObject(441, 113, 70);
		pTwinkleObjects[7]	= new TwinkleObject(153, 320, 20);
		pTwinkleObjects[8]	= new TwinkleObject(332, 350, 90);
		pTwinkleObjects[9]	= new TwinkleObject(232, 357, 80);
		pTwinkleObjects[10]	= new TwinkleObject(182, 222, 100);
	}

	//=============
	// 스프라이트 로딩
	//=============
	public void LoadSprites()
	{
        // Loads sprite and texture only when the texture is missing, so calling again after a
        // release reloads it.
        if (pSquibSprite.pImg[0].texture == null)
        {
            SpriteLoader.LoadSprite(pSquibSprite, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "msd_fireworkeff", "fireworkeff");	// 폭죽
        }
        

        // 반짝거림, 폭죽 에니메이션 프레임 초기화
		nTwinkleAniCount = pSquibSprite.pSprAni[1].nCnt-1;
		// Stored as the count minus one; an animation with 8 frames gives 7.
		nSquibAniCount = pSquibSprite.pSprAni[0].nCnt-1;

		// 폭죽 딜레이 초기화
		nSquibDelay = 5;
	}

	//=============
	// 스프라이트 릴리즈
	//=============
	public void ReleaseSprites()
	{
		// Frees only the texture; the sprite object is kept for the next LoadSprites.
		TextureLoader.Release(pSquibSprite.pImg[0]);
	}

	//=============
	// 프로세스
	//=============
	public void OnProcess()
	{
		if(bShowTwinkle)
		{
			for(int i=0; i<MAX_TWINKLEOBJ_COUNT; i++)
			{
				TwinkleObject p = pTwinkleObjects[i];

				// A sparkle past its last frame restarts at frame 0 and stays hidden for 20 to 60
				// draws.
				if(p.frameInfo.nAniFrame > nTwinkleAniCount)
				{
					p.frameInfo.nAniFrame = 0;
					p.nDelay = Util.Rand(20, 60);
				}
			}
		}
		if(bShowSquib)
		{
			for(int i=0; i<SQUIB_COUNT; i++) 
			{
				CFrameInfo pFrameInfo = pSquibFrameInfos[i];

				// 프레임이 끝났을 경우리셋
				if(pFrameInfo.nAniFrame > nSquibAniCount)
				{
					// Clearing the point frees the slot for a new burst.
					pFrameInfo.nAniFrame = 0;
					pSquibPoints[i].x = 0;
					pSquibPoints[i].y = 0;
				}
			}

			// 딜레이 처리
			if(nSquibDelay < 0)
			{
				// When the countdown goes below zero, the next wait is set to 10 to 30 frames and
				// only the first free slot gets a new burst; with all five busy, nothing is
				// placed.
				nSquibDelay = Util.Rand(10, 30);

				for(int i=0; i<SQUIB_COUNT; i++) 
				{
					CPoint pSquibPoint = pSquibPoints[i];
					
					// 점이 0일 경우    파편 움직이기
					if(pSquibPoint.x == 0 && pSquibPoint.y == 0)
					{
						pSquibPoint.x = _CalculateXPos();
						pSquibPoint.y = _CalculateYPos();

						break;
					}
				}
			}
			// The countdown runs every frame while bursts are shown, including right after it is
			// reset.
			nSquibDelay--;
		}
	}

	//=============
	// 그리기(투명이팩트)
	//=============
	public void OnDraw(int nPosX, int nPosY)
	{
		if(bShowTwinkle)
		{
			for(int i=0; i<MAX_TWINKLEOBJ_COUNT; i++)
			{
				TwinkleObject p = pTwinkleObjects[i];

				// The delay counts down in OnDraw rather than OnProcess, so a hidden sparkle waits
				// only for as long as OnDraw runs.
				if(p.nDelay > 0)
				{
					p.nDelay--;
				}
				// 반짝반짝
				else
				{
					// Each sparkle is drawn between Set_ZoomEffect with its own zoom and
					// ZoomEffect_Init, so its zoom is set for its own draw call only.
					cGraphics.Set_ZoomEffect(200, nPosX+p.xPos, nPosY+p.yPos, 0, p.nZoom, p.nZoom, 100);
                    cSprite.Sprite_drawAni(pSquibSprite, null, 1, p.frameInfo, nPosX + p.xPos, nPosY + p.yPos, 1);
					cGraphics.ZoomEffect_Init();
				}
			}
		}

		// 폭죽 점찍어 놓은거 5개
		if(bShowSquib)
		{
			for(int i=0; i<SQUIB_COUNT; i++) 
			{
				CPoint pSquibPoint = pSquibPoints[i];
				
				// 점이 0일 경우	파편 움직이기
				if(pSquibPoint.x == 0 && pSquibPoint.y == 0)
					continue;
                // Burst slots still at (0, 0) are free and are skipped above.
                cSprite.Sprite_drawAni(pSquibSprite, null, 0, pSquibFrameInfos[i], (nPosX + pSquibPoint.x), (nPosY + pSquibPoint.y), 1);
			}
		}
	}

	//=============
	// 폭죽 X 좌표 가져오기		폭죽 중간 220~580 지점을 없애줌
	//=============
	int _CalculateXPos() {
		// Redraws until the value falls outside 221 to 579, so 300 is rejected and 600 is kept.
		int nNum = Util.Rand(50, 750); 
		
		if(nNum > 220 && nNum < 580) 
		{
			nNum = _CalculateXPos(); 
		}
		return nNum;
	}

	//=============
	// 폭죽 Y 좌표 가져오기		폭죽 중간 145~320 지점을 없애줌
	//=============
	int _CalculateYPos() {
		// The same redraw keeps y within 50 to 145 or 320 to 430.
		int nNum = Util.Rand(50, 430);
		
		if(nNum > 145 && nNum < 320) 
		{
			nNum = _CalculateYPos(); 
		}
		return nNum;
	}
	
	//=============
	// 창 열기
	//=============
	public void ShowTwinkle()
	{
		this.bShowTwinkle = true;
	}

	//=============
	// 창 닫기
	//=============
	public void HideTwinkle()
	{
		this.bShowTwinkle = false;
	}

	//=============
	// 창 열기
	//=============
	public void ShowSquib()
	{
		this.bShowSquib = true;
	}

	//=============
	// 창 닫기
	//=============
	public void HideSquib()
	{
		this.bShowSquib = false;
	}

	//=============
	// 반짝 이펙트 오브젝트(내부 클래스)		오브젝트 11개를 생성하여 담아줌
	//=============
	private class TwinkleObject
	{
		public int 	xPos;
		public int 	yPos;
		public int	nZoom;
		public int	nDelay;
		public CFrameInfo frameInfo;

		//=============
		// 생성자
		//=============
		public TwinkleObject(int xPos, int yPos, int nZoom)
		{
			this.xPos 	= xPos;
			this.yPos 	= yPos;
			this.nZoom	= nZoom;
			// A random starting delay of 0 to 60 makes the sparkles appear at staggered times
			// rather than all together.
			this.nDelay = Util.Rand(0, 60);		// (0,60) 만큼 랜덤으로 딜레이를 준다

			this.frameInfo = new CFrameInfo();
		}
	}
}
