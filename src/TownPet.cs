/// <summary>
/// Manages the pets that follow town users, one pet per slot of TownUser.m_pTownUser, with 20
/// reusable sprite slots whose loaded sprite numbers are cached in nSprLoad. Initialize must run
/// before any other method, since every method relies on the cached singletons. Pet_SortInit parks
/// the pets and registers them in map sort entries, Pet_Setting applies the owner's entrance data
/// and loads the sprite when the pet code changes, and Object_Proc steps one pet per call: roaming
/// near its owner, following a searched path when too far, and applying the animation's own
/// movement with tile checks. Object_Draw and Shadow_Draw render it relative to the screen origin.
/// </summary>
public class TownPet
{
	/// <summary>
	/// The arrays and loops below use the literal 20 and are not sized from this constant.
	/// </summary>
	public const int MAX_TOWNPET_COUNT = 20;

	private static TownPet _instance = null;

	private ForceSprite cSprite;

	private Util cUtil;

	private Graphics cGraphics;

	private Map cMap;

	private PetManager cPetManager;

	private TownUser cTownUser;

	private MapObject cMapObject;

	private Monster cMonster;

	private SelectEffect cSelectEffect;

	private CSprite[] pPetSpr = new CSprite[20];

	/// <summary>
	/// Sprite number held by each slot, so Pet_Setting can skip a reload; it starts at all zeros
	/// and Pet_Release sets every entry to -1.
	/// </summary>
	private int[] nSprLoad = new int[20];

	/// <summary>
	/// One-element array so Pet_Init can advance a shared counter through its int[] parameter.
	/// </summary>
	private int[] nPetIndex = new int[1];

	/// <summary>
	/// Scratch point reused by the movement methods for each candidate step; it is overwritten
	/// before every tile check.
	/// </summary>
	private CPoint ptPetPos = new CPoint();

	private TownPet()
	{
		for (int i = 0; i < 20; i++)
		{
			pPetSpr[i] = new CSprite();
		}
	}

	public static TownPet Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TownPet();
			}
			return _instance;
		}
	}

	public void Initialize()
	{
		cSprite = ForceSprite.Instance;
		cUtil = Util.Instance;
		cGraphics = Graphics.Instance;
		cMap = Map.Instance;
		cPetManager = PetManager.Instance;
		cTownUser = TownUser.Instance;
		cMapObject = MapObject.Instance;
		cMonster = Monster.Instance;
		cSelectEffect = SelectEffect.Instance;
	}

	/// <summary>
	/// Hides the pet of user nIndex[0] at the off-map point, registers its position point in the
	/// given sort entry, then advances nIndex[0] so consecutive calls fill consecutive users.
	/// </summary>
	public void Pet_Init(int nCode, int[] nIndex, CSortObj pSort)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex[0]];
		CPetObj pPet = cTownUserObj.pPet;
		pPet.bLive = false;
		pPet.nCode = nCode;
		Pet_SetPos(pPet, -10000, -10000);
		pPet.nAniNo = 0;
		cMap.Set_ObjectSort_Info(pSort, 3, 0, nIndex[0], pPet.ptPet);
		nIndex[0]++;
	}

	/// <summary>
	/// Returns the pet to an empty, hidden state at the off-map point; Pet_Setting uses this when
	/// the next code is 0.
	/// </summary>
	public void Pet_InfoInit(CPetObj pPet)
	{
		pPet.bLive = false;
		Util.FindPath_Init(pPet.pFindPath);
		pPet.nPetDBID = 0L;
		pPet.nClass = 0;
		pPet.nTranscend = 0;
		pPet.nEnchant = 0;
		Pet_SetPos(pPet, -10000, -10000);
		pPet.nAniNo = 0;
	}

	public void Pet_SortInit()
	{
		// Pet sort entries start at m_pSort index 402; each Pet_Init call bumps nPetIndex[0], so
		// the loop fills entries 402 to 421 for users 0 to 19.
		int num = 402;
		Util.Memset(nPetIndex, 0);
		for (int i = 0; i < 20; i++)
		{
			Pet_Init(0, nPetIndex, cMap.m_pSort[num + nPetIndex[0]]);
		}
	}

	public void SetTownPet(CTownUserObj pTownUser)
	{
		CPetObj pPet = pTownUser.pPet;
		server.TownUserEntrance pTownUserInfo = pTownUser.pTownUserInfo;
		pPet.nNextCode = pTownUserInfo.PetCode;
		pPet.nClass = pTownUserInfo.PetClass;
		pPet.nEnchant = pTownUserInfo.PetEnchant;
		pPet.nTranscend = pTownUserInfo.PetTranscend;
	}

	public void Pet_Setting(CTownUserObj pTownUser, int nIndex)
	{
		CPetObj pPet = pTownUser.pPet;
		SetTownPet(pTownUser);
		// Nothing happens unless the incoming code differs, so repeated calls with the same
		// entrance data keep the current animation and position.
		if (pPet.nCode != pPet.nNextCode)
		{
			pPet.nCode = pPet.nNextCode;
			if (pPet.nCode == 0)
			{
				Pet_InfoInit(pPet);
				return;
			}
			// Field 8 is a size percentage, with 0 treated as 100; e.g. 150 turns a 40-pixel-wide
			// frame into a width of 60.
			int info = DataUtil.GetInfo(pPet.nCode, 8);
			if (info == 0)
			{
				info = 100;
			}
			int info2 = DataUtil.GetInfo(pPet.nCode, 0);
			CMonSprInfo monsterSpriteNo = Monster.GetMonsterSpriteNo(info2);
			// Reload only when this slot holds a different sprite number; the -1 markers left by
			// Pet_Release always force a reload.
			if (nSprLoad[nIndex] != monsterSpriteNo.nSprNo)
			{
				SpriteLoader.LoadSprite(pPetSpr[nIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), $"msd_z_{monsterSpriteNo.nSprNo:D3}", $"z_{monsterSpriteNo.nImgNo:D3}");
			}
			nSprLoad[nIndex] = monsterSpriteNo.nSprNo;
			pPet.pSpr = pPetSpr[nIndex];
			pPet.nWidth = Util.GetObjectWidth(pPet.pSpr, 0) * info / 100;
			pPet.nHeight = Util.GetObjectHeight(pPet.pSpr, 0) * info / 100;
			pPet.bLive = true;
			// Turn to face the owner, start in roaming state 0, then place the pet one pixel above
			// the owner's point.
			pPet.nAngle = Util.Get_CalcuAngle(pPet.ptPet, pTownUser.ptTownUser, pPet.nAngle);
			Pet_SetState(pPet, 0, pPet.nAngle);
			Pet_SetPos(pPet, pTownUser.ptTownUser.x, pTownUser.ptTownUser.y - 1);
		}
	}

	/// <summary>
	/// Releases the first image of each slot's sprite and marks every slot unloaded for the next
	/// Pet_Setting.
	/// </summary>
	public void Pet_Release()
	{
		for (int i = 0; i < 20; i++)
		{
			TextureLoader.Release(pPetSpr[i].pImg[0]);
		}
		Util.Memset(nSprLoad, -1);
	}

	public void Pet_SetPos(CPetObj pPet, int nPosX, int nPosY)
	{
		pPet.ptPet.x = nPosX;
		pPet.ptPet.y = nPosY;
	}

	/// <summary>
	/// A state change also restarts the pet in action 1 when it is in any other action, which
	/// resets its frame info.
	/// </summary>
	public void Pet_SetState(CPetObj pPet, int nState, int nAngle)
	{
		if (pPet.nAction != 1)
		{
			Pet_SetAction(pPet, 1, nAngle);
		}
		pPet.nState = nState;
	}

	public void Pet_SetAction(CPetObj pPet, int nAction, int nAngle)
	{
		pPet.nAction = nAction;
		Util.FrameInfo_Init(pPet.pFrameInfo);
		Pet_SetAngle(pPet, nAngle);
	}

	/// <summary>
	/// The animation index is the action's base entry in nAct plus the direction bucket; the angle
	/// is kept below 360, e.g. 370 becomes 10.
	/// </summary>
	public void Pet_SetAngle(CPetObj pPet, int nAngle)
	{
		int[] nAct = pPet.pSpr.nAct;
		int num = Util.Get_AngleToDir(nAngle);
		pPet.nAngle = nAngle % 360;
		pPet.nAniNo = nAct[pPet.nAction] + num;
	}

	public void Object_Proc(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		if (!cTownUserObj.bLive)
		{
			return;
		}
		if (!pPet.bLive)
		{
			return;
		}
		// Once the animation has run past its last frame the pet drops to action 0 and the state
		// handler chooses again; a state 2 pet then advances its path twice in this call, once
		// here and once below.
		if (pPet.pFrameInfo.nAniFrame > pPet.pSpr.pSprAni[pPet.nAniNo].nCnt - 1)
		{
			Pet_SetAction(pPet, 0, pPet.nAngle);
			if (pPet.nState == 0)
			{
				Pet_Roaming(nIndex);
			}
			else if (pPet.nState == 2)
			{
				Pet_Return(nIndex);
			}
		}
		if (pPet.nState == 0)
		{
			if (pPet.nAction == 1)
			{
				Pet_Roaming(nIndex);
			}
		}
		else if (pPet.nState == 2)
		{
			Pet_Return(nIndex);
		}
		Pet_SpriteMove(nIndex);
	}

	public void Pet_SpriteMove(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		int num = pPet.pSpr.pSprAni[pPet.nAniNo].nMoveX[pPet.pFrameInfo.nAniFrame];
		int num2 = pPet.pSpr.pSprAni[pPet.nAniNo].nMoveY[pPet.pFrameInfo.nAniFrame];
		// A frame still repeating, or one with no offset, moves nothing.
		if (pPet.pFrameInfo.nRepeatCount != 0)
		{
			return;
		}
		if (num == 0 && num2 == 0)
		{
			return;
		}
		int num6;
		int n;
		// A horizontal offset wins over a vertical one; the facing direction bucket maps the
		// sprite-relative offset to a world angle, e.g. in the default bucket a positive offset
		// moves along the facing angle itself.
		if (num != 0)
		{
			switch (Util.Get_AngleToDir(pPet.nAngle))
			{
			case 0:
				num6 = ((num >= 0) ? (pPet.nAngle - 90) : (pPet.nAngle + 90));
				break;
			case 1:
				num6 = ((num >= 0) ? ((pPet.nAngle + 180) % 360) : pPet.nAngle);
				break;
			case 2:
				num6 = ((num >= 0) ? ((pPet.nAngle + 90) % 360) : ((pPet.nAngle + 270) % 360));
				break;
			default:
				num6 = ((num >= 0) ? pPet.nAngle : (pPet.nAngle + 180));
				break;
			}
			n = num;
		}
		else
		{
			switch (Util.Get_AngleToDir(pPet.nAngle))
			{
			case 0:
				num6 = ((num2 >= 0) ? pPet.nAngle : ((pPet.nAngle + 180) % 360));
				break;
			case 1:
				num6 = ((num2 >= 0) ? (pPet.nAngle - 180) : ((pPet.nAngle + 90) % 360));
				break;
			case 2:
				num6 = ((num2 >= 0) ? ((pPet.nAngle + 180) % 360) : pPet.nAngle);
				break;
			default:
				num6 = ((num2 >= 0) ? (pPet.nAngle + 90) : ((pPet.nAngle + 270) % 360));
				break;
			}
			n = num2;
		}
		// With sine on x and negated cosine on y, angle 0 steps toward smaller y and 90 toward
		// larger x.
		double num3 = Util.Get_MathSin(num6);
		double num4 = (0.0 - Util.Get_MathCos(num6));
		// The distance splits into 16-pixel steps plus a remainder, e.g. 40 gives two steps and 8
		// left over; each step starts from the position the last check accepted, and move type 2
		// stops at the first blocked tile.
		int num7 = Util.ABS(n) / 16;
		int num8 = Util.ABS(n) - num7 * 16;
		for (int i = 0; i < num7; i++)
		{
			int num9 = Util.ROUND_OFF(num3 * 16.0);
			int num10 = Util.ROUND_OFF(num4 * 16.0);
			ptPetPos.x = pPet.ptPet.x + num9;
			ptPetPos.y = pPet.ptPet.y + num10;
			if (!Pet_Moveable_Check(cTownUserObj, ptPetPos, 2))
			{
				return;
			}
		}
		if (num8 != 0)
		{
			int num9 = Util.ROUND_OFF(num3 * (double)num8);
			int num10 = Util.ROUND_OFF(num4 * (double)num8);
			ptPetPos.x = pPet.ptPet.x + num9;
			ptPetPos.y = pPet.ptPet.y + num10;
			Pet_Moveable_Check(cTownUserObj, ptPetPos, 2);
		}
	}

	/// <summary>
	/// Over 320 pixels from the owner the pet switches to path-following state 2 and searches a
	/// path; under 64 it stands in action 0; between those it walks. A walking pet steps 8 pixels
	/// along its current angle with move type 0, so blocked tiles nudge it aside.
	/// </summary>
	public void Pet_Roaming(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		int nMoveSpeed = 8;
		CPoint ptTownUser = cTownUserObj.ptTownUser;
		CPoint ptPet = pPet.ptPet;
		int num = (int)Util.Get_CalcuDistance(ptPet, ptTownUser);
		int nAngle = Util.Get_CalcuAngle(ptPet, ptTownUser, pPet.nAngle);
		int num2 = 64;
		int num3 = 320;
		if (num > num3)
		{
			Pet_SetState(pPet, 2, nAngle);
			cMap.PathSearch(pPet.pFindPath, ptPet, ptTownUser);
		}
		else if (num < num2)
		{
			Pet_SetAction(pPet, 0, nAngle);
		}
		else if (pPet.nAction != 1)
		{
			Pet_SetAction(pPet, 1, nAngle);
		}
		if (pPet.nAction == 1)
		{
			Pet_MoveValue(cTownUserObj, pPet.nAngle, nMoveSpeed, 0);
		}
	}

	/// <summary>
	/// Walks pFindPath from the current index down toward 0 in two calls per segment: e.g. from
	/// (0,0) to (64,32) the first call puts the pet at (32,16) and the next snaps it to (64,32). A
	/// call made while the pet is not walking only starts the walk.
	/// </summary>
	public void Pet_Return(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		CPoint ptPet = pPet.ptPet;
		CFindPath pFindPath = pPet.pFindPath;
		int num = 16;
		int num2 = 32 / num;
		if (pPet.nAction != 1)
		{
			Pet_SetAction(pPet, 1, pPet.nAngle);
			return;
		}
		int num3;
		if ((num3 = ++pFindPath.nFrame) < num2)
		{
			if (pFindPath.nIndex < 1)
			{
				Pet_SetState(pPet, 0, pPet.nAngle);
				return;
			}
			CPoint cPoint = pFindPath.ptPos[pFindPath.nIndex];
			CPoint cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
			while (true)
			{
				// Segments with a negative coordinate at either end are dropped; running out of
				// segments returns the pet to state 0.
				if (cPoint2.x < 0 || cPoint2.y < 0 || cPoint.x < 0 || cPoint.y < 0)
				{
					if ((pFindPath.nIndex -= 1) < 1)
					{
						Pet_SetState(pPet, 0, pPet.nAngle);
						return;
					}
					cPoint = pFindPath.ptPos[pFindPath.nIndex];
					cPoint2 = pFindPath.ptPos[pFindPath.nIndex - 1];
					continue;
				}
				break;
			}
			int nAngle = Util.Get_CalcuAngle(ptPet, cPoint2, pPet.nAngle);
			Pet_SetAngle(pPet, nAngle);
			Util.SetPoint(ptPet, cPoint.x + pFindPath.nFrame * (cPoint2.x - cPoint.x) / num2, cPoint.y + pFindPath.nFrame * (cPoint2.y - cPoint.y) / num2);
			// num2 is always 2, so nRepeatCount is always loaded from the frame's repeat value
			// minus one, and Pet_SpriteMove skips its offset while that count is nonzero.
			if (num2 == 2)
			{
				pPet.pFrameInfo.nRepeatCount = pPet.pSpr.pSprAni[pPet.nAniNo].nRepeatFrame[pPet.pFrameInfo.nAniFrame] - 1;
			}
			return;
		}
		pFindPath.nIndex--;
		if (pFindPath.nIndex >= 0)
		{
			CPoint cPoint3 = pFindPath.ptPos[pFindPath.nIndex];
			pFindPath.nFrame = 0;
			if (pFindPath.nIndex > 0)
			{
				int nAngle = Util.Get_CalcuAngle(ptPet, cPoint3, pPet.nAngle);
				Pet_SetAngle(pPet, nAngle);
				Util.SetPoint(ptPet, cPoint3);
			}
			else
			{
				Pet_SetState(pPet, 0, pPet.nAngle);
				Util.SetPoint(ptPet, cPoint3);
			}
		}
		else
		{
			Pet_SetState(pPet, 0, pPet.nAngle);
		}
	}

	/// <summary>
	/// Same stepping scheme as Pet_SpriteMove; e.g. the roaming speed of 8 gives no full step and
	/// one 8-pixel remainder step.
	/// </summary>
	public void Pet_MoveValue(CTownUserObj pTownUser, int nAngle, int nMoveSpeed, int nMoveType)
	{
		if (nMoveSpeed == 0)
		{
			return;
		}
		CPetObj pPet = pTownUser.pPet;
		CPoint pt = pPet.ptPet;
		double num = Util.Get_MathSin(nAngle);
		double num2 = 0.0 - Util.Get_MathCos(nAngle);
		int num3 = Util.ABS(nMoveSpeed) / 16;
		int num4 = Util.ABS(nMoveSpeed) - num3 * 16;
		for (int i = 0; i < num3; i++)
		{
			int num5 = Util.ROUND_OFF(num * 16.0);
			int num6 = Util.ROUND_OFF(num2 * 16.0);
			ptPetPos.x = pt.x + num5;
			ptPetPos.y = pt.y + num6;
			if (!Pet_Moveable_Check(pTownUser, ptPetPos, nMoveType))
			{
				return;
			}
		}
		if (num4 != 0)
		{
			int num5 = Util.ROUND_OFF(num * (double)num4);
			int num6 = Util.ROUND_OFF(num2 * (double)num4);
			ptPetPos.x = pt.x + num5;
			ptPetPos.y = pt.y + num6;
			Pet_Moveable_Check(pTownUser, ptPetPos, nMoveType);
		}
	}

	/// <summary>
	/// Tiles are 32 pixels, e.g. (70,40) is column 2, row 1. Any attribute other than 1 accepts the
	/// point. On attribute 1, move type 0 keeps the pet off pt, nudges it through Pet_MoveablePos
	/// and still reports success, while other types fail without moving.
	/// </summary>
	public bool Pet_Moveable_Check(CTownUserObj pTownUser, CPoint pt, int nMoveType)
	{
		CPetObj pPet = pTownUser.pPet;
		int nTileCol = pt.x / 32;
		int nTileRow = pt.y / 32;
		int num = cMap.GetTileAtt(nTileCol, nTileRow);
		if (num != 1)
		{
			Pet_SetPos(pPet, pt.x, pt.y);
			return true;
		}
		if (nMoveType == 0)
		{
			Pet_MoveablePos(pTownUser);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tries the tiles above, right, below and left of the pet's tile, matching angles 0, 90, 180
	/// and 270, and moves 8 pixels toward the first one whose attribute is not 1. In state 0 the
	/// search starts at the quarter facing the owner, e.g. angle 200 starts below; in other states
	/// it starts at a random side. If all four are blocked, the pet only resets to state 0.
	/// </summary>
	public void Pet_MoveablePos(CTownUserObj pTownUser)
	{
		CPetObj pPet = pTownUser.pPet;
		CPoint pt = pPet.ptPet;
		int num = 8;
		int num2 = pt.x / 32;
		int num3 = pt.y / 32;
		int[] array = new int[4]
		{
			num2,
			num2 + 1,
			num2,
			num2 - 1
		};
		int[] array2 = new int[4]
		{
			num3 - 1,
			num3,
			num3 + 1,
			num3
		};
		int num4;
		int num5;
		int num7 = Util.Rand(0, 3);
		if (pPet.nState == 0)
		{
			num7 = Util.Get_CalcuAngle(pt, pTownUser.ptTownUser, pPet.nAngle) / 90;
		}
		for (int i = 0; i < 4; i++)
		{
			int num6 = (num7 + i) % 4;
			num4 = array[num6];
			num5 = array2[num6];
			int tileAtt = cMap.GetTileAtt(num4, num5);
			if (tileAtt != 1)
			{
				Pet_SetAngle(pPet, num6 * 90);
				int num8 = Util.ROUND_OFF(Util.Get_MathSin(pPet.nAngle) * (double)num);
				int num9 = Util.ROUND_OFF((0.0 - Util.Get_MathCos(pPet.nAngle)) * (double)num);
				pt.x += num8;
				pt.y += num9;
				return;
			}
		}
		Pet_SetState(pPet, 0, pPet.nAngle);
	}

	/// <summary>
	/// Draws the pet scaled by its size percent, then resets zoom so the emote and class marker,
	/// lifted by nHeight, draw unscaled; classes 4 and 5 add layers from the selection effect
	/// sprites.
	/// </summary>
	public void Object_Draw(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		if (!cTownUserObj.bLive)
		{
			return;
		}
		if (!pPet.bLive)
		{
			return;
		}
		int info = DataUtil.GetInfo(pPet.nCode, 8);
		if (info == 0)
		{
			info = 100;
		}
		int num = pPet.ptPet.x - cMap.ptScreenStart.x;
		int num2 = pPet.ptPet.y - cMap.ptScreenStart.y;
		cGraphics.Set_ZoomEffect(200, num, num2, 0, info, info, 100);
		cSprite.Sprite_drawAni(pPet.pSpr, pPet.pEffectSpr, pPet.nAniNo, pPet.pFrameInfo, num, num2, 1);
		cGraphics.ZoomEffect_Init();
		cSprite.Sprite_drawAni(GameGlobal.m_pEmotiSpr, null, 11, pPet.pEmotiFrameInfo, num, num2 - pPet.nHeight, 1);
		cSprite.Sprite_draw(GameGlobal.m_pWarSpr, null, 15, pPet.nClass, num, num2 - pPet.nHeight);
		if (pPet.nClass == 4)
		{
			CSprite cSprite1 = cSelectEffect.Get_SelectSprite(0);
			cSprite.Sprite_drawAni(cSprite1, null, 1, pPet.pEffectFrameInfo2, num, num2, 1);
			cSprite.Sprite_drawAni(cSprite1, null, 2, pPet.pEffectFrameInfo3, num, num2, 1);
		}
		else if (pPet.nClass == 5)
		{
			CSprite cSprite2 = cSelectEffect.Get_SelectSprite(1);
			cSprite.Sprite_drawAni(cSprite2, null, 1, pPet.pEffectFrameInfo2, num, num2, 1);
			cSprite.Sprite_drawAni(cSprite2, null, 2, pPet.pEffectFrameInfo3, num, num2, 1);
			cSprite2 = cSelectEffect.Get_SelectSprite(2);
			cSprite.Sprite_drawAni(cSprite2, null, 0, pPet.pEffectFrameInfo4, num, num2, 1);
			cSprite.Sprite_drawAni(cSprite2, null, 1, pPet.pEffectFrameInfo5, num, num2, 1);
		}
	}

	/// <summary>
	/// Draws the class 4 or 5 ground effect first, then a shadow zoomed from the pet width,
	/// resetting zoom so later draws are unaffected.
	/// </summary>
	public void Shadow_Draw(int nIndex)
	{
		CTownUserObj cTownUserObj = cTownUser.m_pTownUser[nIndex];
		CPetObj pPet = cTownUserObj.pPet;
		if (!cTownUserObj.bLive)
		{
			return;
		}
		if (!pPet.bLive)
		{
			return;
		}
		int shadowZoom = Util.GetShadowZoom(pPet.nWidth);
		int num = pPet.ptPet.x - cMap.ptScreenStart.x;
		int num2 = pPet.ptPet.y - cMap.ptScreenStart.y;
		if (pPet.nClass == 4)
		{
			CSprite cSprite1 = cSelectEffect.Get_SelectSprite(0);
			cSprite.Sprite_drawAni(cSprite1, null, 0, pPet.pEffectFrameInfo1, num, num2, 1);
		}
		else if (pPet.nClass == 5)
		{
			CSprite cSprite2 = cSelectEffect.Get_SelectSprite(1);
			cSprite.Sprite_drawAni(cSprite2, null, 0, pPet.pEffectFrameInfo1, num, num2, 1);
		}
		cGraphics.Set_ZoomEffect(200, num, num2, 0, shadowZoom, shadowZoom, 100);
		cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, num, num2);
		cGraphics.ZoomEffect_Init();
	}
}
