/*
 * Per-frame pool of BaseText objects, used like the sprite pool. GetText hands out entries in
 * order by Index and creates a pooled instance from the template when Index reaches Count.
 * ResetSurplus returns the unused tail and rewinds Index. Setup must run before any new instance
 * is created.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTextObjList
{
	private BaseText					_Template;
	private List<BaseText>				_Texts;
	private GameObject					_LoadPrefab;
	
	public int Count { get; private set; }
	public int Index { get; set; }
	
	public CTextObjList()
	{
		_Texts = new List<BaseText>();
		Count = 0;
		_LoadPrefab = Resources.Load( "prefabs/common/base_text" ) as GameObject;
	}
	
	public void Setup()
	{
		_Template = _LoadPrefab.GetComponent<BaseText>();
	}
	
	public BaseText GetText()
	{
		BaseText text;
		
		if ( Index >= Count )
		{
			text = _Template.GetPooledInstance<BaseText>();
			_Texts.Add( text );
			Count++;
		}
		else
		{
			text = _Texts[ Index ];
		}
		
		Index++;
		
		RenderManager.Rendering();	// 자료 갯수 확인용 수동 표현
		return text;
	}
	
	public void ResetSurplus()
	{
		// Entries from Index to Count were not requested this pass; they go back to the pool and
		// are cut from the list.
		int nSurplus = Count - Index;
		
		if ( nSurplus > 0 )
		{
			for ( int i = Index; i < Count; i++ )
			{
				_Texts[ i ].ReturnToPool();
			}
			
			_Texts.RemoveRange( Index, nSurplus );
			Count = Count - nSurplus;
		}
		
		Index = 0;
	}
	
	public void Reset()
	{
		for ( int i = 0; i < Count; i++ )
		{
			_Texts[ i ].ReturnToPool();
		}
		
		_Texts.Clear();
		Count = 0;
		Index = 0;
	}
}
