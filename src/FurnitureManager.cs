/*
 * Keeps one shared store of guild theme and furniture records, sized from data table 25, and
 * resets them, loads their sprites and answers eligibility checks with integer result codes.
 * Initialize must run first, because it caches the guild manager and allocates the arrays that
 * every later method indexes. Furniture_Init then resets each record. Furniture_SearchPos fills
 * the shared position array for one furniture type. The check methods combine the cached guild's
 * own info with table rows to pick a code.
 */
using UnityEngine;



class FurnitureManager
{
	private static FurnitureManager _instance = null;
	
	public int m_nCurTheme {
		get;
		set;
	}

	/// <summary>
	/// Set only in Initialize, so calling a check method before Initialize throws
	/// NullReferenceException.
	/// </summary>
	GuildManager cGuildManager;

	//=====================================================================

	public const int MAX_FURNITURE_TYPE_COUNT = 6;
	public const int MAX_FURNITURE_RESOURCES_COUNT = 5;

	public static FurnitureManager Instance
	{
		get
		{
			if( _instance == null )         _instance = new FurnitureManager();

			return _instance;
		}
	}

	public void Initialize()
	{
		cGuildManager = GuildManager.Instance;

		
		// Sub-table 0 gives the theme count and sub-table 1 the furniture count. Every slot gets a
		// fresh object, so later methods can write fields without null checks.
		int nThemeCount = DataUtil.GetCount( 25, 0 );
		
		m_nFurniturePos = new int[nThemeCount];
		m_pGuildTheme = new CGuildTheme[nThemeCount];

		for( int i=0; i<nThemeCount; ++i )
			m_pGuildTheme[i] = new CGuildTheme();
		

		int nFurnitureCount = DataUtil.GetCount( 25, 1 );
		m_pFurniture = new CGuildFurniture[nFurnitureCount];

		for( int i=0; i<nFurnitureCount; ++i )
			m_pFurniture[i] = new CGuildFurniture();
	}

	/// <summary>
	/// Written by Furniture_SearchPos; only the first entries, up to its returned count, hold
	/// results.
	/// </summary>
	public int[] m_nFurniturePos;
	public CGuildTheme[] m_pGuildTheme;
	public CGuildFurniture[] m_pFurniture;


	public void Furniture_Init()
	{
		int nThemeCount = DataUtil.GetCount( 25, 0 );

		for( int i=0; i<nThemeCount; ++i )
		{
			m_pGuildTheme[i].nThemeDBID = 0;
			// Each record's index field equals its array position, so a record can be found again
			// from its index.
			m_pGuildTheme[i].nTheme = i;
			m_pGuildTheme[i].nState = GUILD_THEME_STATE_NONE;
		}


		int nFurnitureCount = DataUtil.GetCount( 25, 1 );

		for( int i=0; i<nFurnitureCount; ++i )
		{
			m_pFurniture[i].nFurnitureDBID = 0;
			m_pFurniture[i].nFurniture = i;
			m_pFurniture[i].nState = FurnitureManager.FURNITURE_STATE_NONE;
			Util.Memset( m_pFurniture[i].nDonate, 0 );
		}
	}




	public void SetTheme_Sprite( CSprite pSpr, int nTheme )
	{
		// The theme number becomes the sprite suffix: theme 3 loads "y_050_3" from bundle
		// "msd_y_050".
		SpriteLoader.LoadSprite( pSpr, AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), "msd_y_050", string.Format( "y_050_{0}", nTheme ) );
	}
	
	public void SetFurniture_Sprite( CSprite pSpr, int nFurniture )
	{
		// Column 0 supplies the sprite suffix and column 1 the type. For type 2 and key 7, the
		// bundle is "msd_y_054" (52+2, padded to three digits) and the sprite is "y_054_7".
		int nKey = DataUtil.GetInfo( 25, 1, nFurniture, 0 );
		int nType = DataUtil.GetInfo( 25, 1, nFurniture, 1 );

		string sTemp = Get_FurnitureImageId( nType );

		SpriteLoader.LoadSprite( pSpr, AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.OBJECT ), string.Format( "msd_y_{0:D3}", 52 + nType ), string.Format( sTemp, nKey ) ); 
	}

	string[] pFurnitureImageId = { "y_052_{0}", "y_053_{0}", "y_054_{0}", "y_055_{0}", "y_056_{0}", "y_057_{0}" };

	public string Get_FurnitureImageId( int nType )
	{
		// Six patterns, one per type, so nType must be 0 to 5; any other value throws
		// IndexOutOfRangeException.
		return pFurnitureImageId[nType];
	}

	public int Furniture_SearchPos( int nKind )
	{
		int nType;

		int nPosCount = 0;
		int nCount = DataUtil.GetCount( 25, 1 );

		// Reset before each search so positions from an earlier kind do not remain.
		Util.Memset( m_nFurniturePos, -1 );

		for( int i = 0; i < nCount; i++ )
		{
			nType = DataUtil.GetInfo( 25, 1, i, 1 );

			if( nKind != nType )
			{
				continue;
			}

			// Matches are stored in ascending furniture index order, packed from slot 0.
			m_nFurniturePos[nPosCount++] = i;
		}
		
		return nPosCount;
	}

	public const int GUILD_THEME_STATE_NONE = -1;
	public const int GUILD_THEME_STATE_BUY = 0;
	public const int GUILD_THEME_STATE_USE = 1;

	public const int FURNITURE_STATE_NONE = -1;
	public const int FURNITURE_STATE_DONATE_CONTINUE = 0;
	public const int FURNITURE_STATE_DONATE_COMPLETE = 1;
	public const int FURNITURE_STATE_MAKE_CONTINUE = 2;
	public const int FURNITURE_STATE_MAKE_COMPLETE = 3;
	public const int FURNITURE_STATE_USE = 4;
	



	public const int THEME_BUY_POSSIBLE = 0;
	public const int THEME_CHANGE_POSSIBLE = 1;
	public const int THEME_BUY_IMPOSSIBLE_MASTER = -1;
	public const int THEME_BUY_IMPOSSIBLE_MEDAL = -2;
	public const int THEME_CHANGE_IMPOSSIBLE_USE = -3;

	public int GuildTheme_Change_Check( int nIndex )
	{
		int nState = m_pGuildTheme[nIndex].nState;

		int nInfo_Medal = DataUtil.GetInfo( 25, 0, nIndex, 0 );

		CGuildInfo pMyInfo = cGuildManager.m_pMyGuild;
		int nMedal = pMyInfo.nMedal;


		int nReturn = 0;

		// The order of tests matters: in-use, then master caller, then an unowned theme priced
		// above the guild's medals. An affordable unowned theme keeps 0 (THEME_BUY_POSSIBLE), and
		// a bought theme reaches THEME_CHANGE_POSSIBLE. Example: state NONE, cost 30, medals 20
		// gives -2.
		if( nState == GUILD_THEME_STATE_USE )
		{
			nReturn = THEME_CHANGE_IMPOSSIBLE_USE;
		}
		else if( pMyInfo.IsMaster == true )
		{
			nReturn = THEME_BUY_IMPOSSIBLE_MASTER;
		}
		else if( nState == GUILD_THEME_STATE_NONE )
		{
			if( nInfo_Medal > nMedal )
			{
				nReturn = THEME_BUY_IMPOSSIBLE_MEDAL;
			}
		}
		else
		{
			nReturn = THEME_CHANGE_POSSIBLE;
		}

	
		return nReturn;
	}
	
	public void GuildTheme_Change( int nIndex, int nChange )
	{
	}
	
	public const int RESOURCES_DONATE_POSSIBLE = 0;
	public const int RESOURCES_DONATE_IMPOSSIBLE_BUNDLE = -1;
	public const int RESOURCES_DONATE_IMPOSSIBLE_FULL = -2;
	
	public const int FURNITURE_MAKE_POSSIBLE = 0;
	public const int FURNITURE_MAKE_IMPOSSIBLE_MASTER = -1;
	public const int FURNITURE_MAKE_IMPOSSIBLE_THEME = -2;
	public const int FURNITURE_CHANGE_POSSIBLE = -3;
	public const int FURNITURE_CHANGE_IMPOSSIBLE = -4;

	public const int FURNITURE_COMPLETE_POSSIBLE = 0;
	public const int FURNITURE_COMPLETE_IMPOSSIBLE_MASTER = -1;
	public const int FURNITURE_COMPLETE_IMPOSSIBLE_GUILDMEDAL = -2;


	public int Get_Furniture_Resources_Percent( int nFurniture )
	{
		// Five requirement columns starting at column 6 are summed against the five donated
		// amounts, and the result is a truncated integer percent: need 200 and donated 50 give 25.
		// Requirements summing to zero throw DivideByZeroException.
		int[] pResources = DataUtil.GetInfoArray( 25, 1, nFurniture, 6, MAX_FURNITURE_RESOURCES_COUNT );

		int nNeedTotal = 0;
		int nDonateTotal = 0;
		
		for( int i=0; i<MAX_FURNITURE_RESOURCES_COUNT; ++i )
		{
			nNeedTotal += pResources[i];
			nDonateTotal += m_pFurniture[nFurniture].nDonate[i];
		}

		return (nDonateTotal*100) / nNeedTotal;
	}

	public int Furniture_Complete_Check( int nFurniture )
	{
		int nReturn = 0;

		// nMedal stays 0, so once the caller is not a master, any positive column-4 requirement
		// returns FURNITURE_COMPLETE_IMPOSSIBLE_GUILDMEDAL.
		int nNeedMedal = DataUtil.GetInfo( 25, 1, nFurniture, 4 );
		int nMedal = 0;

		CGuildInfo pMyInfo = cGuildManager.m_pMyGuild;

		if( pMyInfo.IsMaster == true )
		{
			nReturn = FURNITURE_COMPLETE_IMPOSSIBLE_MASTER;
		}
		else if( nNeedMedal > nMedal )
		{
			nReturn = FURNITURE_COMPLETE_IMPOSSIBLE_GUILDMEDAL;
		}

		return nReturn;
	}
}
