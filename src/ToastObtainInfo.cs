using System;
using UnityEngine;
using server;

// [SERVER_UPDATE_150320] 
/// <summary>
/// CItem와 CInfo의 공용 멤버
/// Toast 표시 시, CInfo 데이터를 CItem으로 변환할 때 사용됨.
/// </summary>
public class ToastObtainInfo
{
	public const int TYPE_EQUIP			= 0;
	public const int TYPE_PET			= 1;

	public virtual int OType			{ get; set; }	// CItem.nOKind, CInfo.nType		// @Info nOKind를 OType으로 명칭 변경.
	public virtual int OCode			{ get; set; }	// CItem.nCode, CInfo.nCode
	public virtual int Type				{ get; set; }	// CItem.nKind, CInfo.nKind
	public virtual int Code				{ get; set; }	// CItem.nVnum, CInfo.nVnum
	public virtual int Lev				{ get; set; }	// CItem.prLevel, CInfo.prLevel
	public virtual int Grade			{ get; set; }	// CItem.prClass, CInfo.prClass
	public virtual int Tran				{ get; set; }	// CItem.prTranscend, CInfo.prTranscend
	public virtual int Rand				{ get; set; }	// CItem.nRand, CInfo.nRand
	public virtual int Refi				{ get; set; }	// CItem.prRefining, CInfo.prRarity ( 명칭 차이. )

	/// <summary>
	/// Only equipment fields are copied; OType and OCode are left unchanged.
	/// </summary>
	public void ConvertTo ( CItem item )
	{
		Type	= ToastObtainInfo.TYPE_EQUIP;
		Code	= item.nCode;
		Lev	= item.prLevel.GetValue();
		Grade	= item.prClass.GetValue();
		Tran	= item.prTranscend.GetValue();
		Rand	= item.nRand;
		Refi	= item.prRefining.GetValue();
	}

	/// <summary>
	/// Code holds the monster code rather than the pet code. Level, Rand and Refi keep their
	/// previous values.
	/// </summary>
	public void ConvertTo(CPetInfo pet)
	{
		Type	= ToastObtainInfo.TYPE_PET;
		Code	= pet.nMonsterCode;
		Grade	= pet.prClass.GetValue();
		Tran	= pet.prTranscend.GetValue();
	}
}
