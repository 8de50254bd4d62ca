/*
 * One pet's state, filled from a server PetItem or copied from another instance. Setting Code also
 * refreshes nMonsterCode and nElement from the pet data table, so those two are only valid after
 * Code has been assigned. Level, experience, class, enchant and transcend are kept in Protect
 * holders and read through GetValue.
 */
using UnityEngine;
using server;

public class CPetInfo
{
	public long	nDBID;
	public int nGiveMsg;
	public int nGiveCode;
	// Code 값에 의해 다시 정의되는 값들은 private으로 선언
	private int nCode;
	public int	nEnchantExp;
	public int nElement { get; private set; }
	public int nMonsterCode { get; private set; }
	public int nEquipCombat = -1;
	public int nEquipBattle = -1;
	public bool	bSend, bNew;
	
	public Protect prLevel		= new Protect( 0 );
	public Protect prCurExp		= new Protect( 0 );
	public Protect prClass		= new Protect( 0 );
	public Protect prEnchant	= new Protect( 0 );
	public Protect prTranscend	= new Protect( 0 );
	
	public int Code
	{
		// Code와 의존성이 있는 멤버 변수들은 Getter,Setter에서 초기화
		get { return nCode; }
		set
		{
			nCode = value;
			nMonsterCode = DataUtil.GetInfo ( this.Code, (int)PetData.Pet.ICON );
			nElement = DataUtil.GetInfo ( this.Code, (int)PetData.Pet.ELEMENT);
		}
	}
	
	public void CopyTo( CPetInfo pet )
	{
		pet.nDBID	= nDBID;
		// Assigning Code already recomputes the target's element and monster code. The next two
		// lines then overwrite them with this instance's values.
		pet.Code	= Code;
		pet.nElement = nElement;
		pet.nMonsterCode = nMonsterCode;
		
		pet.prLevel.SetValue( prLevel.GetValue() );
		pet.prCurExp.SetValue( prCurExp.GetValue() );
		pet.prClass.SetValue( prClass.GetValue() );
		pet.prEnchant.SetValue( prEnchant.GetValue() );
		pet.prTranscend.SetValue( prTranscend.GetValue() );
		pet.prTranscend.SetValue( prTranscend.GetValue() );
		
		pet.nEnchantExp 	= nEnchantExp;
		pet.nEquipCombat	= nEquipCombat;
		pet.nEquipBattle	= nEquipBattle;
		pet.bSend			= bSend;
		pet.bNew			= bNew;
	}
	
	/// <summary>
	/// Copies only the fields the server item carries. The equip slots and the send/new flags keep
	/// their current values.
	/// </summary>
	public void ConvertFromServer( PetItem pet )
	{
		nDBID = pet.Idx;
		Code = pet.Code;
		
		prLevel.SetValue( pet.Lev );
		prCurExp.SetValue( pet.Exp );
		prClass.SetValue( pet.Grade );
		prEnchant.SetValue( pet.Enchant );
		prTranscend.SetValue( pet.Transcend );
		nEnchantExp	= pet.EnExp;
	}
}
