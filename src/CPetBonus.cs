/*
 * Scores the pets fed in by CalculateBonus and turns the total into a grade from 0 to 5 and a
 * bonus number. The score keeps growing until Initialize moves it into the old score and resets it
 * to zero, so callers reset before each recalculation pass. The bonus is a base from nBonus at the
 * grade, plus a part that grows with how far the score reaches into that grade's band.
 */
using UnityEngine;

public class CPetBonus
{
	public const int TYPE_ATTACK	= 0;
	public const int TYPE_DEFENCE	= 1;
	public const int TYPE_PIERCE	= 2;
	public const int TYPE_ALLSTAT	= 3;
	public const int TYPE_HP		= 4;
	
	public const int TYPE_COUNT		= 5;
	
	private Protect prScore			= new Protect( 0 );
	private Protect prOldScore		= new Protect( 0 );
	/// <summary>
	/// Base bonus per grade, indexed 0 to 5 by GetPetGrade.
	/// </summary>
	private readonly int[] nBonus	= new int[] { 0, 1, 3, 6, 10, 15 };
	
	public void Initialize()
	{
		prOldScore.SetValue( prScore.GetValue() );
		prScore.SetValue( 0 );
	}
	
	public void CalculateBonus( CPetInfo petInfo )
	{
		if ( petInfo == null || petInfo.Code == 0 )
		{
			return;
		}
		
		// The value read with index 1 is compared against the pet rarity enum; each pet adds its
		// class plus 2 (SUPREME), plus 3 (LEGEND) or plus 1 (any other).
		int type = DataUtil.GetInfo( petInfo.Code, 1 );
		
		if ( type == ( int )PetData.Rarity.SUPREME )
		{
			prScore.AddValue( petInfo.prClass.GetValue() + 2 );
		}
		else if ( type == ( int )PetData.Rarity.LEGEND )
		{
			prScore.AddValue( petInfo.prClass.GetValue() + 3 );
		}
		else
		{
			prScore.AddValue( petInfo.prClass.GetValue() + 1 );
		}
	}
	
	public int GetPetOldScore()
	{
		return prOldScore.GetValue();
	}
	
	public int GetPetScore()
	{
		return prScore.GetValue();
	}
	
	public int GetPetGrade()
	{
		int score	= prScore.GetValue();
		int grade	= 0;
		
		// Bands: 41 and up gives 5, 31–40 gives 4, 21–30 gives 3, 11–20 gives 2, 3–10 gives 1, 2
		// or less gives 0.
		if ( score > 40 )
		{
			grade = 5;
		}
		else if ( score > 30 )
		{
			grade = 4;
		}
		else if ( score > 20 )
		{
			grade = 3;
		}
		else if ( score > 10 )
		{
			grade = 2;
		}
		else if ( score > 2 )
		{
			grade = 1;
		}
		
		return grade;
	}
	
	public int GetBonusValue()
	{
		int grade	= GetPetGrade();
		int score	= prScore.GetValue();
		int value	= nBonus[ grade ];
		
		// Each case subtracts the lowest score of its band. For example, score 25 is grade 3: 6 +
		// (25-21)*2/5 = 6 + 1 = 7. Score 45 is grade 5: 15 + 4 = 19. Grade 0 keeps the base 0.
		switch ( grade )
		{
			case 1 :
				value += ( score - 3 ) / 4;
				
				break;
			
			case 2 :
				value += ( score - 11 ) * 2 / 7;

				break;

			case 3 :
				value += ( score - 21 ) * 2 / 5;

				break;
				
			case 4 :
				value += ( score - 31 ) / 2;
				
				break;
				
			case 5 :
				value += score - 41;
				
				break;
		}
		
		return value;
	}
	
	public string GetBonusToString( int type )
	{
		// The number is the same for every type. Only the format changes: a percent for attack,
		// defence, pierce and HP, a plain plus for all-stat, and empty for an unknown type.
		switch ( type )
		{
			case TYPE_ATTACK :
			case TYPE_DEFENCE :
			case TYPE_PIERCE :
			case TYPE_HP :
				return string.Format( "+{0}%", GetBonusValue()	);
				
			case TYPE_ALLSTAT :
				return string.Format( "+{0}", GetBonusValue() );
		}
		
		return string.Empty;
	}
}
