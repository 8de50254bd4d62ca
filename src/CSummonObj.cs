/*
 * Data holder for a summoned unit: sprites, pathfinding, position, combat stats, owner identity,
 * AI and attack info. Most reference fields are created with the object. pRaidInfoQueue is not, so
 * it stays null until assigned elsewhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using server;

public class CSummonObj
{
	public CSprite				pSpr				= new CSprite();
	public CSprite				pEffectSpr			= new CSprite();
	public CFindPath			pFindPath			= new CFindPath();
	public CPoint				ptSummon			= new CPoint();
	public CFrameInfo			pFrameInfo			= new CFrameInfo();
	public int					nCode, nLayer, nAtt, nWidth, nHeight, nState, nAction, nAniNo, nAngle;
	public int					nLevel, nMaxHP, nCurHP;
	public int					nAttack, nDef, nCri, nDod, nHit;
	public long					nSummonID, nOwnerID;
	public int					nOwnerType, nOwnerIndex;
	public int					nSummonType, nAbilityType;		// 소환 타입
	public int					nSummonTime;		// 소환 시간
	public int					nSpeedFrame;		// 이동 속도
	public int					nTargetType, nTargetIndex;		// 타겟
	public int					nAIState;			// 소환수 AI 상태 체크 	// @Test - Monthly
	/// <summary>
	/// One-element int arrays, created here along with nReadOff.
	/// </summary>
	public int[]				nSaveOff			= new int[1];
	public int[]				nReadOff			= new int[1];
	public bool					bBot, bLoad = false;
	public bool					bLive;
	public RaidUserInfo			pRaidInfo			= new RaidUserInfo();
	public Queue<RaidUserInfo>	pRaidInfoQueue;
	public CMonsterAI			pSummonAI			= new CMonsterAI();
	public CAttackInfo			pAttackInfo			= new CAttackInfo();
}
