/*
 * Pet collection book keyed by pet code. Each entry records that the code has been obtained and
 * whether it reached max level. An entry must exist from DropPet before SetMaxPetLevel can mark
 * it. Initialize clears the entries and the load flag but leaves nCodes untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPetCollection
{
	public int[]					nCodes;			// 최신 펫부터 보여주기 위한 코드들의 재정렬 캐시
	public bool						bIsLoad;		// 로드여부
	public Dictionary<int, CCollectionInfo>						// 펫 도감 데이터들
									pCollectionData	= new Dictionary<int, CCollectionInfo>();


	public void Initialize()
	{
		bIsLoad	= false;
		pCollectionData.Clear();
	}

	public void DropPet( int code )
	{
		CCollectionInfo collectionInfo = null;
		
		// Only a code not seen before creates an entry with count 1. A repeat drop leaves the
		// existing entry unchanged, so the count does not rise here.
		pCollectionData.TryGetValue( code, out collectionInfo );
		
		if ( collectionInfo == null )
		{
			collectionInfo				= new CCollectionInfo();
			collectionInfo.nCode		= code;
			collectionInfo.nCount		= 1;
			collectionInfo.bMaxLevel	= false;
			
			pCollectionData.Add( code, collectionInfo );
		}
	}
	
	public void SetMaxPetLevel( int code )
	{
		CCollectionInfo collectionInfo = null;
		
		pCollectionData.TryGetValue( code, out collectionInfo );

		// An unknown code is ignored, and IsMaxPetLevel then keeps returning false for it.
		if ( collectionInfo != null )
		{
			collectionInfo.bMaxLevel = true;
		}
	}
	
	public bool IsMaxPetLevel( int code )
	{
		CCollectionInfo collectionInfo = null;
		
		pCollectionData.TryGetValue( code, out collectionInfo );
		
		return ( collectionInfo != null && collectionInfo.bMaxLevel );
	}
}
