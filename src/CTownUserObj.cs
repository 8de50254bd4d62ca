/*
 * State of one other user shown in town: sprites, path, frame, entrance data, an accompanying pet
 * object, equipment codes and names. The nNext fields sit beside the current weapon, wing and
 * avatar values.
 */
using UnityEngine;
using server;

public class CTownUserObj
{
	public CSprite				pSpr			= new CSprite();
	public CSprite				pEffectSpr		= new CSprite();
	public CPoint				ptTownUser		= new CPoint();
	public CFindPath			pFindPath		= new CFindPath();
	public CFrameInfo			pFrameInfo		= new CFrameInfo();
	public TownUserEntrance		pTownUserInfo	= new TownUserEntrance();
	public CPetObj				pPet			= new CPetObj();	
	public int					nCode, nWidth, nHeight, nAction, nAniNo, nAngle,
								nNextWeapon, nNextWing, nNextAvatar;
	public bool					bLoad			= false;
	public bool					bLive;
	public bool					bSetInfo;
	
	public long					nCharDBID, nGuildDBID;
	public int					nClass, nWeapon, nWing, nAvatar, nFlag, nPower;		// 무기, 날개, 치장 내구도
	public string				pName, pGuildName;
}
