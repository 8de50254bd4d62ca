/*
 * Manages one summoned helper character that fights for the hero or for a battle character.
 * m_pMerceAbility holds each slot's stored info, loaded sprites and cooldown, while m_pMerce holds
 * the live object: Merce_Load fills the sprites and Merce_Setting copies them onto the live object
 * when it is summoned. Merce_SkillAttack gates a summon on use count, map type and cooldown, and
 * then Merce_Setting places the helper and starts its first skill. Object_Proc steps through the
 * remaining skill entries, dashes and per-frame sprite movement until no entry is left, and the
 * Draw methods render it. Initialize must run first, because most methods use the singletons it
 * caches, and the ptChar and ptSprite points are scratch state shared by the movement and drawing
 * code.
 */
using UnityEngine;

public class Mercenary
{
    /// <summary>
    /// Only one helper slot exists, so every loop over MAX_MERCE_COUNT touches index 0 alone and
    /// every per-slot array has a single entry.
    /// </summary>
    public const int MAX_MERCE_COUNT            = 1;
    /// <summary>
    /// Number of entries in CMerceInfo.nSkillInfo that MerceSkill_Check walks through for one
    /// summon.
    /// </summary>
    public const int MAX_MERCESKILL_COUNT       = 3;

    /// <summary>
    /// Full cooldown length in calls to Merce_CoolTime_Proc, before any reduction is applied in
    /// Merce_CoolTime_Setting.
    /// </summary>
    public const int MAX_MERCE_COOLTIME			= 900;

    private static Mercenary _instance = null ;
    /// <summary>
    /// The single shared instance is created on first access to this property, and every later
    /// access returns that same object.
    /// </summary>
    public static Mercenary Instance
    {
        get {
            if( _instance == null ) {
                _instance = new Mercenary() ;
            }
            return _instance ;
        }
    }

    /// <summary>
    /// Field initializers run before this body, so both arrays already exist here and are filled
    /// with fresh objects so that no slot is ever null.
    /// </summary>
    public Mercenary()
    {
        for (int i = 0; i < MAX_MERCE_COUNT; i++)
            m_pMerce[i] = new CMerceObj();

        for (int i = 0; i < MAX_MERCE_COUNT; i++)
            m_pMerceAbility[i] = new CMerceAbility();
    }

	/// <summary>
	/// Live runtime state of each summoned helper: position, action, frame, attack and dash info.
	/// It is indexed the same way as m_pMerceAbility.
	/// </summary>
	public CMerceObj[] m_pMerce = new CMerceObj[MAX_MERCE_COUNT];
	/// <summary>
	/// Stored helper data for each slot: its info record, character and effect sprites, and its
	/// cooldown counters.
	/// </summary>
	public CMerceAbility[] m_pMerceAbility = new CMerceAbility[MAX_MERCE_COUNT];


	CSprite			pMerceFace = new CSprite();
	/// <summary>
	/// Frame info for the hero's own helper UI. It is reset in Merce_Setting only when the owner is
	/// the hero.
	/// </summary>
	CFrameInfo		pMerceFrameInfo = new CFrameInfo();
	/// <summary>
	/// Only nBlow is written, in the WindGale branch of Merce_SetSkillTarget. The Range_* methods
	/// take a parameter with the same name, which hides this field inside them.
	/// </summary>
	CActionValue	pActionValue = new CActionValue();

    /// <summary>
    /// Scratch point for candidate positions in Merce_MoveValue and Merce_SpriteMove. It is
    /// overwritten on every step and holds no state between calls.
    /// </summary>
    CPoint ptChar = new CPoint();
    /// <summary>
    /// Accumulated sprite offset from animation-driven movement. Merce_SetAngle clears it,
    /// Merce_SpriteMove adds to it, and Object_Draw passes it to the animated draw.
    /// </summary>
    CPoint ptSprite = new CPoint();

	Graphics cGraphics;
	ForceSprite cSprite;
	Util cUtil;
	Map cMap;
	Monster cMonster;
	Hero cHero;
	CharSkill cSkill;
	BattleChar cBattleChar;
	CharSummon cCharSummon;
	CharInfoManager cCharInfoManager;
	SoundManager cSound;
	ForceText cText;

	int nMerceFace;
	int nMerceState;
	int nMerceFrame;

	/// <summary>
	/// Caches the singletons that the other methods use. Calls to loading, setting, movement or
	/// drawing before this one would meet null references.
	/// </summary>
	public void Initialize()
	{
        cGraphics = Graphics.Instance;
        cSprite = ForceSprite.Instance;
        cUtil = Util.Instance;
        cMap = Map.Instance;
        cMonster = Monster.Instance;
        cHero = Hero.Instance;
        cSkill = CharSkill.Instance;
		cBattleChar = BattleChar.Instance;
		cCharSummon = CharSummon.Instance;
		cCharInfoManager = CharInfoManager.Instance;
		cSound = Singleton<SoundManager>.Instance;
		cText = ForceText.Instance;

		// -1 marks that no face has been chosen yet.
		nMerceFace = -1;
	}

	/// <summary>
	/// Runs the per-slot overload on every ability entry. That overload currently has an empty
	/// body.
	/// </summary>
	public void MerceAbility_Init()
	{
		for (int merceIndex = 0; merceIndex < MAX_MERCE_COUNT; merceIndex++)
			MerceAbility_Init(m_pMerceAbility[merceIndex]);
	}

	public void MerceAbility_Init(CMerceAbility pMerceAbility)
	{
	}

	/// <summary>
	/// Loads every slot. Merce_Load skips any slot whose level is 0, so only configured helpers get
	/// sprites.
	/// </summary>
	public void Merce_Mine_Initilize()
	{
		for (int merceIndex = 0; merceIndex < MAX_MERCE_COUNT; merceIndex++)
			Merce_Load(merceIndex);
	}

	/// <summary>
	/// Frees the textures of the slot's character sprite and effect sprite before new ones are
	/// loaded. Each sprite is scanned over at most 9 images and stops at the first image without a
	/// texture, so loaded images are expected to sit contiguously from index 0.
	/// </summary>
	void ReleaseSprite(int index)
	{
		CMerceAbility pMerceAbility = m_pMerceAbility[index];

		CSprite pSpr = pMerceAbility.pSpr;
		for (int j = 0; j < 9; j++)
		{
			CImage pImage = pSpr.pImg[j];
			if(pImage.texture == null)
				break;
			TextureLoader.Release(pImage);
		}
		
		CSprite pEffectSpr = pMerceAbility.pEffectSpr;
		for (int j = 0; j < 9; j++)
		{
			CImage pImage = pEffectSpr.pImg[j];
			if(pImage.texture == null)
				break;
			TextureLoader.Release(pImage);
		}
	}

	//----------------------------------------------------------------------------
	// 용병을 로딩한다.
	//----------------------------------------------------------------------------
	public void Merce_Load(int index)
	{
		CMerceAbility pMerceAbility = m_pMerceAbility[index];
		CMerceInfo	pMerceInfo = pMerceAbility.pMerceInfo;
		

		// A level of 0 means the slot holds no helper, so nothing is released or loaded for it.
		if (pMerceInfo.prLevel.GetValue() == 0)
			return;

		// Old textures are released before loading so that reloading a slot does not leave the
		// previous images allocated.
		ReleaseSprite(index);
		
		//클레스에 맞는 캐릭터
		CharacterLoader.Character(pMerceAbility.pSpr, pMerceInfo.nClass);

		//클레스에 맞는 이팩트 
		CharacterLoader.Effect(pMerceAbility.pEffectSpr, pMerceInfo.nClass);

		//아바타 정보
		CharacterLoader.Avatar(pMerceAbility.pSpr, pMerceInfo.nClass, pMerceInfo.nAvatar);

		//무기 정보
		CharacterLoader.Weapon(pMerceAbility.pSpr, pMerceInfo.nWeapon, pMerceInfo.nClass);

		//날개 정보
		CharacterLoader.Wing(pMerceAbility.pSpr, pMerceInfo.nWing);

		//기술 쿨타임 설정 
		Merce_CoolTime_Setting(index, true);
	}

	//----------------------------------------------------------------------------
	// 용병의 쿨타임 설정 
	//----------------------------------------------------------------------------
	public void Merce_CoolTime_Setting(int nIndex, bool bFirst)
	{ 
		// Computes the maximum cooldown for a slot and restarts the current one, or clears it when
		// bFirst is true.
		CMerceAbility pMerceAbility = m_pMerceAbility[nIndex];
		int nCoolTime = MAX_MERCE_COOLTIME;

		int nCoolDecrease;
		// Slots below 2 take their reduction from the hero's abilities. Higher slots would take it
		// from the battle character at (nIndex-2)>>1.
		if (nIndex < 2)
			nCoolDecrease = HeroAbilityManager.Instance.GetMerceCoolDecrease();
		else 
			nCoolDecrease = cCharInfoManager.GetMerceCoolDecrease(cBattleChar.m_pBattle[(nIndex-2)>>1].pCharInfo);
		// The reduction is in thousandths. For example, a reduction of 200 gives 900*800/1000 =
		// 720, and 900*1000 stays well inside int range.
		nCoolTime = nCoolTime * (1000-nCoolDecrease) / 1000;
			// Floors the cooldown at 10. For example, a reduction of 995 gives 900*5/1000 = 4,
			// which is raised to 10.
			nCoolTime = Mathf.Max(10, nCoolTime);

		// Both counters start at the full value here, so a later call with bFirst false restarts
		// the whole cooldown.
		pMerceAbility.nMaxCoolTime = pMerceAbility.nCurCoolTime = nCoolTime;
		if(bFirst)
			pMerceAbility.nCurCoolTime = 0;	
	}

	/// <summary>
	/// Counts down each slot's current cooldown by one per call, clamped at 0. Slots with no uses
	/// left are skipped, and their counters stay frozen.
	/// </summary>
	public void Merce_CoolTime_Proc()
	{
		for (int i1 = 0; i1 < MAX_MERCE_COUNT; i1++)
		{
			CMerceAbility pMerceAbility = m_pMerceAbility[i1];
			CMerceInfo pMerceInfo = pMerceAbility.pMerceInfo;		
			
			if (pMerceInfo.prUseCount.GetValue() <= 0)
				continue;
			if (--pMerceAbility.nCurCoolTime < 0)
				pMerceAbility.nCurCoolTime = 0;
		}
	}

	//----------------------------------------------------------------------------
	// 용병 Sort 초기화
	//----------------------------------------------------------------------------
	public void Merce_SortInit()
	{
        // Helper sort entries start at slot 177 of cMap.m_pSort, one entry per helper index.
        int sortIndex = 177;
        for (int i1 = 0; i1 < MAX_MERCE_COUNT; i1++)
		{			
			cMap.Set_ObjectSort_Info(cMap.m_pSort[sortIndex+i1], Define.OBJECT_TYPE_MERCE, 0, i1);
			// The sort entries are registered, but every helper starts dead until Merce_Setting
			// revives it.
			m_pMerce[i1].bLive = false;
		}
	}

	//----------------------------------------------------------------------------
	// 용병 셋팅
	//----------------------------------------------------------------------------
	public void Merce_Setting(int nIndex,  int nOwnerType, int nOwnerIndex)
	{
		// The live object shares the sprite objects loaded into the ability slot rather than
		// loading its own, so Merce_Load must have run for this slot first.
		m_pMerce[nIndex].pSpr = m_pMerceAbility[nIndex].pSpr;
		m_pMerce[nIndex].pEffectSpr = m_pMerceAbility[nIndex].pEffectSpr;
	
		m_pMerce[nIndex].bLive = true;
		m_pMerce[nIndex].nState = 0;
		m_pMerce[nIndex].nTarget = 0;

		// nHotkey stores the slot index, and Merce_SetAniNo uses it to find the slot's skill info.
		m_pMerce[nIndex].nHotkey = nIndex;
		m_pMerce[nIndex].nSkillMove = 0;

		m_pMerce[nIndex].bSkillMove = false;

		m_pMerce[nIndex].nOwnerType = nOwnerType;
		m_pMerce[nIndex].nOwnerIndex = nOwnerIndex;

		Util.AttackInfo_Init(m_pMerce[nIndex].pAttackInfo);

		// The owner's position and facing come from the hero object or from the battle character
		// at nOwnerIndex, chosen by nOwnerType.
		int angle;
		CPoint ptChar;
		if (nOwnerType == Define.OWNER_TYPE_HERO)
		{
			CHeroObj pHero = cHero.m_pHero;
			ptChar = pHero.ptHero;
			angle = pHero.nAngle;
		}
		else
		{
			CBattleObj pBattle = cBattleChar.m_pBattle[nOwnerIndex];
			ptChar = pBattle.ptBattle;
			angle = pBattle.nAngle;
		}

		// Spawns 32 units along the owner's facing, using sine for x and negated cosine for y.
		// Taking the angle as degrees, a facing of 0 gives an offset of (0, -32), and 90 gives
		// (32, 0).
		double angleSin = Util.Get_MathSin(angle);
		double angleCos = -Util.Get_MathCos(angle);
		int nPosX = Util.ROUND_OFF(angleSin * 32) + ptChar.x;
		int nPosY = Util.ROUND_OFF(angleCos * 32) + ptChar.y;
		Merce_SetPos(m_pMerce[nIndex], nPosX, nPosY);

		// The skill chain restarts at entry 0. MerceSkill_Check then starts the first positive
		// entry and advances the index past it.
		m_pMerce[nIndex].nCurSkillIndex = 0;
		MerceSkill_Check(nIndex, angle);
		// Registered for sorting after the position is set, so that the sort info uses the spawn
		// point.
		cMap.Set_ObjectSort_Info(Define.OBJECT_TYPE_MERCE, 0, nIndex, m_pMerce[nIndex].ptMerce);
		
		m_pMerce[nIndex].nWidth  = 64;
		m_pMerce[nIndex].nHeight = 90;
		
		// 워프 
		Set_MerceEffect(m_pMerce[nIndex].ptMerce, 102, (int)LAYER.LAYER_BACKGROUND);
		Set_MerceEffect(m_pMerce[nIndex].ptMerce, 103, (int)LAYER.LAYER_CLIENTUI);
	
		// 내 용병이면 
		if (nOwnerType == Define.OWNER_TYPE_HERO)
		{
			nMerceState = 1;
			nMerceFrame = 0;
			Util.FrameInfo_Init(pMerceFrameInfo);
			cSound.Sound_Play(103, true);
		}
	}

	//----------------------------------------------------------------------------
	// 용병 뒷 스킬 설정
	//----------------------------------------------------------------------------
	public bool MerceSkill_Check(int nIndex, int nAngle)
	{
		int nCurSkillIndex = m_pMerce[nIndex].nCurSkillIndex;
		CMerceInfo pMerceInfo = m_pMerceAbility[nIndex].pMerceInfo;

		for (int skillIndex = nCurSkillIndex; skillIndex < MAX_MERCESKILL_COUNT; skillIndex++)
		{
			// Entries of 0 or less are empty and skipped. For example, with entries {0, 316, 0}
			// and index 0, entry 1 is started and the index becomes 2, so the next call returns
			// false.
			int temp = pMerceInfo.nSkillInfo[skillIndex];
			if (temp <= 0)
				continue;

			// The state is chosen from temp % 100: a value of 0 gives state 7 and any other value
			// gives state 5. For example, 300 selects 7 and 316 selects 5.
			int nLevel = temp % 100;
			// nCurSkillIndex is set before the state change, because Merce_SetAniNo reads the
			// entry at this index while the animation is chosen.
			m_pMerce[nIndex].nCurSkillIndex = skillIndex;
			if (nLevel == 0)
				Merce_SetState(m_pMerce[nIndex], 7, nAngle);
			else
				Merce_SetState(m_pMerce[nIndex], 5, nAngle);

				// Each started skill restarts the full cooldown through the bFirst false path.
				Merce_CoolTime_Setting(nIndex, false);
			
			// Moves past the started entry so the next call continues with the following one.
			m_pMerce[nIndex].nCurSkillIndex++;
			return true;
		}

		return false;
	}

	//----------------------------------------------------------------------------
	// 용병 얼굴 가져오기
	//----------------------------------------------------------------------------
	public int GetMerceFace(int nClass)
	{
		int i1 = (nClass - 1) % 3;
		int i2 = (nClass - 1) / 3;
		int i = i2 * 2 + (i1 - 1);
		return i;
	}

	//----------------------------------------------------------------------------
	// MerceEffect 저장 
	//----------------------------------------------------------------------------
	public void Set_MerceEffect(CPoint pt, int nAniNo, int nLayer)
	{
        for( int effectIndex=0; effectIndex<150; effectIndex++ ) 
		{
			CEffect effect = cMap.m_pEffect[effectIndex];
			if (effect.bEffect)
				continue;

			effect.pSpr = GameGlobal.m_pCommonSpr;
			effect.nCode = 0;
			effect.nIndex = -1;
			effect.nLayer = nLayer;
			Util.SetPoint(effect.ptPos, pt.x, pt.y);
			Util.SetPoint(effect.ptMove, 0, 0);

			effect.nAniNo = nAniNo;
			// The frame count is read from the animation itself, so nAniNo must be valid in the
			// common sprite.
			effect.nAniCnt = effect.pSpr.pSprAni[effect.nAniNo].nCnt;

			Util.FrameInfo_Init(effect.pFrameInfo);
			
			// The slot is marked active last, after all its fields are filled in.
			effect.bEffect = true;
			return;
		}
	}

	//----------------------------------------------------------------------------
	// 용병 스킬 공격 
	//----------------------------------------------------------------------------
	public int Merce_SkillAttack(int nIndex,  int nOwnerType, int nOwnerIndex)
	{
		int nMapCode = DataUtil.GetInfo(DataCate.MAP, 0, cMap.m_nCurMap, DataOffset.MAP_TYPE);
		CMerceAbility pMerceAbility = m_pMerceAbility[nIndex];
		CMerceInfo pMerceInfo = pMerceAbility.pMerceInfo;

		if (pMerceInfo.prUseCount.GetValue() <= 0)
			return 0;

		// Castle, town, agent and quest maps refuse helpers. Any positive current cooldown also
		// refuses a summon.
		if (nMapCode == (int)MAP_TYPE.MAP_CASTLE || nMapCode == (int)MAP_TYPE.MAP_TOWN || nMapCode == (int)MAP_TYPE.MAP_AGENT ||nMapCode == (int)MAP_TYPE.MAP_QUEST || pMerceAbility.nCurCoolTime > 0)
			return -1;
	
		Merce_Setting(nIndex, nOwnerType, nOwnerIndex);
		return 1;
	}

	//----------------------------------------------------------------------------
	// 용병 스킬 공격 
	//----------------------------------------------------------------------------
	public void Merce_SetSkillAttack(int nMerceIndex, CSkillTarget pSkillTarget)
	{
		int nSkillNo = Util.GetNo(pSkillTarget.pAttackInfo.nSkillNo);
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		
		if (nSkillNo == 16)//SKILL_EARTHQUAKE
			cSkill.SetSkill_Earthquake(2, nMerceIndex, pSkillTarget);
		else if (nSkillNo == 23)//SKILL_RAINFIRE
			cSkill.SetSkill_RainFire(2, nMerceIndex, pSkillTarget);
		else if (nSkillNo == 26)//SKILL_THUNDERSTORM
			cSkill.SetSkill_ThunderStorm(2, nMerceIndex, pSkillTarget);
		else if (nSkillNo == 27)//SKILL_GLACIERORB
			cSkill.SetSkill_GlacierOrb(2, nMerceIndex, pSkillTarget.pAttackInfo, pMerce.ptMerce);
	}

	//----------------------------------------------------------------------------
	// 용병 상태 설정
	//----------------------------------------------------------------------------
	public void Merce_SetState(CMerceObj pMerce, int nState, int nAngle)
	{
		Merce_SetAction(pMerce, nState, nAngle);
	}

	//----------------------------------------------------------------------------
	// 용병 액션 설정
	//----------------------------------------------------------------------------
	public void Merce_SetAction(CMerceObj pMerce, int nAction, int nAngle)
	{
		pMerce.nAction = nAction;
		Util.FrameInfo_Init(pMerce.pFrameInfo);
		Merce_SetAngle(pMerce, nAngle);
	}

	//----------------------------------------------------------------------------
	// 용병 앵글 설정
	//----------------------------------------------------------------------------
	public void Merce_SetAngle(CMerceObj pMerce, int nAngle)
	{
		int[] nAct = pMerce.pSpr.nAct;

		int nAction = pMerce.nAction;
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;
		int nState = Util.Get_AngleToDir(pMerce.nAngle);

		pMerce.nAngle = nAngle % 360;
		// Clears the animation-driven offset, the dash data and the hit counters so that nothing
		// carries over from the previous action.
		Util.SetPoint(ptSprite, 0, 0);
		Util.DashInfo_Init(pMerce.pDashInfo);

		pAttackInfo.nCurAttack = 0;
		pMerce.nMaxAttack = 0;
		if (nAction == Define.ACTION_SKILL)
			Merce_SetAniNo(pMerce);
		else if (nAction == Define.ACTION_DASH)
		{
			// A dash carries no skill, so the skill number is cleared and the move animation for
			// the current direction is used.
			pAttackInfo.nSkillNo = -1;
			pAttackInfo.nSkillLevel = 0;
			pMerce.nAniNo = nAct[Define.ACTION_MOVE] + nState;
			// A delay of 2 makes DashDelay_Proc wait two calls, counting down to 1 and then 0,
			// before the first dash step on the third call.
			pMerce.pDashInfo.nDashDelay = 2;
			// The dash position is set toward the opposite of the facing, at (angle + 180) % 360.
			Util.SetDashPos(pMerce.pDashInfo, pMerce.ptMerce, (pMerce.nAngle + 180) % 360);
		}
	}

	//----------------------------------------------------------------------------
	// 용병 AniNo 설정
	//----------------------------------------------------------------------------
	public void Merce_SetAniNo(CMerceObj pMerce)
	{
		int[]	nAct = pMerce.pSpr.nAct;

		int nAction = pMerce.nAction;
		int nHotkey = pMerce.nHotkey;
		int nSkillNo, nSkillLevel, nSkillAct;
		CMerceInfo pMerceInfo = m_pMerceAbility[nHotkey].pMerceInfo;
		int temp = pMerceInfo.nSkillInfo[pMerce.nCurSkillIndex];
	
		// Here the skill number is the low two digits and the level is the hundreds part. For
		// example, 316 gives skill 16 at level 3.
		nSkillNo = temp % 100;
		nSkillLevel = temp / 100;
		int nState = Util.Get_AngleToDir(pMerce.nAngle);

		CAttackInfo pAttackInfo = pMerce.pAttackInfo;
		CCasting pCasting = pMerce.pFrameInfo.pCasting;

		// Each band of 12 skill numbers maps to offsets 0, 4, ... 44 inside the skill animations,
		// with 4 directions per skill. For example, skill 16 gives (16-8)<<2 = 32, and skill 23
		// gives (23-20)<<2 = 12.
		if (nSkillNo < 20)
			nSkillAct = (nSkillNo - 8) << 2;
		else if (nSkillNo < 32)
			nSkillAct = (nSkillNo - 20) << 2;
		else if (nSkillNo < 44)
			nSkillAct = (nSkillNo - 32) << 2;
		else if (nSkillNo < 56)
			nSkillAct = (nSkillNo - 44) << 2;
		else
			nSkillAct = (nSkillNo - 56) << 2;
	
		pAttackInfo.nSkillNo = nSkillNo;
		pAttackInfo.nSkillLevel = nSkillLevel;
		pMerce.nAniNo = nAct[nAction] + nState + nSkillAct;
		// nMaxAttack is the number of damage frames in the chosen animation. The WindGale branch
		// of Merce_SetSkillTarget compares the current hit against it.
		pMerce.nMaxAttack = Util.GetDamageCount(pMerce.pSpr, pMerce.nAniNo, pMerce.pDamageFrameInfo);
		int temp2 = DataUtil.GetInfo(pAttackInfo.nSkillNo, (int)SKILL_INFO.SKILL_DELAY);
		// The casting time is four fifths of the skill's delay, floored at 3. A delay of 10 gives
		// 8, and a delay of 2 gives 1, which is raised to 3.
		pCasting.nMaxCasting = Util.MAX(3, (temp2 * 4 / 5));
		pCasting.nCurCasting = 0;
		pCasting.nSkillCode = Util.GetCode(12, 0, pAttackInfo.nSkillNo);

		// Skill sounds start at id 32 for skill 8, so skill 16 plays sound 40.
		cSound.Sound_Play(32 + pAttackInfo.nSkillNo - 8, true);
	}

	//----------------------------------------------------------------------------
	// 용병 위치 설정
	//----------------------------------------------------------------------------
	public void Merce_SetPos(CMerceObj pMerce, int nPosX, int nPosY)
	{
		pMerce.ptMerce.x = nPosX;
		pMerce.ptMerce.y = nPosY;
	}

	//----------------------------------------------------------------------------
	// 용병 이동
	//----------------------------------------------------------------------------
	public bool Merce_MoveValue(CMerceObj pMerce, int nAngle, int nMoveSpeed, int nMoveType)
	{
		// A speed of 0 counts as no movement and returns false.
		if (nMoveSpeed == 0)
			return false;

        double angleSin = Util.Get_MathSin(nAngle);
        double angleCos = -Util.Get_MathCos(nAngle);
		// The sign of the speed is dropped, so only nAngle sets the direction.
		int nMoveCount = Util.ABS(nMoveSpeed) / 16;
		int nRemainSpeed = Util.ABS(nMoveSpeed) - nMoveCount * 16;

		for (int i = 0; i < nMoveCount; i++)
		{
			int x = Util.ROUND_OFF(angleSin * 16);
			int y = Util.ROUND_OFF(angleCos * 16);
			ptChar.x = pMerce.ptMerce.x + x;
			ptChar.y = pMerce.ptMerce.y + y;
			if (!Merce_Moveable_Check(pMerce, ptChar, nMoveType))
				return false;
		}

		if (nRemainSpeed != 0)
		{
			int x = Util.ROUND_OFF(angleSin * nRemainSpeed);
			int y = Util.ROUND_OFF(angleCos * nRemainSpeed);
			ptChar.x = pMerce.ptMerce.x + x;
			ptChar.y = pMerce.ptMerce.y + y;
			// The result of the remainder step is ignored, so the method returns true even when
			// only this last partial step is blocked.
			Merce_Moveable_Check(pMerce, ptChar, nMoveType);
		}

		return true;
	}

	//----------------------------------------------------------------------------
	// 이동 가능 여부 판단
	//----------------------------------------------------------------------------
	public bool Merce_Moveable_Check(CMerceObj pMerce, CPoint pt, int nMoveType)
	{
		// A result of -1 means the tile is free. TILE_ATT_NOTMOVEABLE always blocks. Any other attribute
		// lets the helper pass during a pass-through attack frame, a dash or a dummy move, or when
		// no monster stands on the point. The position changes only when true is returned.
		int nAtt = cMap.GetTileAtt(pt, pMerce.ptMerce, -1);
		
		// 이동 가능
		if (nAtt == -1)
		{
			Merce_SetPos(pMerce, pt.x, pt.y);
			return true;
		}
		
		if (nAtt != Define.TILE_ATT_NOTMOVEABLE)
		{
            // The pass flag comes from the state info of the current frame in the current
            // animation, so nAniNo and nAniFrame must be valid indices.
            int pass = pMerce.pSpr.pSprAni[pMerce.nAniNo].pStateInfo[pMerce.pFrameInfo.nAniFrame].nPass;
            if (nMoveType == (int)MONSTER_MOVE.MONSTER_MOVE_ATTACK && pass == (int)FRAME_PASS.FRAME_PASS_ON ||
				(nMoveType == (int)MONSTER_MOVE.MONSTER_MOVE_DASH || nMoveType == (int)MONSTER_MOVE.MONSTER_MOVE_DUMMY || !cMonster.Monster_ExistCheck(pt)))
			{
				Merce_SetPos(pMerce, pt.x, pt.y);
				return true;
			}
		}

		return false;
	}

	//----------------------------------------------------------------------------
	// 용병 스킬 타겟 설정
	//----------------------------------------------------------------------------
	public void Merce_SkillTarget_Proc(int nMerceIndex)
	{
	}

	public void Range_Hero_Check()
	{
	}

	//----------------------------------------------------------------------------
	// 용병 타겟 리스트 설정
	//----------------------------------------------------------------------------
	public int Merce_SetSkillTarget(int nMerceIndex)
	{
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;
		int nSkillType = DataUtil.GetInfo(pAttackInfo.nSkillNo, (int)SKILL_INFO.SKILL_TYPE);

		if (pAttackInfo.nSkillNo == 16)//SKILL_EARTHQUAKE
		{
			cMap.Set_SkillTarget(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.pEffectSpr, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		}
		else if (pAttackInfo.nSkillNo == 23 || pAttackInfo.nSkillNo == 26 || pAttackInfo.nSkillNo == 27)//SKILL_RAINFIRE, //SKILL_THUNDERSTORM, //SKILL_GLACIERORB
		{
			nSkillType = (int)SKILL_TYPE.SKILL_TYPE_FIELD;
			cMap.Set_SkillTarget(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.pEffectSpr, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		}
		else if (pAttackInfo.nSkillNo == 11)//SKILL_WINDGALE)
		{
			// WindGale turns skill movement on at hit 1, off at hit nMaxAttack-1, and sets a blow
			// on the final hit. For example, with 5 hits, hit 1 turns it on, hit 4 turns it off
			// and hit 5 sets the blow.
			if (pAttackInfo.nCurAttack == 1)
				pMerce.bSkillMove = true;
			else
			{
				if (pAttackInfo.nCurAttack == pMerce.nMaxAttack - 1)
					pMerce.bSkillMove = false;
				else if (pAttackInfo.nCurAttack == pMerce.nMaxAttack)
				{
					pActionValue.nBlow = 1;
				}
			}
		}
		else if (pAttackInfo.nSkillNo == 32)//SKILL_HOLYBOLT)
		{
			nSkillType = (int)SKILL_TYPE.SKILL_TYPE_FIELD;
			cSkill.SetSkill_HolyBolt(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.nAngle, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		}
		else if (pAttackInfo.nSkillNo == 38)//SKILL_HETVENSRAIN)
		{
			nSkillType = (int)SKILL_TYPE.SKILL_TYPE_FIELD;
			cSkill.SetSkill_Heavens(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.nAngle, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		}
		else if (pAttackInfo.nSkillNo == 20)//SKILL_MAGICKICK)
			cSkill.SetSkill_MagicKick(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.nAngle, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		else if (pAttackInfo.nSkillNo == 25)//SKILL_GRAVITY)
			 {
			nSkillType = (int)SKILL_TYPE.SKILL_TYPE_FIELD;
			cSkill.SetSkill_Gravity(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, pMerce.nAngle, pMerce.ptMerce);	// 현재의 공격 정보를 넘겨 준다.
		}
		return nSkillType;
	}
	
	//----------------------------------------------------------------------------
	// 몬스터 위치 체크
	//----------------------------------------------------------------------------
	public void Range_Mon_Check(int nMerceIndex, CActionValue pActionValue)
	{
		int nMonCount = cMonster.m_nMonCount;
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;
		CTargetRange pTargetRange = Util.SetTargetRange(pMerce.pSpr, pMerce.nAniNo, (int)pAttackInfo.nCurAttack);
		for (int i1 = 0; i1 < nMonCount; i1++)
			Range_Mon_Check(nMerceIndex, pTargetRange, i1, pActionValue);
	}

	public void Range_Mon_Check(int nMerceIndex, CTargetRange pTargetRange, int nMonIndex, CActionValue pActionValue)
	{
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		CMonObj pMon = cMonster.m_pMon[nMonIndex];
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;

		// Skips monsters that MonTargetCheck rejects for this helper as attacker.
		if (!cMonster.MonTargetCheck(pMon, Define.ATTACKER_MERCE, nMerceIndex))
			return;

		// Tile-kind ranges use side and angle only, while other kinds test a front and side area.
		// Both add a hit to the map's target list.
		if (pTargetRange.nKind == (int)RANGE_KIND.RANGE_KIND_TILE)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, pMerce.nAngle, pMerce.ptMerce, pMon.ptMon))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_MONSTER, nMonIndex, pMerce.nAngle, pActionValue);
		}
		else
		{
			if (Util.Get_CalcuCollision(pMerce.ptMerce, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, pMerce.nAngle, pMon.ptMon))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_MONSTER, nMonIndex, pMerce.nAngle, pActionValue);
		}
	}

	//----------------------------------------------------------------------------
	// 영웅 위치 체크
	//----------------------------------------------------------------------------
	public void Range_Hero_Check(int nMerceIndex, CActionValue pActionValue)
	{
        CMerceObj pMerce = m_pMerce[nMerceIndex];
        CAttackInfo pAttackInfo = pMerce.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(pMerce.pSpr, pMerce.nAniNo, (int)pAttackInfo.nCurAttack);

		CHeroObj pHero = cHero.m_pHero;
		if (!pHero.bLive || pHero.nAction == (int)HERO_ACTION.HERO_ACTION_WARP_END)	// 워프 아웃 Action의 경우 Action을 하지 않는다.
			return;

		if (pTargetRange.nKind == (int)RANGE_KIND.RANGE_KIND_TILE)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, pMerce.nAngle, pMerce.ptMerce, pHero.ptHero))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_HERO, 0, pMerce.nAngle, pActionValue);
		}
		else
		{
			if (Util.Get_CalcuCollision(pMerce.ptMerce, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, pMerce.nAngle, pHero.ptHero))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo,  Define.TARGET_HERO, 0, pMerce.nAngle, pActionValue);
		}
	}

	//----------------------------------------------------------------------------
	// 배틀원 위치 체크 
	//----------------------------------------------------------------------------
	public void Range_Battle_Check(int nMerceIndex, CActionValue pActionValue)
	{
        CMerceObj pMerce = m_pMerce[nMerceIndex];
        CAttackInfo pAttackInfo = pMerce.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(pMerce.pSpr, pMerce.nAniNo, (int)pAttackInfo.nCurAttack);

		for (int i1 = 0; i1 < BattleChar.MAX_BATTLECHAR_COUNT; i1++)
			Range_Battle_Check(nMerceIndex, pTargetRange, i1, pActionValue);
	}

	public void Range_Battle_Check(int nMerceIndex, CTargetRange pTargetRange, int battleIndex, CActionValue pActionValue)
	{
        CMerceObj pMerce = m_pMerce[nMerceIndex];
        CBattleObj pBattle = cBattleChar.m_pBattle[battleIndex];
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;

		if (!pBattle.bLive || pBattle.nAction == (int)HERO_ACTION.HERO_ACTION_WARP_END)	// 워프 아웃 Action의 경우 Action을 하지 않는다.
			return;

		if (pTargetRange.nKind == (int)RANGE_KIND.RANGE_KIND_TILE)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, pMerce.nAngle, pMerce.ptMerce, pBattle.ptBattle))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_BATTLECHAR, (int)battleIndex, pMerce.nAngle, pActionValue);
		}
		else
		{
			if (Util.Get_CalcuCollision(pMerce.ptMerce, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, pMerce.nAngle, pBattle.ptBattle))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo,  Define.TARGET_BATTLECHAR, (int)battleIndex, pMerce.nAngle, pActionValue);
		}
	}

	//----------------------------------------------------------------------------
	// 소환물 위치 체크 
	//----------------------------------------------------------------------------
	public void Range_Summon_Check(int nMerceIndex, CActionValue pActionValue)
	{
        CMerceObj pMerce = m_pMerce[nMerceIndex];
        CAttackInfo pAttackInfo = pMerce.pAttackInfo;
        CTargetRange pTargetRange = Util.SetTargetRange(pMerce.pSpr, pMerce.nAniNo, (int)pAttackInfo.nCurAttack);

		for (int i1 = 0; i1 < CharSummon.MAX_CHARSUMMON_COUNT; i1++)
			Range_Summon_Check(nMerceIndex, pTargetRange, i1, pActionValue);
	}

	public void Range_Summon_Check(int nMerceIndex, CTargetRange pTargetRange, int nSummonIndex, CActionValue pActionValue)
	{
        CMerceObj pMerce = m_pMerce[nMerceIndex];
        int nOwnerType = pMerce.nOwnerType;
		int nOwnerIndex = pMerce.nOwnerIndex;
		CAttackInfo pAttackInfo = pMerce.pAttackInfo;
		CSummonObj pSummon = cCharSummon.m_pSummon[nSummonIndex];
		COwnerInfo pOwnerInfo = cCharSummon.GetOwnerInfo(pSummon);

		// A summon is skipped when it belongs to the same owner as the helper, or when it is dead
		// or dying, so a helper never hits its own side's summons.
		if ((nOwnerType == pOwnerInfo.nOwnerType && nOwnerIndex == pOwnerInfo.nOwnerIndex) ||
			!pSummon.bLive || pSummon.nAction == Define.ACTION_DIE)
			return;

		if (pTargetRange.nKind == (int)RANGE_KIND.RANGE_KIND_TILE)
		{
			if (Util.Check_AttackRange(pTargetRange.nSide, pTargetRange.nAngle, pMerce.nAngle, pMerce.ptMerce, pSummon.ptSummon))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_SUMMON, nSummonIndex, pMerce.nAngle, pActionValue);
		}
		else
		{
			if (Util.Get_CalcuCollision(pMerce.ptMerce, pTargetRange.nAngle, pTargetRange.nFront, pTargetRange.nSide, pMerce.nAngle, pSummon.ptSummon))
				cMap.Set_TargetList(Define.ATTACKER_MERCE, nMerceIndex, pAttackInfo, Define.TARGET_SUMMON, nSummonIndex, pMerce.nAngle, pActionValue);
		}
	}

	//----------------------------------------------------------------------------
	// 용병 진행
	//----------------------------------------------------------------------------
	public void Object_Proc()
	{
		for (int i1 = 0; i1 < MAX_MERCE_COUNT; i1++)
		{
			CMerceObj pMerce = m_pMerce[i1];
			if (!pMerce.bLive)
				continue;
			// Because of the &&, MerceSkill_Check runs only once the frame is past the end. When
			// it starts a new skill, control falls to the else branch with the new state.
			if (pMerce.pFrameInfo.nAniFrame > pMerce.pSpr.pSprAni[pMerce.nAniNo].nCnt-1 && !MerceSkill_Check(i1, pMerce.nAngle))
			{
				pMerce.bLive = false;
				Set_MerceEffect(pMerce.ptMerce, 104, (int)LAYER.LAYER_CLIENTUI);
			}
			else
			{
				if (pMerce.nAction == Define.ACTION_SKILL)
					Merce_SkillTarget_Proc(i1);

                else if (pMerce.nAction == Define.ACTION_DASH)
					DashDelay_Proc(i1);
				
				// Animation-driven movement is skipped while dashing, because DashDelay_Proc moves
				// the helper then.
				if (pMerce.nAction != Define.ACTION_DASH)
					Merce_SpriteMove(pMerce);
			}
		}
	}

	//----------------------------------------------------------------------------
	// 대쉬 딜레이 처리
	//----------------------------------------------------------------------------
	public void DashDelay_Proc(int nIndex)
	{
		CMerceObj pMerce = m_pMerce[nIndex];
		CDashInfo pDashInfo = pMerce.pDashInfo;
		
		// 대쉬 딜레이
		if (--pDashInfo.nDashDelay < 0)
		{
			// The speed falls by 4 per step: step 0 moves 40, step 3 moves 28 and step 6 moves 16.
			int nDashSpeed = 40 - (pDashInfo.nDashCount << 2);
			// An afterimage is recorded only for steps whose full move succeeded. nDashCount still
			// advances after a blocked step.
			if (pDashInfo.nDashCount < 7 && Merce_MoveValue(pMerce, pMerce.nAngle, nDashSpeed, (int)MONSTER_MOVE.MONSTER_MOVE_DASH))
				Set_DashEffect(pMerce, nDashSpeed);
			else if (pDashInfo.nDashCount >= 7)
				Merce_SetState(pMerce, Define.ACTION_STAND, pMerce.nAngle);
			pDashInfo.nDashCount++;
		}
	}

	//----------------------------------------------------------------------------
	// 용병 스프라이트 이동
	//----------------------------------------------------------------------------
	public void Merce_SpriteMove(CMerceObj pMerce)
	{
		int nMonMove = pMerce.pSpr.pSprAni[pMerce.nAniNo].nMoveX[(int)pMerce.pFrameInfo.nAniFrame];
		int nMonMoveY = pMerce.pSpr.pSprAni[pMerce.nAniNo].nMoveY[(int)pMerce.pFrameInfo.nAniFrame];

		int nState = Util.Get_AngleToDir(pMerce.nAngle);
		double angleSin;
		double angleCos;
		int nMoveType = (int)MONSTER_MOVE.MONSTER_MOVE_ATTACK;
		int nMoveSpeed = 0;
		int nMoveAngle = 0;

		// Movement applies only on the first pass of a frame, when nRepeatCount is 0. If both
		// offsets are nonzero, only the x offset is used.
		if (pMerce.pFrameInfo.nRepeatCount == 0 && (nMonMove != 0 || nMonMoveY != 0))
		{
			if (nMonMove != 0)
			{
				// The facing direction and the sign of the offset pick the angle. For example,
				// when facing north, a negative x offset moves at angle + 90 and a positive one at
				// angle - 90.
				if (nState == (int)DIR.DIR_NORTH)
				{
					if (nMonMove < 0)
						nMoveAngle = pMerce.nAngle + 90;
					else
						nMoveAngle = pMerce.nAngle - 90;
				}
				else if (nState == (int)DIR.DIR_EAST)
				{
					if (nMonMove < 0)
						nMoveAngle = pMerce.nAngle;
					else
						nMoveAngle = (pMerce.nAngle + 180) % 360;
				}
				else if (nState == (int)DIR.DIR_SOUTH)
				{
					if (nMonMove < 0)
						nMoveAngle = (pMerce.nAngle + 270) % 360;
					else
						nMoveAngle = (pMerce.nAngle + 90) % 360;
				}
				else
				{
					if (nMonMove < 0)
						nMoveAngle = pMerce.nAngle + 180;
					else
						nMoveAngle = pMerce.nAngle;
				}
				nMoveSpeed = nMonMove;
			}
			else
			{
				if (nState == (int)DIR.DIR_NORTH)
				{
					if (nMonMoveY < 0)
						nMoveAngle = (pMerce.nAngle + 180) % 360;
					else
						nMoveAngle = pMerce.nAngle;
				}
				else if (nState == (int)DIR.DIR_EAST)
				{
					if (nMonMoveY < 0)
						nMoveAngle = (pMerce.nAngle + 90) % 360;
					else
						nMoveAngle = pMerce.nAngle - 180;
				}
				else if (nState == (int)DIR.DIR_SOUTH)
				{
					if (nMonMoveY < 0)
						nMoveAngle = pMerce.nAngle ;
					else
						nMoveAngle = (pMerce.nAngle + 180) % 360;
				}
				else
				{
					if (nMonMoveY < 0)
						nMoveAngle = (pMerce.nAngle + 270) % 360;
					else
						nMoveAngle = pMerce.nAngle + 90;
				}
				nMoveSpeed = nMonMoveY;
			}
            angleSin = Util.Get_MathSin(nMoveAngle);
            angleCos = -Util.Get_MathCos(nMoveAngle);
            // The same 16-unit stepping as Merce_MoveValue, with the sign of the offset dropped
            // because it already chose the angle.
            int nMoveCount = Util.ABS(nMoveSpeed) / 16;
			int nRemainSpeed = Util.ABS(nMoveSpeed) - nMoveCount * 16;

			for (int i = 0; i < nMoveCount; i++)
			{
				int x = Util.ROUND_OFF(angleSin * 16);
				int y = Util.ROUND_OFF(angleCos * 16);
				ptChar.x = pMerce.ptMerce.x + x;
				ptChar.y = pMerce.ptMerce.y + y;
				
				// A blocked step ends the method, leaving earlier steps both applied to the
				// position and added to ptSprite.
				if (!Merce_Moveable_Check(pMerce, ptChar, nMoveType))
					return;
				Util.SetMovePoint(ptSprite, x, y);
			}

			if (nRemainSpeed != 0)
			{
				int x = Util.ROUND_OFF(angleSin * nRemainSpeed);
				int y = Util.ROUND_OFF(angleCos * nRemainSpeed);
				ptChar.x = pMerce.ptMerce.x + x;
				ptChar.y = pMerce.ptMerce.y + y;
				if (!Merce_Moveable_Check(pMerce, ptChar, nMoveType))
					return;
				Util.SetMovePoint(ptSprite, x, y);
			}
		}
	}

	//----------------------------------------------------------------------------
	// 대쉬 이펙트 설정
	//----------------------------------------------------------------------------
	public void Set_DashEffect(CMerceObj pMerce, int nSpeed)
	{
        CDashInfo pDashInfo = pMerce.pDashInfo;
        // nDashCount is below 7 whenever DashDelay_Proc calls this, so slots 0 to 6 are used.
        CDashEffect pDashEffect = pDashInfo.pDashEffect[(int)pDashInfo.nDashCount];
		int x = Util.ROUND_OFF(Util.Get_MathSin(pMerce.nAngle) * nSpeed);
		int y = Util.ROUND_OFF(-(Util.Get_MathCos(pMerce.nAngle) * nSpeed));

		pDashEffect.nAniNo = pMerce.nAniNo;
		// Four frames, which DashEffect_Draw turns into alpha values of 40, 30, 20 and 10.
		pDashEffect.nAniCnt = 4;
		pDashEffect.nFrame = 0;
		pDashEffect.ptPos.x = pMerce.ptMerce.x - x;
		pDashEffect.ptPos.y = pMerce.ptMerce.y - y;
		
		pDashEffect.bEffect = true;
	}


	//----------------------------------------------------------------------------
	// 용병 그리기
	//----------------------------------------------------------------------------
	public void Object_Draw(int nMerceIndex)
	{
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		if (!pMerce.bLive)
			return;
		int clientPosX = pMerce.ptMerce.x - cMap.ptScreenStart.x;
		int clientPosY = pMerce.ptMerce.y - cMap.ptScreenStart.y;
		
		if (pMerce.nAction == Define.ACTION_DASH)
		{
			DashEffect_Draw(pMerce);
			Dash_Draw(pMerce, clientPosX, clientPosY);
		}
		else
			cSprite.Sprite_drawAni(pMerce.pSpr, pMerce.pEffectSpr, pMerce.nAniNo, pMerce.pFrameInfo, clientPosX, clientPosY, (int)DRAWTYPE.DRAWTYPE_TILEMOVE, ptSprite);

		Casting_Effect_Draw(pMerce);
	}

	//----------------------------------------------------------------------------
	// 대쉬 이펙트 그리기
	//----------------------------------------------------------------------------
	public void DashEffect_Draw(CMerceObj pMerce)
	{
		int clientPosX, clientPosY;

		for (int i = Define.MAX_DASHEFFECT_COUNT - 1; i >= 0; i--)
		{
			CDashEffect pDashEffect = pMerce.pDashInfo.pDashEffect[i];
			if (!pDashEffect.bEffect)
				continue;
			clientPosX = pDashEffect.ptPos.x - cMap.ptScreenStart.x;
			clientPosY = pDashEffect.ptPos.y - cMap.ptScreenStart.y;
			cSprite.Sprite_draw(pMerce.pSpr, pMerce.pEffectSpr, pMerce.nAniNo, 0, clientPosX, clientPosY, 40 - pDashEffect.nFrame * 10);
		}
	}

	//----------------------------------------------------------------------------
	// 대쉬 Effect Draw
	//----------------------------------------------------------------------------
	public void Dash_Draw(CMerceObj pMerce, int nPosX, int nPosY)
	{
		CDashInfo pDashInfo = pMerce.pDashInfo;

		int clientPosX = pDashInfo.ptDash.x - cMap.ptScreenStart.x;
		int clientPosY = pDashInfo.ptDash.y - cMap.ptScreenStart.y;

		if (pMerce.nAngle < 90 || pMerce.nAngle >= 270)
		{
			cSprite.Sprite_draw(pMerce.pSpr, pMerce.pEffectSpr, pMerce.nAniNo, 0, nPosX, nPosY);
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, clientPosX, clientPosY, 0);
		}
		else
		{
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, null, 29, pDashInfo.pFrameInfo, clientPosX, clientPosY, 0);
			cSprite.Sprite_draw(pMerce.pSpr, pMerce.pEffectSpr, pMerce.nAniNo, 0, nPosX, nPosY);
		}
	}

	//----------------------------------------------------------------------------
	// 용병 그림자 그리기
	//----------------------------------------------------------------------------
	public void Shadow_Draw(int nMerceIndex)
	{
		CMerceObj pMerce = m_pMerce[nMerceIndex];
		if (!pMerce.bLive)
			return;
		int nZoomSize = Util.GetShadowZoom(pMerce.nWidth);
        int	clientPosX = pMerce.ptMerce.x - cMap.ptScreenStart.x;
        int clientPosY = pMerce.ptMerce.y - cMap.ptScreenStart.y;

		cGraphics.Set_ZoomEffect(Graphics.EFFECT_ZOOM_ALPHA, clientPosX, clientPosY, 0, nZoomSize, nZoomSize, 100);
		cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, clientPosX, clientPosY);
		cGraphics.ZoomEffect_Init();
	}

	//----------------------------------------------------------------------------
	// 용병 Casting Effect Draw
	//----------------------------------------------------------------------------
	public void Casting_Effect_Draw(CMerceObj pMerce)
	{
		int clientPosX = pMerce.ptMerce.x - cMap.ptScreenStart.x;
		int clientPosY = pMerce.ptMerce.y - cMap.ptScreenStart.y;
		cGraphics.Casting_Effect_Draw(pMerce.pFrameInfo.pCasting, pMerce.pCastFrameInfo, pMerce.pCastFrameInfo2, pMerce.nHeight, clientPosX, clientPosY);
	}

	//----------------------------------------------------------------------------
	// 용병 UI Effect Draw (이팩트 몇개)
	//----------------------------------------------------------------------------
	public void Merce_UiEffect_Draw()
	{
	}

}
