/*
 * Drives the guild house screens: it loads theme and furniture sprites, builds sorted lists of
 * themes and furniture rated by their ownership state in the player's guild, and checks whether a
 * theme or furniture piece can be bought or switched before asking the server. Both list builders
 * read rows through DataUtil and rate each row against GuildManager's m_pMyGuild. ModTheme and
 * ModFurniture first run CheckTheme or CheckFurniture and show an alert on any failure. Otherwise
 * they show a confirm popup whose OK sends a protocol and refreshes the scene view on reply. The
 * furniture list reads filter state that only SetFurniture writes, so SetFurniture must run before
 * GetFurnitureListItems.
 */
using UnityEngine;
using System.Collections.Generic;

using AssetBundles;

class HouseManager
{
	/// <summary>
	/// Filter modes for GetFurnitureListItems, stored in FurnitureState: none yields an empty list,
	/// theme matches the row's column 0, type matches column 1.
	/// </summary>
	public const int FURNITURE_STATE_NONE = 0;
	public const int FURNITURE_STATE_THEME = 1;
	public const int FURNITURE_STATE_TYPE = 2;

	/// <summary>
	/// Ownership state of a theme or furniture piece in the guild: not owned, owned with an entry
	/// nState other than 1, or in use with entry nState 1. Both comparers put larger values first.
	/// </summary>
	public const int HOUSE_STATE_NONE = 0;
	public const int HOUSE_STATE_BUY = 1;
	public const int HOUSE_STATE_USE = 2;

	/// <summary>
	/// Results of CheckTheme; zero means allowed, and each negative value picks the alert text
	/// ModTheme shows.
	/// </summary>
	public const int THEME_POSSIBLE = 0;
	public const int THEME_IMPOSSIBLE_MASTER = -1;
	public const int THEME_BUY_IMPOSSIBLE_LEVEL = -2;
	public const int THEME_BUY_IMPOSSIBLE_MEDAL = -3;

	/// <summary>
	/// Results of CheckFurniture, read by ModFurniture the same way ModTheme reads the theme
	/// results.
	/// </summary>
	public const int FURNITURE_POSSIBLE = 0;
	public const int FURNITURE_IMPOSSIBLE_MASTER = -1;
	public const int FURNITURE_BUY_IMPOSSIBLE_THEME = -2;
	public const int FURNITURE_BUY_IMPOSSIBLE_MEDAL = -3;

	static HouseManager _instance = null;
	
	/// <summary>
	/// Creates the manager on first read; the constructor is private, so this property is the only
	/// way to get one.
	/// </summary>
	public static HouseManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new HouseManager();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Indexed by furniture type 0 to 5. Each entry is a format string whose {0} takes the theme
	/// number, and its number matches the bundle name SetFurnitureSpr builds from 52 + type.
	/// </summary>
	private string[] pFurnitureImgId = new string[]{"y_052_{0}","y_053_{0}","y_054_{0}","y_055_{0}","y_056_{0}","y_057_{0}"};
	/// <summary>
	/// Localization keys for the list title when filtering by type, indexed by the same type 0 to
	/// 5.
	/// </summary>
	private string[] pFurnitureTitle = new string[]{"UI_TEXT_1010","UI_TEXT_1011","UI_TEXT_1012","UI_TEXT_1013","UI_TEXT_1014","UI_TEXT_1015"};

	/// <summary>
	/// Filter state written by SetFurniture and read by GetFurnitureListItems. FurnitureValue holds
	/// a theme code or a type index, depending on FurnitureState.
	/// </summary>
	public string FurnitureTitle;
	public int FurnitureState;
	public int FurnitureValue;
	
	GuildManager cGuildManager;

	/// <summary>
	/// Caches GuildManager.Instance, so CheckTheme and CheckFurniture read its current m_pMyGuild
	/// on each call.
	/// </summary>
	HouseManager()
	{
		cGuildManager = GuildManager.Instance;
	}

	public void SetThemeSpr(CSprite pSpr, int theme)
	{
		SpriteLoader.LoadSprite(pSpr, Bundles.Name(Bundles.TYPE.OBJECT), "msd_y_050", string.Format("y_050_{0}",Util.GetNo(theme)));
	}

	public void SetFurnitureSpr(CSprite pSpr, int furniture)
	{
		// Column 0 of the furniture's info is its theme code and column 1 its type index; the type
		// picks both the bundle and the sprite format.
		int theme = DataUtil.GetInfo(furniture, 0);
		int type = DataUtil.GetInfo(furniture, 1);
		
		string imgId = GetFurnitureImgId(type);

		// {0:D3} pads to three digits, so type 2 gives bundle msd_y_054 and, through
		// pFurnitureImgId[2], sprite y_054_ followed by the theme number.
		SpriteLoader.LoadSprite(pSpr, Bundles.Name(Bundles.TYPE.OBJECT), string.Format("msd_y_{0:D3}", 52+type), string.Format(imgId,Util.GetNo(theme)));
	}

	public string GetFurnitureImgId(int type)
	{
		// No range check: a type outside 0 to 5 throws IndexOutOfRangeException.
		return pFurnitureImgId[type];
	}

	public List<CThemeItemInfo> GetThemeListItems()
	{
		List<CThemeItemInfo> items = new List<CThemeItemInfo>();

		// Walks every row counted by DataUtil.GetCount(25, 0). Each item keeps its row index, and
		// its state is rated from the row's code, taken from Util.GetCode.
		int count = DataUtil.GetCount(25, 0);

		for(int i=0; i<count; i++)
		{
			CThemeItemInfo item = new CThemeItemInfo(i);

			item.nState = CheckThemeState(GuildManager.Instance.m_pMyGuild, Util.GetCode(25, 0, i));
			items.Add(item);
		}

		// In-use themes come first, then owned ones, then unowned ones, with codes ascending
		// inside each group.
		items.Sort(THEME_COMPARE);
		
		return items;
	}

	static readonly ThemeCompare THEME_COMPARE = new ThemeCompare();
	private class ThemeCompare:IComparer<CThemeItemInfo>
	{
		public ThemeCompare()
		{
			
		}
		
		/// <summary>
		/// Returns 1 when item0 has the lower state, so higher states sort first; ties fall back to
		/// ascending nCode. Example: states 2 and 0 give -1, which keeps the in-use item ahead.
		/// </summary>
		public int Compare(CThemeItemInfo item0, CThemeItemInfo item1)
		{
			if(item0.nState != item1.nState)
			{
				if(item0.nState < item1.nState)
				{
					return 1;
				}
				
				return -1;
			}
			
			if(item0.nCode != item1.nCode)
			{
				if(item0.nCode > item1.nCode)
				{
					return 1;
				}
				
				return -1;
			}
			
			return 0;
		}
	}
	
	public int CheckThemeState(CGuildInfo guild, int theme)
	{
		// A theme missing from guild.pThemes counts as not owned.
		Dictionary<int, CGuildTheme> themes = guild.pThemes;
		
		int state = HOUSE_STATE_NONE;

		bool exist = themes.ContainsKey(theme);
		if(exist == true) 
		{
			if(themes[theme].nState == 1)
			{
				state = HOUSE_STATE_USE;
			}
			else
			{
				state = HOUSE_STATE_BUY;
			}
		}

		return state;
	}
	
	public int CheckTheme(int theme)
	{
		CGuildInfo guild = cGuildManager.m_pMyGuild;
		int check = THEME_POSSIBLE;
		
		// The state is read before the master test but used only after it, so a non-master always
		// gets THEME_IMPOSSIBLE_MASTER.
		int state = CheckThemeState(guild, theme);
		
		if(guild.IsMaster == false)
		{
			return THEME_IMPOSSIBLE_MASTER;
		}
		
		// Only unowned themes are tested against requirements; owned ones return THEME_POSSIBLE.
		// Level is tested before medals. Example: a theme needing level 5 and 300 medals, with a
		// guild at level 4 holding 500 medals, gives THEME_BUY_IMPOSSIBLE_LEVEL.
		if(state == HOUSE_STATE_NONE)
		{
			int level = DataUtil.GetInfo(theme, 1);
			int medal = DataUtil.GetInfo(theme, 0);
			
			if(guild.nLevel < level)
			{
				check = THEME_BUY_IMPOSSIBLE_LEVEL;
			}
			else
			if(guild.nMedal < medal)
			{
				check = THEME_BUY_IMPOSSIBLE_MEDAL;
			}
		}
		
		return check;
	}

	/// <summary>
	/// state comes from the caller, not from CheckThemeState. It picks the confirm text, where
	/// HOUSE_STATE_NONE means a purchase, and is sent as the protocol Type.
	/// </summary>
	public void ModTheme(int state, int theme)
	{
		int check = CheckTheme(theme);
		if(check != THEME_POSSIBLE)
		{
			string title = string.Empty;
			string desc = string.Empty;
			
			if(check == THEME_IMPOSSIBLE_MASTER)
			{
				title = Lean.LeanLocalization.GetText("DT_POPUP_49_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_49_DESC");
			}
			else
			if(check == THEME_BUY_IMPOSSIBLE_LEVEL)
			{
				title = Lean.LeanLocalization.GetText("DT_POPUP_137_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_GUILD_LEVEL");
			}
			else
			{
				// Reached for THEME_BUY_IMPOSSIBLE_MEDAL, the last negative result CheckTheme
				// returns.
				title = Lean.LeanLocalization.GetText("DT_POPUP_89_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_89_DESC");
			}
			
			AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");	
			popup.SetTitle(title);
			popup.SetDescription(desc);
			
			return ;
		}

		ConfirmPopup confirm = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		
		if(state == HOUSE_STATE_NONE)
		{
			confirm.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_50_TITLE"));
			confirm.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_50_DESC"));
		}
		else 
		{
			confirm.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_12_TITLE"));
			confirm.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_12_DESC"));
		}
		
		// Only a result of 0 sends the request; any other result does nothing. The view refreshes
		// only when the server reply arrives.
		confirm.AddListener(delegate(int result) {
			
			if(result == 0)
			{
				ModThemeProtocol protocol = (ModThemeProtocol)ProtocolFactory.Create(191);
				protocol.Type = state;
				protocol.Theme = theme;
				protocol.SetListener(delegate() {
					Singleton<SceneController>.Instance.RefreshView();
				});
				Singleton<GameNetwork>.Instance.SendProtocol(protocol);
			}
			
		});
		
	}

	/// <summary>
	/// For FURNITURE_STATE_TYPE, value must be a type index 0 to 5 into pFurnitureTitle. For any
	/// other state, value is treated as a code whose text comes from DataUtil.GetText.
	/// </summary>
	public void SetFurniture(int state, int value)
	{
		FurnitureState = state;
		FurnitureValue = value;

		if(state == FURNITURE_STATE_TYPE)
		{
			FurnitureTitle = Lean.LeanLocalization.GetText(pFurnitureTitle[value]);
		}
		else
		{
			FurnitureTitle = DataUtil.GetText(value, 0, true);
		}
	}

	public List<CFurnitureItemInfo> GetFurnitureListItems()
	{
		List<CFurnitureItemInfo> items = new List<CFurnitureItemInfo>();

		// No filter has been set yet, so the list stays empty until SetFurniture runs.
		if(FurnitureState == FURNITURE_STATE_NONE)
		{
			return items;
		}

		int count = DataUtil.GetCount(25, 1);
		
		// Picks the column compared with FurnitureValue: 0 in theme mode and 1 in type mode.
		// Example: SetFurniture(FURNITURE_STATE_TYPE, 3) keeps only rows whose column 1 is 3.
		int type = 0;

		if(FurnitureState == FURNITURE_STATE_THEME)
		{
			type = 0; 
		}
		else
		{
			type = 1; 
		}

		for(int i=0; i<count; i++)
		{
			int tmp = DataUtil.GetInfo(25, 1, i, type);

			if(FurnitureValue != tmp)
			{
				continue;
			}

			CFurnitureItemInfo item = new CFurnitureItemInfo(i);
			item.nState = CheckFurnitureState(GuildManager.Instance.m_pMyGuild, Util.GetCode(25, 1, i));
			items.Add(item);
		}

		// Sorted by state descending, then theme ascending, then code ascending.
		items.Sort(FURNITURE_COMPARE);
		
		return items;
	}

	static readonly FurnitureCompare FURNITURE_COMPARE = new FurnitureCompare();
	private class FurnitureCompare:IComparer<CFurnitureItemInfo>
	{
		public FurnitureCompare()
		{
			
		}
		
		public int Compare(CFurnitureItemInfo item0, CFurnitureItemInfo item1)
		{
			if(item0.nState != item1.nState)
			{
				if(item0.nState < item1.nState)
				{
					return 1;
				}
				
				return -1;
			}
			
			if(item0.nTheme != item1.nTheme)
			{
				if(item0.nTheme > item1.nTheme)
				{
					return 1;
				}
				
				return -1;
			}
			
			if(item0.nCode != item1.nCode)
			{
				if(item0.nCode > item1.nCode)
				{
					return 1;
				}
				
				return -1;
			}
			
			return 0;
		}
	}

	public int CheckFurnitureState(CGuildInfo guild, int furniture)
	{
		Dictionary<int, CGuildFurniture> furnitures = guild.pFurnitures;

		// FURNITURE_STATE_NONE and HOUSE_STATE_NONE are both 0, so an unowned piece matches the
		// HOUSE_STATE_NONE test in CheckFurniture.
		int state = HouseManager.FURNITURE_STATE_NONE;
		
		bool exist = furnitures.ContainsKey(furniture);
		if(exist == true) 
		{
			if(furnitures[furniture].nState == 1)
			{
				state = HOUSE_STATE_USE;
			}
			else
			{
				state = HOUSE_STATE_BUY;
			}
		}

		return state;
	}

	public int CheckFurniture(int furniture)
	{
		CGuildInfo guild = cGuildManager.m_pMyGuild;
		Dictionary<int, CGuildTheme> themes = guild.pThemes;
		int check = FURNITURE_POSSIBLE;
		
		int state = CheckFurnitureState(guild, furniture);

		if(guild.IsMaster == false)
		{
			return FURNITURE_IMPOSSIBLE_MASTER;
		}

		// An unowned piece needs its theme, from column 0, present in guild.pThemes in any state.
		// Only then is its medal cost in column 3 compared. Owned pieces pass with
		// FURNITURE_POSSIBLE.
		if(state == HOUSE_STATE_NONE)
		{
			int theme = DataUtil.GetInfo(furniture, 0);
			bool exist = themes.ContainsKey(theme);
			if(exist == true) 
			{
				int medal = DataUtil.GetInfo(furniture, 3);
				
				if(guild.nMedal < medal)
				{
					check = FURNITURE_BUY_IMPOSSIBLE_MEDAL;
				}
			}
			else
			{
				check = FURNITURE_BUY_IMPOSSIBLE_THEME;
			}
		}
		
		return check;
	}
	
	/// <summary>
	/// Follows the same flow as ModTheme: state picks the purchase or switch text and is sent as
	/// Type with protocol 192.
	/// </summary>
	public void ModFurniture(int state, int furniture)
	{
		int check = CheckFurniture(furniture);
		if(check != FURNITURE_POSSIBLE)
		{
			string title = string.Empty;
			string desc = string.Empty;
			
			if(check == FURNITURE_IMPOSSIBLE_MASTER)
			{
				title = Lean.LeanLocalization.GetText("DT_POPUP_49_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_49_DESC");
			}
			else
			if(check == FURNITURE_BUY_IMPOSSIBLE_THEME)
			{
				title = Lean.LeanLocalization.GetText("DT_POPUP_4_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_5_DESC");
			}
			else
			{
				title = Lean.LeanLocalization.GetText("DT_POPUP_89_TITLE");
				desc = Lean.LeanLocalization.GetText("DT_POPUP_89_DESC");
			}
			
			AlertPopup popup = (AlertPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");	
			popup.SetTitle(title);
			popup.SetDescription(desc);
			
			return ;
		}
		
		ConfirmPopup confirm = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
		
		if(state == HOUSE_STATE_NONE)
		{
			// The purchase prompt formats the medal cost from column 3 into the localized
			// description.
			int medal = DataUtil.GetInfo(furniture, 3);

			confirm.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_4_TITLE"));
			confirm.SetDescription(string.Format(Lean.LeanLocalization.GetText("DT_POPUP_4_DESC"), medal));
		}
		else 
		{
			confirm.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_21_TITLE"));
			confirm.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_21_DESC"));
		}
		
		confirm.AddListener(delegate(int result) {
			
			if(result == 0)
			{
				ModFurnitureProtocol protocol = (ModFurnitureProtocol)ProtocolFactory.Create(192);
				protocol.Type = state;
				protocol.Furniture = furniture;
				protocol.SetListener(delegate() {
					Singleton<SceneController>.Instance.RefreshView();
				});
				Singleton<GameNetwork>.Instance.SendProtocol(protocol);
			}
			
		});
		
	}
}
