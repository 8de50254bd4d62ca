/*
 * Tracks up to 20 other players on a town map in a fixed pool of CTownUserObj slots, and sends the
 * local player's enter, info, move and leave messages through TownNetwork. Incoming data reaches a
 * slot through TownUserInfo_Load or SetTownUserInfo(charDBID, info), which copy it in and raise
 * bSetInfo. The per-frame Object_Proc applies that pending data, loads changed costume parts and
 * steps each live user along its path. Object_Draw, TownUserInfo_Draw and Shadow_Draw render a
 * slot relative to the map's screen origin. Initialize must run before any method that uses the
 * cached singletons such as cMap, cTownPet or cText.
 */
using UnityEngine;
using server;

public class TownUser
{
    public const int MAX_TOWNUSER_COUNT = 20;

    private static TownUser _instance;

    /// <summary>
    /// The slot index is also the index used for the map sort entry and for the pet in
    /// cTownPet.Object_Proc.
    /// </summary>
    public CTownUserObj[] m_pTownUser = new CTownUserObj[MAX_TOWNUSER_COUNT];
    private ForceSprite cSprite;
    private Util cUtil;
    private Graphics cGraphics;
    private Map cMap;
    private SelectEffect cSelectEffect;
    private TownPet cTownPet;
    private ForceText cText;
    /// <summary>
    /// _GetMyEnterInfo and _GetMyMoveInfo overwrite and return these same two objects on each call,
    /// so a caller holding an earlier result sees the newer values.
    /// </summary>
    private TownUserEntrance _MyEnterInfo = new TownUserEntrance();
    private TownUserInfo _MyMoveInfo = new TownUserInfo();
    /// <summary>
    /// A one-element array serves as a counter passed by reference into TownUser_Init, which
    /// advances it.
    /// </summary>
    private int[] nTownUserIndex = new int[1];
    private CPoint ptChar = new CPoint();

    #region Singleton
    /// <summary>
    /// Every slot is created up front, so the pool never holds null entries.
    /// </summary>
    private TownUser()
    {
        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i) m_pTownUser[i] = new CTownUserObj();
    }

    public static TownUser Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new TownUser();
            }
            return _instance;
        }
    }
    #endregion

    public void Initialize()
    {
        cSprite = ForceSprite.Instance;
        cUtil = Util.Instance;
        cGraphics = Graphics.Instance;
        cMap = Map.Instance;
        cSelectEffect = SelectEffect.Instance;
        cTownPet = TownPet.Instance;
        cText = ForceText.Instance;
    }

    public void EnterMap(int mapCode)
    {
        // The factory result is cast to the concrete protocol type; if the factory returns another
        // type for this id, the cast throws InvalidCastException.
        TownLoginProtocol tlp = (TownLoginProtocol)ProtocolFactory.Create(3001);
        tlp.MapCode = mapCode;
        TownNetwork.Instance.SendProtocol(tlp);
    }

    public void SendMyInfo()
    {
        TownMessageProtocol tmp = (TownMessageProtocol)ProtocolFactory.Create(3002);
        // MessageType 0 carries the full entrance record, while SendMyMove uses 1 with the smaller
        // move record.
        tmp.MessageType = 0;
        tmp.m_pTownUserEntrance = this._GetMyEnterInfo();
        TownNetwork.Instance.SendProtocol(tmp);
    }

    public void SendMyMove()
    {
        TownMessageProtocol tmp = (TownMessageProtocol)ProtocolFactory.Create(3002);
        tmp.MessageType = 1;
        tmp.m_pTownUserInfo = this._GetMyMoveInfo();
        TownNetwork.Instance.SendProtocol(tmp);
    }

    public void LeaveMap()
    {
        TownLeaveProtocol tlp = (TownLeaveProtocol)ProtocolFactory.Create(3003);
        TownNetwork.Instance.SendProtocol(tlp);
    }

    public TownUserEntrance _GetMyEnterInfo()
    {
        CSlotInfo slot = GameGlobal.m_pSlotInfo;
        CPoint pos = Hero.Instance.m_pHero.ptHero;
        _MyEnterInfo.UserName = slot.pName;
        // These casts are unchecked by default, so a code or coordinate outside the byte or short
        // range keeps only its low bits.
        _MyEnterInfo.UserClass = (byte)slot.nClass;
        _MyEnterInfo.UserWeapon = (short)slot.nWeapon;
        _MyEnterInfo.UserWing = (short)slot.nWing;
        _MyEnterInfo.UserAvatar = (short)slot.nAvatar;
        _MyEnterInfo.UserPosx = (short)pos.x;
        _MyEnterInfo.UserPosy = (short)pos.y;
        CPetObj pet = Pet.Instance.m_pPet;
        _MyEnterInfo.PetCode = pet.nCode;
        _MyEnterInfo.PetClass = (byte)pet.nClass;
        _MyEnterInfo.PetEnchant = (byte)pet.nEnchant;
        _MyEnterInfo.PetTranscend = (byte)pet.nTranscend;
        CGuildInfo guild = GuildManager.Instance.m_pMyGuild;
        _MyEnterInfo.GuildIdx = guild.nGuildDBID;
        _MyEnterInfo.GuildFlag = (byte)guild.nFlag;
        _MyEnterInfo.GuildName = guild.pName;

        // UserPower is the sum of the class-specific basic ability and the basic ability at index
        // 3.
        int atkAbilIdx = AbilityManager.Instance.GetClassAbilityType(slot.nClass);
        int atk = HeroAbilityManager.Instance.GetHeroBasicAbility(atkAbilIdx);
        int def = HeroAbilityManager.Instance.GetHeroBasicAbility(3);
        _MyEnterInfo.UserPower = atk + def;
        return _MyEnterInfo;
    }

    public TownUserInfo _GetMyMoveInfo()
    {
        CSlotInfo slot = GameGlobal.m_pSlotInfo;
        CPoint pos = Hero.Instance.m_pHero.ptHero;
        _MyMoveInfo.UserClass = (byte)slot.nClass;
        _MyMoveInfo.UserWeapon = (short)slot.nWeapon;
        _MyMoveInfo.UserWing = (short)slot.nWing;
        _MyMoveInfo.UserAvatar = (short)slot.nAvatar;
        _MyMoveInfo.UserPosx = (short)pos.x;
        _MyMoveInfo.UserPosy = (short)pos.y;
        return _MyMoveInfo;
    }

    /// <summary>
    /// 타운유저 초기화
    /// </summary>
    public void TownUser_Init(int nCode, int[] nIndex, CSortObj pSort)
    {
        // nIndex[0] picks the slot and is incremented at the end, so successive calls fill slots
        // 0, 1, 2 and so on.
        CTownUserObj pTownUser = m_pTownUser[nIndex[0]];

        pTownUser.bLoad = false;
        pTownUser.bLive = false;
        pTownUser.bSetInfo = false;
        pTownUser.nCode = nCode;
        // The slot is parked far off the map at (-10000, -10000) until real data places it.
        TownUser_SetPos(pTownUser, -10000, -10000);
        pTownUser.nAniNo = 0;
        // This 64×90 size is what TownUserInfo_Draw uses to place the name and what Shadow_Draw
        // uses to scale the shadow.
        pTownUser.nWidth = 64;
        pTownUser.nHeight = 90;
        // The sort entry receives the slot index and the slot's own position point, so later moves
        // of ptTownUser are seen through the same object.
        cMap.Set_ObjectSort_Info(pSort, 2, 0, nIndex[0], pTownUser.ptTownUser);

        ++nIndex[0];
    }

    /// <summary>
    /// 타운유저 정보 초기화
    /// </summary>
    public void TownUser_InfoInit()
    {
        // The TownNetwork queue is cleared before every slot is reset.
        Singleton<TownNetwork>.Instance.ClearQueue();

        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i) TownUser_InfoInit(m_pTownUser[i]);
    }

    /// <summary>
    /// 타운유저 정보 초기화
    /// </summary>
    public void TownUser_InfoInit(CTownUserObj pTownUser)
    {
        pTownUser.bLoad = false;
        pTownUser.bLive = false;
        pTownUser.bSetInfo = false;

        Util.FindPath_Init(pTownUser.pFindPath);
        // A cleared slot holds nCharDBID 0 and neither bLoad nor bLive.
        pTownUser.nCharDBID = 0;
        // nClass 0 lies outside the accepted range 1–9, so the first valid class in
        // SetTownUserInfo always loads the character sprite.
        pTownUser.nClass = 0;
        // -2 makes CostumeChangeLoad load each part once real codes arrive, as long as those codes
        // differ from -2.
        pTownUser.nWeapon = -2;
        pTownUser.nWing = -2;
        pTownUser.nAvatar = -2;
        pTownUser.nFlag = -1;
        TownUser_SetPos(pTownUser, -10000, -10000);
        pTownUser.nAniNo = 0;
        pTownUser.pName = string.Empty;
        pTownUser.pGuildName = string.Empty;
        cTownPet.Pet_InfoInit(pTownUser.pPet);
    }

    /// <summary>
    /// 타운유저 정렬정보 초기화
    /// </summary>
    public void TownUser_SortInit()
    {
        // Together with the counter starting at 0, slot i is linked to cMap.m_pSort[383 + i], so
        // entries 383 through 402 are used.
        int nSortIndex = 383;

        Util.Memset(nTownUserIndex, 0);

        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            // The counter is read before TownUser_Init advances it, so the sort entry and the slot
            // index stay equal on every pass.
            TownUser_Init(0, nTownUserIndex, cMap.m_pSort[nSortIndex + nTownUserIndex[0]]);
        }
    }

    /// <summary>
    /// 기존 유저냐?
    /// </summary>
    public bool IsExistTownUser(long charDBID, TownUserEntrance info)
    {
        // Only loaded slots are matched; a match copies the new data in and flags it as pending,
        // so a repeated entrance refreshes the existing slot instead of taking a second one.
        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];


            if (pTownUser.bLoad == false) continue;
            if (pTownUser.nCharDBID == charDBID)
            {
                pTownUser.pTownUserInfo.CopyToInfo(info);
                pTownUser.bSetInfo = true;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 타운유저를 추가
    /// </summary>
    public bool TownUserInfo_Load(long charDBID, TownUserEntrance info)
    {
        // False is returned both when the user already had a slot (which was refreshed) and when
        // all 20 slots are taken, in which case the data is dropped.
        if (IsExistTownUser(charDBID, info)) return false;

        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];

            if (pTownUser.bLoad) continue;

            // The free slot is reset first, so no equipment, name or path from a previous occupant
            // carries over.
            this.TownUser_InfoInit(pTownUser);
            pTownUser.nCharDBID = charDBID;
            pTownUser.pTownUserInfo.CopyToAll(info);
            pTownUser.bLoad = true;
            pTownUser.bSetInfo = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 타운유저 삭제
    /// </summary>
    public void TownUser_Exit(long charDBID)
    {
        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];

            // Only the first slot holding that id is reset; an unknown id changes nothing.
            if (pTownUser.nCharDBID != charDBID) continue;
            
            this.TownUser_InfoInit(pTownUser);
            return;
        }
    }

    /// <summary>
    /// An update for an id with no loaded slot is ignored; a matched update is applied on the next
    /// Object_Proc.
    /// </summary>
    public void SetTownUserInfo(long charDBID, TownUserInfo info)
    {
        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];

            if (pTownUser.bLoad == false) continue;
            if (pTownUser.nCharDBID == charDBID)
            {
                pTownUser.pTownUserInfo.CopyToInfo(info);
                pTownUser.bSetInfo = true;
                return;
            }
        }
    }

    /// <summary>
    /// bSetInfo is cleared before any checks, so each copied update is used once, even when the
    /// class check below returns early.
    /// </summary>
    public void SetTownUserInfo(CTownUserObj pTownUser)
    {
        if (!pTownUser.bLoad || !pTownUser.bSetInfo) return;
        pTownUser.bSetInfo = false;

        Util.FindPath_Init(pTownUser.pFindPath);
        TownUserEntrance pInfo = pTownUser.pTownUserInfo;
        int nClass = pInfo.UserClass;
        int nAvatar = pInfo.UserAvatar;
        int nWeapon = pInfo.UserWeapon;
        int nWing = pInfo.UserWing;

        // The target is kept in the shared ptChar, which each call overwrites.
        ptChar.x = pInfo.UserPosx;
        ptChar.y = pInfo.UserPosy;

        // Only classes 1–9 are accepted; with class 10 the method returns before bLive is set, so
        // a slot that was never live stays hidden.
        if (nClass <= 0 || nClass >= 10) return;

        if (pTownUser.nClass != nClass)
        {
            pTownUser.nClass = nClass;

            // The character sprite is reloaded only when the class changes; costume parts are
            // recorded next and loaded later.
            CharacterLoader.Character(pTownUser.pSpr, nClass);
        }
        this.CostumeChange(pTownUser, nAvatar, nWeapon, nWing);

        // On first appearance the user is placed directly at the target, standing; once live, a
        // path is searched from the current position to the new target and walked by
        // TownUser_Move_Proc.
        if (pTownUser.bLive == false)
        {
            TownUser_SetPos(pTownUser, ptChar.x, ptChar.y);
            TownUser_SetState(pTownUser, CC.STATE_STANDING, pTownUser.nAngle);
        }
        else
        {
            cMap.PathSearch(pTownUser.pFindPath, pTownUser.ptTownUser, ptChar);
        }

        pTownUser.bLive = true;
        pTownUser.pName = pInfo.UserName;
        pTownUser.nGuildDBID = pInfo.GuildIdx;
        pTownUser.nFlag = pInfo.GuildFlag;
        pTownUser.pGuildName = pInfo.GuildName;
        pTownUser.nPower = pInfo.UserPower;
    }

    /// <summary>
    /// 타운유저 장비 변경
    /// </summary>
    public void CostumeChange(CTownUserObj pTownUser, int nAvatar, int nWeapon, int nWing)
    {
        // Only the wanted codes are stored here; CostumeChangeLoad compares them with the loaded
        // codes on later frames.
        pTownUser.nNextAvatar = nAvatar;
        pTownUser.nNextWeapon = nWeapon;
        pTownUser.nNextWing = nWing;
    }

    /// <summary>
    /// 장비 로딩
    /// </summary>
    public bool CostumeChangeLoad(CTownUserObj pTownUser)
    {
        // At most one part is loaded per call, in the order avatar, weapon, wing; if all three
        // changed, loading takes three calls, and true means a part was loaded.
        if (pTownUser.nAvatar != pTownUser.nNextAvatar)
        {
            CharacterLoader.Avatar(pTownUser.pSpr, pTownUser.nClass, pTownUser.nNextAvatar);
            pTownUser.nAvatar = pTownUser.nNextAvatar;
            return true;
        }
        if (pTownUser.nWeapon != pTownUser.nNextWeapon)
        {
            CharacterLoader.Weapon(pTownUser.pSpr, pTownUser.nNextWeapon, pTownUser.nClass);
            pTownUser.nWeapon = pTownUser.nNextWeapon;
            return true;
        }
        if (pTownUser.nWing != pTownUser.nNextWing)
        {
            CharacterLoader.Wing(pTownUser.pSpr, pTownUser.nNextWing);
            pTownUser.nWing = pTownUser.nNextWing;
            return true;
        }
        return false;
    }



    /// <summary>
    /// 타운유저 움직이는 처리
    /// </summary>
    public bool TownUser_Move_Proc(CTownUserObj pTownUser, int nIndex)
    {
        if (!pTownUser.bLive) return false;

        // The pet is set up only on frames where no costume part was loaded.
        if (!this.CostumeChangeLoad(pTownUser)) cTownPet.Pet_Setting(pTownUser, nIndex);

        int nFrame = 8;
        // nSpeed is the number of frames spent on one path segment, CC.CHARACTER_XGAP / 8.
        int nSpeed = CC.CHARACTER_XGAP / nFrame;

        CFindPath pCalc = pTownUser.pFindPath;

        // The path is walked from a high index down to 0: ptPos[nIndex] is the node just reached
        // and ptPos[nIndex - 1] is the next one.
        if (++pCalc.nFrame < nSpeed)
        {
            if (pCalc.nIndex < 1)
            {
                if (pTownUser.nAction != CC.STATE_STANDING) TownUser_SetState(pTownUser, CC.STATE_STANDING, pTownUser.nAngle);
                Util.FindPath_Init(pCalc);
                return false;
            }
            CPoint pos1 = pCalc.ptPos[pCalc.nIndex], pos2 = pCalc.ptPos[pCalc.nIndex-1];
            // Segments with any negative coordinate are skipped by stepping the index down; if
            // that runs past node 1 the user stops and the path is cleared.
            while (pos2.x < 0 || pos2.y < 0 || pos1.x < 0 || pos1.y < 0)
            {
                if (--pCalc.nIndex < 1)
                {
                    if (pTownUser.nAction != CC.STATE_STANDING) TownUser_SetState(pTownUser, CC.STATE_STANDING, pTownUser.nAngle);
                    Util.FindPath_Init(pCalc);
                    return false;
                }
                pos1 = pCalc.ptPos[pCalc.nIndex]; pos2 = pCalc.ptPos[pCalc.nIndex - 1];
            }
            pTownUser.nAngle = Util.Get_CalcuAngle(pTownUser.ptTownUser, pos2, pTownUser.nAngle);
            TownUser_SetAngle(pTownUser, pTownUser.nAngle);
            // The position is interpolated linearly along the segment: with pos1.x 100, pos2.x
            // 164, nSpeed 8 and nFrame 4, x becomes 100 + 4 × 64 / 8 = 132.
            Util.SetPoint(pTownUser.ptTownUser, pos1.x + pCalc.nFrame * (pos2.x - pos1.x) / nSpeed, pos1.y + pCalc.nFrame * (pos2.y - pos1.y) / nSpeed);
        }
        else
        {
            // When nFrame reaches nSpeed the user snaps to the next node and the frame count
            // restarts; reaching node 0 switches to standing and clears the path, yet this frame
            // still returns true.
            if (--pCalc.nIndex < 0)
            {
                if (pTownUser.nAction != CC.STATE_STANDING) TownUser_SetState(pTownUser, CC.STATE_STANDING, pTownUser.nAngle);
                Util.FindPath_Init(pCalc);
                return false;
            }
            CPoint pos = pCalc.ptPos[pCalc.nIndex];

            pCalc.nFrame = 0;
            Util.SetPoint(pTownUser.ptTownUser, pos);

            // The state changes only when it differs, because TownUser_SetAction resets the frame
            // info and would otherwise restart the running animation every segment.
            if (pTownUser.nAction != CC.STATE_RUNNING) TownUser_SetState(pTownUser, CC.STATE_RUNNING, pTownUser.nAngle);

            if (pCalc.nIndex <= 0)
            {
                if (pTownUser.nAction != CC.STATE_STANDING) TownUser_SetState(pTownUser, CC.STATE_STANDING, pTownUser.nAngle);
                Util.FindPath_Init(pCalc);
            }
        }
        return true;
    }

    /// <summary>
    /// Sprites are released for all 20 slots, whether or not they are loaded, and then the pets are
    /// released.
    /// </summary>
    public void TownUser_Release()
    {
        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];
            CharacterLoader.Release(pTownUser.pSpr);
        }
        cTownPet.Pet_Release();
    }

    public void TownUser_SetPos(CTownUserObj pTownUser, int nPosX, int nPosY)
    {
        pTownUser.ptTownUser.x = nPosX;
        pTownUser.ptTownUser.y = nPosY;
    }

    public void TownUser_SetState(CTownUserObj pTownUser, int nState, int nAngle)
    {
        TownUser_SetAction(pTownUser, nState, nAngle);
    }

    public void TownUser_SetAction(CTownUserObj pTownUser, int nAction, int nAngle)
    {
        pTownUser.nAction = nAction;
        Util.FrameInfo_Init(pTownUser.pFrameInfo);
        this.TownUser_SetAngle(pTownUser, nAngle);
    }

    public void TownUser_SetAngle(CTownUserObj pTownUser, int nAngle)
    {
        int[] nDir = pTownUser.pSpr.nAct;
        int nDirection = Util.Get_AngleToDir(nAngle);
        // The stored angle is wrapped by CC.ANGLE_360, while the direction comes from the
        // unwrapped input.
        pTownUser.nAngle = nAngle % CC.ANGLE_360;
        // The animation number is the action's base entry in pSpr.nAct plus the direction offset.
        pTownUser.nAniNo = nDir[pTownUser.nAction] + nDirection;
    }

    //---------------------------------------------------------//

    public void Object_Proc()
    {
        // nIndex always equals i and is passed on as the pet index.
        int nIndex = 0;

        for (int i = 0; i < MAX_TOWNUSER_COUNT; ++i)
        {
            CTownUserObj pTownUser = m_pTownUser[i];
            // Order per slot: apply pending data, then move, then update the pet.
            SetTownUserInfo(pTownUser);
            this.TownUser_Move_Proc(pTownUser, nIndex);
            cTownPet.Object_Proc(nIndex);
            nIndex++;
        }
    }

    public void Object_Draw(int nIndex)
    {
        CTownUserObj pTownUser = m_pTownUser[nIndex];
        if (!pTownUser.bLive) return;

        // World coordinates become screen coordinates by subtracting the map's screen start.
        int nPosX = pTownUser.ptTownUser.x - cMap.ptScreenStart.x;
        int nPosY = pTownUser.ptTownUser.y - cMap.ptScreenStart.y;

        cSprite.SetCostumeEffect(pTownUser.pSpr, pTownUser.nWing, pTownUser.nAngle, true);

        cSprite.Sprite_drawAni(pTownUser.pSpr, pTownUser.pEffectSpr, pTownUser.nAniNo, pTownUser.pFrameInfo, nPosX, nPosY, 1);

        pTownUser.pSpr.pCostumeEffect.bDraw = false;
        TownUserInfo_Draw(pTownUser, nPosX, nPosY);
    }

    public void TownUserInfo_Draw(CTownUserObj pTownUser, int nPosX, int nPosY)
    {
        cText.SetTextInfo(DefineColor.WHITE, 14);
        // The name sits 20 pixels above the top of the 90-pixel body; that 20 comes from
        // MAX_TOWNUSER_COUNT, so changing the pool size also moves the name and the flag icon.
        cText.DrawText(pTownUser.pName, nPosX, nPosY - pTownUser.nHeight - MAX_TOWNUSER_COUNT, TextAnchor.LowerCenter);

        // Guild line and flag are drawn only when nGuildDBID is positive.
        if (pTownUser.nGuildDBID > 0)
        {
            cText.SetTextInfo(DefineColor.GREEN, 14);
            int nWidth = cText.DrawTextWidth(pTownUser.pGuildName, nPosX, nPosY - pTownUser.nHeight, TextAnchor.LowerCenter);
            // The flag is placed left of the centred guild name at nPosX - (nWidth + 40) / 2; with
            // a text width of 60 it starts 50 pixels left of centre.
            IconPool.Instance.FlagIcon_Draw(pTownUser.nFlag, nPosX - ((nWidth + 40) >> 1), nPosY - pTownUser.nHeight - MAX_TOWNUSER_COUNT, MAX_TOWNUSER_COUNT);
        }
    }

    /// <summary>
    /// 타운유저 그림자 출력
    /// </summary>
    public void Shadow_Draw(int nIndex)
    {
        CTownUserObj pTownUser = m_pTownUser[nIndex];
        // The shadow size is computed before the liveness check, so it is computed even for hidden
        // slots.
        int nSize = Util.GetShadowZoom(pTownUser.nWidth);

        if (!pTownUser.bLive) return;

        int nPosX = pTownUser.ptTownUser.x - cMap.ptScreenStart.x;
        int nPosY = pTownUser.ptTownUser.y - cMap.ptScreenStart.y;

        // The zoom set here applies to the shadow sprite drawn next and is followed by
        // ZoomEffect_Init.
        cGraphics.Set_ZoomEffect(200, nPosX, nPosY, 0, nSize, nSize, 100);
        cSprite.Sprite_draw(GameGlobal.m_pCommonSpr, null, 7, 0, nPosX, nPosY);
        cGraphics.ZoomEffect_Init();
    }
}
