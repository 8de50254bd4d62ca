/*
 * Per-frame pool of BaseSprite objects. Callers take sprites in order with GetSprite, which reuses
 * the list entry at Index or builds a new pooled instance once Index reaches Count. After a pass,
 * ResetSurplus returns the sprites not requested this time and rewinds Index to 0 for the next
 * pass. Setup must run before the first new instance is needed, since the template is read from
 * the prefab only there.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSpriteObjList
{
    private BaseSprite									_Template;
    private List<BaseSprite>							_Sprites;
	private GameObject									_LoadPrefab;
    
    public int Count { get; private set; }
    public int Index { get; set; }

	public CSpriteObjList()
	{	
		_Sprites	= new List<BaseSprite>();		
		Count	 	= 0;
		_LoadPrefab = Resources.Load( "prefabs/common/base_sprite" ) as GameObject;
	}

    public void Setup()
    {
        _Template = _LoadPrefab.GetComponent<BaseSprite>();
    }

    public BaseSprite GetSprite()
    {
        BaseSprite sprite;

        // Index equal to Count means every held sprite is already handed out this pass, so the
        // list grows by one.
        if ( Index >= Count )
        {
            sprite = _Template.GetPooledInstance<BaseSprite>();
            _Sprites.Add( sprite );
            Count++;            
        }
        else
        {
            sprite = _Sprites[ Index ];
        }
          
		Index++;

		RenderManager.Rendering();	// 자료 갯수 확인용 수동 표현
        return sprite;
    }
    
    public void ResetSurplus()
    {
    	// For example, Count 10 and Index 6 return sprites 6 to 9, leaving Count at 6. Each
    	// returned sprite has its texture cleared first.
    	int nSurplus = Count - Index;
    	
    	if ( nSurplus > 0 )
    	{
    		for ( int i = Index; i < Count; i++ )
    		{
    			_Sprites[ i ]._Material.mainTexture = null;
				_Sprites[ i ].ReturnToPool();
    		}
			
			_Sprites.RemoveRange( Index, nSurplus );
    		Count = Count - nSurplus;
    	}
    	
    	Index = 0;
    }
    
    public void Reset()
    {
        // Returns every held sprite, unlike ResetSurplus, which keeps the ones used this pass.
        for ( int i = 0; i < Count; i++ )
        {
		    _Sprites[ i ]._Material.mainTexture = null;
			_Sprites[ i ].ReturnToPool();
        }
        
        _Sprites.Clear();
        Count = 0;
        Index = 0;
    }
}
