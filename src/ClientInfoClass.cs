/*
 * Client models for inventory items, missions, particles, skill targeting and pathfinding. CItem
 * is the only type with behaviour: it resets itself on construction, copies itself into another
 * item, and fills itself from server equipment or pet food records. It keeps level, grade, stack,
 * enchant, refining and transcend values in Protect wrappers, read through GetValue and written
 * through SetValue. The other classes only hold data, and their constructors fill their fixed-size
 * object arrays so every slot can be used at once.
 */
using UnityEngine;

public class CItem  
{
	/// <summary>
	/// Matches the length of nMagicSocket.
	/// </summary>
	public const int MAX_MAGIC_COUNT = 4;

	// 아이템 카테고리 (DataCate)
	public enum ITEM_TYPE { ITEM = DataCate.EQUIP, PIECE = DataCate.WING, COSTUME = DataCate.AVATAR, ETC = DataCate.FUNC }
	// 장비 타입 (DataType.EQUIP_*)
	public enum EQUIP_TYPE { WEAPON = DataType.EQUIP_WEAPON, HELMET = DataType.EQUIP_HELMET, ARMOUR = DataType.EQUIP_ARMOR, GLOVE = DataType.EQUIP_GLOVES, BOOTS = DataType.EQUIP_BOOTS }
	/// <summary>
	/// Like the enums above, these members take their values from the DataType constants, so
	/// casting between the enum and the constant needs no lookup.
	/// </summary>
	public enum SPECIAL_TYPE { CIRCLET = DataType.EQUIP_RING, MIRROR = DataType.EQUIP_ARMLET }

	public long nDBID;
	public int nGiveMsg;
	public int nGiveCode;
	public int nCode;
	public int nRand;
	public int nCurExp;
	public bool bNew;
	public int nRemainTime;
	public bool bIsEquip;
	public Protect prLevel = new Protect(0);
	public Protect prClass = new Protect(0);
	public Protect prBundle = new Protect(0);
	public Protect prUpGrade = new Protect(0);
	public Protect prRefining = new Protect(0);
	public int[] nAddOpt = new int[3];
	public int[] nMagicSocket = new int[4];
	public Protect prTranscend = new Protect(0);

	public CItem()
	{
		Initilize();
	}

	/// <summary>
	/// Resets the per-item values. nDBID, level, grade, stack count, equip flag and magic sockets
	/// keep what they held. nRemainTime becomes -2, and ConvertFromServer leaves that value in
	/// place for items whose EndHour is not positive.
	/// </summary>
	public void Initilize()
	{
		nGiveMsg = 0;
		nGiveCode = 0;
		nCode = 0;
		prUpGrade.SetValue(0);
		prRefining.SetValue(0);
		Util.Memset(nAddOpt, 0);
		nRand = 0;
		nCurExp = 0;
		prTranscend.SetValue(0);
		bNew = false;
		nRemainTime = -2;
	}

	/// <summary>
	/// Copies into an existing item. Protect values pass through GetValue and SetValue, so the two
	/// items never share a wrapper. Stack count, added options, magic sockets, bNew and the give
	/// fields are not copied, so the target keeps its own.
	/// </summary>
	public void CopyTo(CItem item)
	{
		item.nDBID = nDBID;
		item.nCode = nCode;
		item.nRand = nRand;
		item.prLevel.SetValue(prLevel.GetValue());
		item.prUpGrade.SetValue(prUpGrade.GetValue());
		item.prTranscend.SetValue(prTranscend.GetValue());
		item.prRefining.SetValue(prRefining.GetValue());
		item.prClass.SetValue(prClass.GetValue());
		item.nCurExp = nCurExp;
		item.nRemainTime = nRemainTime;
		item.bIsEquip = bIsEquip;
	}

	public void SetEquipItem(int code, int grade)
	{
		nCode = code;
		prClass.SetValue(grade);
	}

	public void SetFuncItem(int code, int cnt)
	{
		nCode = code;
		prBundle.SetValue(cnt);
	}

	public void ConvertFromServer(server.EquipItem item)
	{
		nDBID = item.Idx;
		nCode = item.Code;
		prLevel.SetValue(item.Lev);
		prClass.SetValue(item.Grade);
		prBundle.SetValue(0);
		prUpGrade.SetValue(item.Enchant);
		prTranscend.SetValue(item.Transcend);
		prRefining.SetValue(item.Refining);
		nAddOpt[0] = item.Opt1;
		nAddOpt[1] = item.Opt2;
		nRand = item.Plus;
		nCurExp = item.EnExp;

		// Only timed items update nRemainTime, and a negative EndTimer is clamped to 0: -30 gives
		// 0, while 3600 stays 3600. For any other item the existing value is kept.
		if (item.EndHour > 0)
		{
			nRemainTime = (int)(item.EndTimer < 0 ? 0 : item.EndTimer);
		}
	}

	/// <summary>
	/// Pet food supplies only a code and a count. nDBID, experience and remaining time are left
	/// untouched.
	/// </summary>
	public void ConvertFromServer(server.PetFood item)
	{
		nCode = item.Code;
		prLevel.SetValue(0);
		prBundle.SetValue(item.cnt);
		prClass.SetValue(0);
		prUpGrade.SetValue(0);
		prTranscend.SetValue(0);
		prRefining.SetValue(0);
		nAddOpt[0] = 0;
		nAddOpt[1] = 0;
		nRand = 0;
	}
}

public class CMissionInfo  
{
	public CMissionInfo()
	{
		prCount = new Protect(0);
	}

	public int Code { get; set; }

	public Protect prCount { get; set; }

	public bool IsReward { get; set; }

	public void ConvertFromServer(server.Mission info)
	{
		Code = info.Code;
		prCount.SetValue(info.Cnt);
		// Any Reward value other than 1 counts as not rewarded.
		IsReward = info.Reward == 1;
	}
}

public class CNotice  
{
	public int nType;
	public int nCurFrame;
	public string pNotice;
}

public class CParticle  
{
	public CSprite pSpr;
	public int nType;
	public int nKind;
	public int nLayer;
	public int nAniNo;
	public int nMaxTime;
	public int nCurTime;
	public int nZoom;
	public int nAngle;
	public int nMoveAngle;
	public double nMoveSpeed;
	public double nSpeed;
	public int nMinAngle;
	public int nMaxAngle;
	public bool bEffect;
	public CFrameInfo pFrameInfo = new CFrameInfo();
	public CPoint ptPos = new CPoint();
}

public class CSkillDamage  
{
	public int nDmgFrame;
	public int nDmgStartAngle;
	public int nDmgEndAngle;
	public int nDmgRangeW;
	public int nDmgRangeH;
	public int nDmgShake;
	public CPoint ptDmg = new CPoint();
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CActionValue pActionValue = new CActionValue();
}

public class CSkillTarget  
{
	public CSprite pSpr;
	public int nAttacker;
	public int nAttackerIndex;
	public int nAniCnt;
	public int nCurFrame;
	public int nSkillType;
	public int nDmgPer;
	public int nHoldStart;
	public int nHoldEnd;
	public int nHoldTime;
	public int nHoldMax;
	public int nFlyStart;
	public int nFlyEnd;
	public int nFlyTime;
	public int nPullStart;
	public int nPullEnd;
	public int nPullTime;
	public CSkillDamage[] pDamage = new CSkillDamage[20];
	public CPoint ptPos = new CPoint();
	public CPoint ptMove = new CPoint();
	public CSkillEffect[] pEffect = new CSkillEffect[30];
	public CAttackInfo pAttackInfo = new CAttackInfo();

	/// <summary>
	/// Fills all 20 damage slots and all 30 effect slots up front. These loop counts must stay in
	/// step with the array sizes above.
	/// </summary>
	public CSkillTarget()
	{
		for (int i = 0; i < 20; i++)
		{
			pDamage[i] = new CSkillDamage();
		}

		for (int i = 0; i < 30; i++)
		{
			pEffect[i] = new CSkillEffect();
		}
	}
}

public class CTalk  
{
	public string pTalk;
	public int nCode;
	public int nCurOffset;
	public int nStartOffset;
	public int nDrawOffset;
	public int nFaceKind;
	public int nFacePos;
	public CFrameInfo pFrameInfo = new CFrameInfo();
}

public class CTargetInfo  
{
	public CSprite pSpr;
	public int nAttacker;
	public int nAttackerIndex;
	public int nTarget;
	public int nTargetIndex;
	public int nTargetID;
	public int nAngle;
	public int nKind;
	public int nDamage;
	public int nDmgPer;
	public int nDmgType;
	public int nHeight;
	public CPoint ptTarget = new CPoint();
	public CAttackInfo pAttackInfo = new CAttackInfo();
	public CActionValue pActionValue = new CActionValue();
}

public class CTargetRange  
{
	public int nKind;
	public int nFront;
	public int nSide;
	public int nAngle;
	public int nDamage;
}

/// <summary>
/// Adds an input identifier to an integer point, so a touch can be passed wherever a CPoint is
/// expected.
/// </summary>
public class CTouchPoint : CPoint  
{
	public int touchID;
}

public class CTownNpc  
{
	public int nMapNo;
	public int nNpcCode;
	public int nPosX;
	public int nPosY;
}

public class CTransformMode  
{
	public int nClass;
	public int nLevel;
	public int nWeapon;
	public int nWing;
	public int nAvatar;
	public int nInvestKind;
	public int nInvestValue;
	public int nChangeHotkey;
	public bool bBeforeSave;
	/// <summary>
	/// Holds nine item ids, the same count as the equipment slots in CCharInfo.
	/// </summary>
	public long[] nItemDBID = new long[9];
	public int[] nHotkey = new int[10];

	/// <summary>
	/// -1 marks that no invest kind has been chosen yet.
	/// </summary>
	public CTransformMode()
	{
		nInvestKind = -1;
	}
}

public class CActionList  
{
	public int nKind;
	public int nValue;
	public int nAngle;
	public int nCurFrame;
}

public class CActionValue  
{
	public int nAtkFrame;
	public int nBlow;
	public int nKnock;
	public int nUpper;
	public int nPull;
	public int nSpecialAction;
	public int nSpecialTime;
}

public class CFindPath  
{
	public int nIndex;
	public int nFrame;
	public bool bReset;
	public CPoint[] ptPos = new CPoint[200];

	/// <summary>
	/// Creates all 200 path points at construction, so a path can be written by index with no
	/// allocation.
	/// </summary>
	public CFindPath()
	{
		for (int i = 0; i < 200; i++)
		{
			ptPos[i] = new CPoint();
		}
	}
}
