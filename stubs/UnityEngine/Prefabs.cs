// Stand-in for the Unity engine: what scene and prefab files would hold, and Instantiate.
// - TypeIndex finds the game's MonoBehaviours by their NAME (scenes) and PATH (prefabs) constants.
// - Wiring fills inspector fields: each null public or [SerializeField] field of a Component or GameObject
//   type gets a new child object named after the field, carrying that component (arrays stay null unless s_ArrayFields lists them; lists stay empty).
//   A GameObject field that holds a prefab (s_PrefabFields) gets an inactive child carrying what that prefab
//   carries; Instantiate of it gives an active copy.
// - Cloner is Instantiate: a copy of the object, its children and its components' serialized fields, with
//   references to objects inside the copied hierarchy pointed at the copies.
#pragma warning disable SYSLIB0050 // the NotSerialized and Serializable flags are what the inspector copy reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class TypeIndex
	{
		static int s_nAssemblies = -1;
		static Dictionary<string, Type> s_ByName, s_ByScene, s_ByPath, s_BySnake;
		static bool s_bLoadedReferences;

		static void _Build()
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblies.Length == s_nAssemblies)
				return;
			s_nAssemblies = assemblies.Length;
			s_ByName = new Dictionary<string, Type>();
			s_ByScene = new Dictionary<string, Type>();
			s_ByPath = new Dictionary<string, Type>();
			s_BySnake = new Dictionary<string, Type>();
			foreach (Assembly a in assemblies)
			{
				if (a.IsDynamic || a == typeof(object).Assembly)
					continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (!s_ByName.ContainsKey(t.FullName))
						s_ByName[t.FullName] = t;
					if (!s_ByName.ContainsKey(t.Name))
						s_ByName[t.Name] = t;
					if (t.IsAbstract || t.IsGenericTypeDefinition)
						continue;
					string snake = t.Name.ToLowerInvariant();
					if (!s_BySnake.ContainsKey(snake))
						s_BySnake[snake] = t;
					_AddConst(t, "NAME", s_ByScene);
					// A manager (Singleton<T>) loads the prefab at its PATH: the manager is not that prefab's content.
					if (!Wiring.IsSingleton(t))
						_AddConst(t, "PATH", s_ByPath);
				}
			}
		}

		static void _AddConst(Type t, string name, Dictionary<string, Type> map)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
			if (f != null && f.IsLiteral && f.FieldType == typeof(string))
			{
				string value = (string)f.GetRawConstantValue();
				if (!map.ContainsKey(value))
					map[value] = t;
			}
		}

		// Loads the assemblies the program references (the game's may not be loaded yet), once.
		static void _LoadReferences()
		{
			if (s_bLoadedReferences)
				return;
			s_bLoadedReferences = true;
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry == null)
				return;
			foreach (AssemblyName n in entry.GetReferencedAssemblies())
			{
				try { Assembly.Load(n); }
				catch (Exception) { }
			}
		}

		// which: 0 class name, 1 scene NAME, 2 prefab PATH, 3 class name lower-cased
		static Type _Lookup(int which, string key)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				_Build();
				Dictionary<string, Type> map = which == 0 ? s_ByName : which == 1 ? s_ByScene : which == 2 ? s_ByPath : s_BySnake;
				Type t;
				if (map.TryGetValue(key, out t))
					return t;
				_LoadReferences();
			}
			return null;
		}

		internal static Type Find(string typeName)
		{
			return _Lookup(0, typeName);
		}

		internal static Type SceneType(string sceneName)
		{
			return _Lookup(1, sceneName);
		}

		// The class whose PATH equals the prefab path; else the class named like the prefab's file
		// (base_text -> BaseText).
		internal static Type PrefabType(string path)
		{
			Type t = _Lookup(2, path);
			if (t != null)
				return t;
			string file = path.Substring(path.LastIndexOf('/') + 1).Replace("_", "").ToLowerInvariant();
			return _Lookup(3, file);
		}
	}

	internal static class Wiring
	{
		const int MAX_DEPTH = 6;

		// Types being filled further up: a field of one of them is left null, which stops cycles.
		static readonly HashSet<Type> s_Chain = new HashSet<Type>();

		// Engine components that a game class expects beside itself on its object (it calls
		// GetComponent<X>() on itself), as its prefab would carry them.
		static readonly Dictionary<string, Type[]> s_Companions = new Dictionary<string, Type[]>
		{
			{ "BaseCamera", new[] { typeof(Camera) } },
			{ "BaseCheckToggleUI", new[] { typeof(UI.Toggle) } },
			{ "BaseListMenu", new[] { typeof(UI.ScrollRect) } },
			{ "ChatListUI", new[] { typeof(UI.ScrollRect) } },
			{ "BaseGroupToggleUI", new[] { typeof(UI.Toggle) } },
			{ "BaseRawImage", new[] { typeof(UI.RawImage) } },
			{ "BaseSprite", new[] { typeof(MeshFilter), typeof(MeshRenderer) } },
			{ "BaseTabContainerUI", new[] { typeof(UI.ToggleGroup) } },
			{ "BaseText", new[] { typeof(TextMesh), typeof(MeshRenderer) } },
			{ "TextMeshOutline", new[] { typeof(TextMesh), typeof(MeshRenderer) } },
			{ "CommonList", new[] { typeof(UI.Image) } },
			{ "CreateUIMesh", new[] { typeof(MeshFilter) } },
			{ "LimitByteInputField", new[] { typeof(UI.InputField) } },
			{ "LoginListItem", new[] { typeof(UI.Button) } },
			{ "PetDungeonListItem", new[] { typeof(UI.Button) } },
			{ "ServerListItem", new[] { typeof(UI.Button) } },
			{ "WorldMapGateItem", new[] { typeof(UI.Button) } },
			{ "BuyButtonUI", new[] { typeof(UI.Button) } },
			{ "Button", new[] { typeof(UI.Image) } },
			{ "Toggle", new[] { typeof(UI.Image) } },
			{ "InputField", new[] { typeof(UI.Image) } },
		};

		// GameObject fields that hold a prefab the code instantiates and then takes a component from
		// ("Class.Field", looked up for the component's class and its bases): what the prefab carries.
		// Parts, comma-separated: "Type" on the prefab object, "child/Type" on a child object named
		// child, "child/" an empty child.
		static readonly Dictionary<string, string> s_PrefabFields = new Dictionary<string, string>
		{
			// direct Instantiate(field).GetComponent<T>()
			{ "ChangeEquipMenu.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "CostumeDetailInfoUI.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "EquipmentDetailInfoUI.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GameInvenPanel.DetailInfoPrefab", "ItemInvenDetailPanelUI" },
			{ "GrowItemAdvancePanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GrowItemComposePanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GrowItemEnchantPanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GrowItemSmeltPanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GrowItemTranscendPanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "GrowPetComposePanel.InvenInfoPrefab", "PetInvenInfoUI" },
			{ "GrowPetEnchantPanel.InvenInfoPrefab", "PetInvenInfoUI" },
			{ "GrowPetEvolutionPanel.InvenInfoPrefab", "PetInvenInfoUI" },
			{ "GrowPetTranscendPanel.InvenInfoPrefab", "PetInvenInfoUI" },
			{ "MissionDailyPanel.ItemPrefab", "MissionTimeItemUI" },
			{ "MissionEventMenu.ItemPrefab", "MissionEventItemUI" },
			{ "MissionMonthPanel.ItemPrefab", "MissionTimeItemUI" },
			{ "MissionWeekPanel.ItemPrefab", "MissionTimeItemUI" },
			{ "OtherCharEquipPanel.DetailInfoPrefab", "OtherCharEquipDetailPanelUI" },
			{ "OtherCharEquipPanel.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "PetCollectionDetailInfoUI.PfCollectionInfo", "PetCollectionInfoUI" },
			{ "PetDetailInfoUI.PfPetInfo", "PetInfoUI" },
			{ "PetFoodMenu.InvenInfoPrefab", "PetFoodInvenInfoUI" },
			{ "PetInvenDetailInfoUI.PfInvenInfo", "PetInvenInfoUI" },
			{ "PotionShopMenu.InvenInfoPrefab", "ItemInvenInfoUI" },
			{ "SlotScene.ObjSlotPrefab", "SlotItem" },
			{ "VipMenu.ObjRewardItemPrefab", "GameRewardItem" },
			{ "VipMenu.ObjTextItemPrefab", "TextItem" },
			// BaseListMenu.ListItemPrefab
			{ "BossDungeonListMenu.ListItemPrefab", "BossDungeonListItem" },
			{ "BossDungeonWaitMenu.ListItemPrefab", "BossDungeonWaitItem" },
			{ "ChangeEquipMenu.ListItemPrefab", "UnityEngine.UI.Toggle" },
			{ "ExpandListMenu.ListItemPrefab", "ExpandListItem" },
			{ "GuildBattleMenu.ListItemPrefab", "GuildBattleListItem" },
			{ "GuildFurnitureMenu.ListItemPrefab", "FurnitureListItem" },
			{ "GuildInfoMenu.ListItemPrefab", "GuildInfoListItem" },
			{ "GuildRankMenu.ListItemPrefab", "GuildRankListItem" },
			{ "InfiniteRankMenu.ListItemPrefab", "RankListItem" },
			{ "InfiniteResultMenu.ListItemPrefab", "ClearListItem" },
			{ "InfiniteTowerMenu.ListItemPrefab", "TowerItemUI" },
			{ "PetFoodMenu.ListItemPrefab", "UnityEngine.UI.Toggle" },
			{ "PostMenu.ListItemPrefab", "PostListItem" },
			{ "PotionShopMenu.ListItemPrefab", "UnityEngine.UI.Toggle" },
			{ "SeedShopMenu.ListItemPrefab", "SeedShopItem" },
			{ "SpecialStoreMenu.ListItemPrefab", "SpecialStoreItem" },
			// BaseListPanel.ListItemPrefab
			{ "FriendCheeringPanel.ListItemPrefab", "FriendListItem" },
			{ "FriendListPanel.ListItemPrefab", "FriendListItem" },
			{ "FriendReceivePanel.ListItemPrefab", "FriendListItem" },
			{ "FriendRequestPanel.ListItemPrefab", "FriendListItem" },
			{ "GameEventBossPetPanel.ListItemPrefab", "GameEventBossPetListItem" },
			{ "GameEventDailyPanel.ListItemPrefab", "GameRewardItem" },
			{ "GameEventGlobalAttendPanel.ListItemPrefab", "GameRewardItem" },
			{ "GameEventLevelPanel.ListItemPrefab", "GameEventRewardListItem" },
			{ "GameEventLimitedCostumePanel.ListItemPrefab", "GameEventLimitedCostumeListItem" },
			{ "GameEventMartinPanel.ListItemPrefab", "GameEventItemInfoUI" },
			{ "GameEventSecretShopPanel.ListItemPrefab", "GameEventSecretShopListItem" },
			{ "GuildBattlePanel.ListItemPrefab", "GuildBattleListItem" },
			{ "GuildInfoPanel.ListItemPrefab", "TextItem" },
			{ "GuildJoinFriendPanel.ListItemPrefab", "GuildJoinListItem" },
			{ "GuildJoinRequestPanel.ListItemPrefab", "GuildJoinListItem" },
			{ "GuildManageAcceptPanel.ListItemPrefab", "UserListItem" },
			{ "GuildManageBanPanel.ListItemPrefab", "UserListItem" },
			{ "GuildManageSwitchPanel.ListItemPrefab", "UserListItem" },
			{ "GuildMemberPanel.ListItemPrefab", "GuildMemberListItem" },
			{ "GuildSkillPanel.ListItemPrefab", "GuildSkillListItem" },
			{ "GuildStorePanel.ListItemPrefab", "GuildStoreItemUI,UnityEngine.UI.Toggle" },
			{ "GuildThemePanel.ListItemPrefab", "ThemeListItem" },
			{ "MissionHonorPanel.ListItemPrefab", "MissionHonorItemUI" },
			{ "PetBattleInfoPanel.ListItemPrefab", "PetBattleResultsListItem" },
			{ "PetBattleRankPanel.ListItemPrefab", "RankListItem" },
			{ "PvpInfoPanel.ListItemPrefab", "PvpResultsListItem" },
			{ "PvpRankPanel.ListItemPrefab", "RankListItem" },
			{ "QuestMainPanel.ListItemPrefab", "QuestMainItem" },
			{ "QuestSubPanel.ListItemPrefab", "QuestSubItem" },
			// BaseListPopup.ListItemPrefab
			{ "BattleRewardPopup.ListItemPrefab", "BattleRewardListItem" },
			{ "GuildBattleRewardPopup.ListItemPrefab", "GuildBattleRewardListItem" },
			{ "ObtainPopup.ListItemPrefab", "ObtainPopupListItem" },
			{ "PureRewardPopup.ListItemPrefab", "PureRewardListItem" },
			{ "RecommendEquipsPopup.ListItemPrefab", "ObtainPopupListItem" },
			{ "SelectBindPopup.ListItemPrefab", "LoginListItem" },
			{ "SelectLoginPopup.ListItemPrefab", "LoginListItem" },
			{ "SelectServerPopup.ListItemPrefab", "ServerListItem" },
			// ChatListUI.ListItemPrefab
			{ "ChatModule.ListItemPrefab", "ChatListItem" },
			// BaseGridPanel.GridItemPrefab: a check toggle with its check mark and, where the panel
			// does not add one itself from InvenInfoPrefab, the info card
			{ "GameSkillPanel.GridItemPrefab", "SkillInvenInfoUI,UnityEngine.UI.Toggle" },
			{ "GrowItemAdvancePanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/" },
			{ "GrowItemComposePanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/" },
			{ "GrowItemEnchantPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/ItemInvenInfoUI" },
			{ "GrowItemSmeltPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/" },
			{ "GrowItemTranscendPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/ItemInvenInfoUI" },
			{ "GrowPetComposePanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/PetInvenInfoUI" },
			{ "GrowPetEnchantPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/PetInvenInfoUI" },
			{ "GrowPetEvolutionPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/PetInvenInfoUI" },
			{ "GrowPetTranscendPanel.GridItemPrefab", "UnityEngine.UI.Toggle,_o_CheckMark/,InvenInfo/PetInvenInfoUI" },
			{ "GuildManageFlagPanel.GridItemPrefab", "FlagInfoUI,UnityEngine.UI.Toggle" },
			{ "OtherCharSkillPanel.GridItemPrefab", "OtherCharSkillInvenInfoUI,UnityEngine.UI.Toggle" },
		};

		// Array fields of Components or GameObjects the code reads by index ("Class.Field"): how many
		// elements the prefab holds. Each element is made as a single field would be, named Field_i.
		static readonly Dictionary<string, int> s_PrefabArrays = new Dictionary<string, int>
		{
			{ "ChangeLanguagePopup.BtnsLanguage", 5 },
			{ "GameEventAmountPanel.ObjNoti", 3 },
			{ "GameEventMenu.buttons", 2 },
			{ "GameEventMenu.ObjNoti", 6 },
			{ "MissionDailyPanel.Containers", 1 },
			{ "MissionEventMenu.Containers", 1 },
			{ "PotionShopMenu.BtnCounts", 4 },
			{ "CombatGameUI.BtnMenus", 5 },		// EVENT_MAINMENU .. EVENT_INVEN
			{ "MyInfoModule.Buttons", 3 },		// EVENT_MYINFO .. EVENT_PURE
			{ "MyInfoModule.ImgBuff", 5 },
			{ "MainMenu.ObjNoti", 9 },			// NOTI_TYPE_INFO .. NOTI_TYPE_VIP
			{ "OptionMenu.ObjsButtons", 7 },		// BUTTON_EVENT .. BUTTON_DELETE_ACCOUNT
			{ "OptionMenu.TogglesAutoTarget", 2 },	// TOGGLE_ON, TOGGLE_OFF
			{ "OptionMenu.TogglesAutoSkill", 2 },
			{ "OptionMenu.TogglesBGM", 2 },
			{ "OptionMenu.TogglesEffect", 2 },
			{ "OptionMenu.TogglesVib", 2 },
			{ "OptionMenu.TogglesPush", 2 },
			{ "SlotItem.ActiveSpr", 15 },		// by class - 1
			{ "SlotItem.InActiveSpr", 15 },
			{ "SlotItem.ItemBgSpr", 2 },		// active, inactive
			{ "PetDungeonListMenu.BtnDungeons", 3 },	// pet island rows 0 .. 2
			{ "PetDungeonResultMenu.ObjRewards", 3 },	// MAX_REWARD_COUNT
			{ "TimeDungeonMenu.Buttons", 3 },		// EVENT_DUNGEON_EXP_LOW .. EVENT_DUNGEON_GOLD
			{ "TimeDungeonMenu.Texts", 3 },
			{ "PetFoodMenu.ObjsAbilities", 4 },		// PetManager.AbilityOffset
		};

		// What the object of a field carries besides the field's own type ("Class.Field"), parts as
		// in s_PrefabFields: components on it, children.
		static readonly Dictionary<string, string> s_FieldParts = new Dictionary<string, string>
		{
			{ "FriendListItem.ObjCharIcon", "UnityEngine.UI.Image,UnityEngine.UI.Button" },
			{ "GuildMemberListItem.ObjCharIcon", "UnityEngine.UI.Image,UnityEngine.UI.Button" },
			{ "UserListItem.ObjCharIcon", "UnityEngine.UI.Image,UnityEngine.UI.Button" },
			{ "BossDungeonWaitItem.ObjCharIcon", "UnityEngine.UI.Image,UnityEngine.UI.Button" },
			{ "MissionEventItemUI.ImgIcon0", "Text/UnityEngine.UI.Text" },
			{ "MissionEventItemUI.ImgIcon1", "Text/UnityEngine.UI.Text" },
			{ "FadeModule.ObjFade", "UnityEngine.UI.Image" },
			{ "MenuScene.ObjInvisibility", "UnityEngine.UI.Image" },	// MenuScene.SetInvisibility
			{ "MainMenu.ObjTabContainer", _Numbered("Tab_{0}/BaseGroupToggleUI", 16) },	// _OnClickTab cases 0 .. 15
			{ "SlotScene.ObjSlotCharInfo", "SlotCharInfo" },
			{ "CombatGameUI.ObjAttack", "SimpleButton" },		// the attack button TouchController reads
			{ "GameSkillPanel.GridContainer", "UnityEngine.UI.ToggleGroup" },
			{ "PetInvenInfoUI.ObjStarContainer", _Numbered("Star_{0}/UnityEngine.UI.Image", 6) },	// a star per class 0 .. 5
		};

		static string _Numbered(string part, int count)
		{
			string[] parts = new string[count];
			for (int i = 0; i < count; i++)
				parts[i] = string.Format(part, i);
			return string.Join(",", parts);
		}

		// Array fields whose elements differ or sit in containers: "Class.Field" -> its elements, comma-
		// separated, each "Type" on a child object named Field_i, or "child/Type" on a child named child of
		// a container named Field_i (for code that shows and hides an element through its parent).
		static readonly Dictionary<string, string> s_PrefabArrayParts = new Dictionary<string, string>
		{
			{ "FriendMenu.Panels", "FriendListPanel,FriendReceivePanel,FriendRequestPanel,FriendCheeringPanel" },
			{ "GuildMenu.Panels", "GuildInfoPanel,GuildMemberPanel,GuildThemePanel,GuildSkillPanel,GuildStorePanel,GuildBattlePanel" },
			{ "GuildManageMenu.Panels", "GuildManageAcceptPanel,GuildManageBanPanel,GuildManageSwitchPanel,GuildManageFlagPanel" },
			{ "GuildJoinMenu.Panels", "GuildJoinRequestPanel" },
			{ "GuildInfoPanel.ObjsBottomButton", "UnityEngine.UI.Button,UnityEngine.UI.Button" },
			{ "GuildInfoPanel.TogglesType", "UnityEngine.UI.Toggle,UnityEngine.UI.Toggle" },
			{ "ChatModule.TxtTabLabel", "UnityEngine.UI.Text,UnityEngine.UI.Text,UnityEngine.UI.Text,UnityEngine.UI.Text" },
			{ "GameEventMenu.Panels", "GameEventAmountPanel,GameEventDailyPanel" },
			{ "MissionMainMenu.Panels", "MissionDailyPanel" },
			{ "QuestMenu.Panels", "QuestMainPanel,QuestSubPanel" },
			{ "QuestSubItem.BtnsButton", "btn/UnityEngine.UI.Button,btn/UnityEngine.UI.Button,btn/UnityEngine.UI.Button,btn/UnityEngine.UI.Button" },
			{ "QuestSubItem.ObjsReward", "RewardInfoUI,RewardInfoUI,RewardInfoUI" },
			{ "QuestMainItem.ObjsReward", "RewardInfoUI,RewardInfoUI,RewardInfoUI" },	// exp, gold, item
			{ "TalkModule.Buttons", "UnityEngine.UI.Button,UnityEngine.UI.Button" },		// EVENT_SKIP, EVENT_NEXT
			{ "WayPointPopup.BtnTowns", "UnityEngine.UI.Button,UnityEngine.UI.Button,UnityEngine.UI.Button,UnityEngine.UI.Button,UnityEngine.UI.Button" },
			{ "WorldMapMenu.ObjQuest", "GameObject" },		// a quest marker per world map area (area 0)
		};

		static string _ArrayOf(Type compType, FieldInfo f)
		{
			string parts;
			for (Type t = compType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (s_PrefabArrayParts.TryGetValue(t.Name + "." + f.Name, out parts))
					return parts;
			return null;
		}

		// Array fields that the prefab fills ("Class.Field", looked up for the component's class and
		// its bases): one child per element, named Field_i, carrying the element's type (a
		// GameObject element carries the listed companion "Type" instead, if any).
		static readonly Dictionary<string, string[]> s_ArrayElements = new Dictionary<string, string[]>
		{
			// EVENT_MAINMENU, SHOP, QUEST, PET, INVEN
			{ "CombatGameUI.BtnMenus", new[] { "", "", "", "", "" } },
			{ "GameMenu.Panels", new[] { "GameMyInfoPanel", "GameInvenPanel", "GameSkillPanel" } },
			{ "GameInvenPanel.EquipItems", new[] { "UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle",
				"UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle",
				"UnityEngine.UI.Toggle", "UnityEngine.UI.Toggle" } },
			{ "GrowItemMenu.Panels", new[] { "GrowItemEnchantPanel", "GrowItemComposePanel", "GrowItemSmeltPanel",
				"GrowItemTranscendPanel", "GrowItemAdvancePanel" } },
			// one row per ability, NATTACK to MOVESPEED (DefineItem.ITEM_EQUIP_IDX_MAIN to _TEXTURE)
			{ "GrowItemEnchantPanel.ObjsAbilities", new[] { "", "", "", "", "", "", "", "", "", "", "" } },
			{ "GrowItemEnchantPanel.ObjsAfterAbilities", new[] { "", "", "", "", "", "", "", "", "", "", "" } },
			// EVENT_SWITCH, UPGRADE, RELEASE, EQUIP, SELL, USE, HOTKEY
			// the ability rows (11 abilities and the class row) and the three option lines
			{ "EquipmentDetailInfoUI.ObjsAbilityInfoUI", new[] { "", "", "", "", "", "", "", "", "", "", "", "" } },
			{ "EquipmentDetailInfoUI.TxtOptions", new[] { "", "", "" } },
			{ "ItemInvenDetailPanelUI.ObjsBottomButton", new[] { "", "", "", "", "", "", "" } },
		};

		// Children that a class's prefab holds without a field for them (the code finds them with
		// GetComponentInChildren): "path/Type", the path's objects made as needed.
		static readonly Dictionary<string, string[]> s_ChildParts = new Dictionary<string, string[]>
		{
			// menu_scene's tab bar: six tabs (GrowItemMenu has five), each with its label
			{ "MainTabContainerUI", new[] { "Tab0/MainTabToggleUI", "Tab0/Label/UnityEngine.UI.Text", "Tab1/MainTabToggleUI", "Tab1/Label/UnityEngine.UI.Text",
				"Tab2/MainTabToggleUI", "Tab2/Label/UnityEngine.UI.Text", "Tab3/MainTabToggleUI", "Tab3/Label/UnityEngine.UI.Text",
				"Tab4/MainTabToggleUI", "Tab4/Label/UnityEngine.UI.Text", "Tab5/MainTabToggleUI", "Tab5/Label/UnityEngine.UI.Text" } },
			// the list's grid and scroll bar
			{ "BaseInvenPanel", new[] { "ListContainer/UnityEngine.UI.GridLayoutGroup", "Scrollbar/UnityEngine.UI.Scrollbar" } },
			{ "BaseInvenMenu", new[] { "ListContainer/UnityEngine.UI.GridLayoutGroup", "Scrollbar/UnityEngine.UI.Scrollbar" } },
			// the equip mark (current, other, its label) and six grade stars
			{ "InvenListItem", new[] { "ObjEquiped/Current/UnityEngine.UI.Image", "ObjEquiped/Another/UnityEngine.UI.Image",
				"ObjEquiped/Label/UnityEngine.UI.Text", "ObjStars/Star0/UnityEngine.UI.Image", "ObjStars/Star1/UnityEngine.UI.Image", "ObjStars/Star2/UnityEngine.UI.Image",
				"ObjStars/Star3/UnityEngine.UI.Image", "ObjStars/Star4/UnityEngine.UI.Image", "ObjStars/Star5/UnityEngine.UI.Image" } },
			// the equip mark: current, other, its label; six grade stars
			{ "ItemInvenInfoUI", new[] { "ObjEquiped/Current/UnityEngine.UI.Image", "ObjEquiped/Another/UnityEngine.UI.Image",
				"ObjEquiped/Label/UnityEngine.UI.Text", "ObjStarContainer/Star0/UnityEngine.UI.Image", "ObjStarContainer/Star1/UnityEngine.UI.Image",
				"ObjStarContainer/Star2/UnityEngine.UI.Image", "ObjStarContainer/Star3/UnityEngine.UI.Image", "ObjStarContainer/Star4/UnityEngine.UI.Image",
				"ObjStarContainer/Star5/UnityEngine.UI.Image" } },
			// the list's and the equip slots' toggle groups, and the sub tabs: weapon, armor, accessory, costume, etc (ItemInvenHelper.TYPE_*)
			{ "GameInvenPanel", new[] { "ListContainer/UnityEngine.UI.ToggleGroup", "EquipObject/UnityEngine.UI.ToggleGroup",
				"SubTabs/BaseTabContainerUI", "SubTabs/Tab0/SubTabToggleUI", "SubTabs/Tab1/SubTabToggleUI",
				"SubTabs/Tab2/SubTabToggleUI", "SubTabs/Tab3/SubTabToggleUI", "SubTabs/Tab4/SubTabToggleUI" } },
		};

		static void _BuildChildParts(Component comp, int depth)
		{
			for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				string[] parts;
				if (s_ChildParts.TryGetValue(t.Name, out parts))
					_BuildChildParts(comp, parts, depth);
			}
		}

		static void _BuildChildParts(Component comp, string[] parts, int depth)
		{
			foreach (string part in parts)
			{
				int slash = part.LastIndexOf('/');
				Transform target = comp.transform;
				foreach (string name in part.Substring(0, slash).Split('/'))
				{
					Transform child = null;
					foreach (Transform c in target.m_Children)
						if (c.name == name)
							child = c;
					if (child == null)
					{
						GameObject go = new GameObject(name);
						go.transform.SetParent(target, false);
						child = go.transform;
					}
					target = child;
				}
				Type type = TypeIndex.Find(part.Substring(slash + 1));
				if (type != null)
					AddBuilt(target.gameObject, type, depth + 1);
			}
		}

		// Fields whose object sits inside a frame object of the prefab (the code reaches the frame
		// through transform.parent): "Class.Field" -> the frame's name.
		static readonly Dictionary<string, string> s_FieldFrames = new Dictionary<string, string>
		{
			{ "MissionEventItemUI.BtnReward", "ObjReward" },
			{ "InvenListItem.ImgElement", "ElementFrame" },
			{ "BossDungeonWaitMenu.BtnEnter", "EnterFrame" },
			{ "BossDungeonWaitItem.BtnAction", "ActionFrame" },
			// array fields: each element in its own frame (frame name + index)
			{ "GrowItemEnchantPanel.ObjsAbilities", "AbilityRow" },
		};

		static Transform _FieldParent(Component comp, FieldInfo f)
		{
			string frame;
			if (!s_FieldFrames.TryGetValue(f.DeclaringType.Name + "." + f.Name, out frame))
				return comp.transform;
			GameObject go = new GameObject(frame);
			go.transform.SetParent(comp.transform, false);
			return go.transform;
		}

		static string[] _ElementsOf(Type compType, FieldInfo f)
		{
			string[] parts;
			for (Type t = compType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (s_ArrayElements.TryGetValue(t.Name + "." + f.Name, out parts))
					return parts;
			return null;
		}

		// The elements of an s_PrefabArrayParts field.
		static Array _BuildArray(Component comp, string name, Type elem, string parts, int depth)
		{
			string[] list = parts.Split(',');
			Array array = Array.CreateInstance(elem, list.Length);
			for (int i = 0; i < list.Length; i++)
			{
				GameObject target = new GameObject(name + "_" + i);
				target.transform.SetParent(comp.transform, false);
				int slash = list[i].IndexOf('/');
				if (slash >= 0)
				{
					GameObject child = new GameObject(list[i].Substring(0, slash));
					child.transform.SetParent(target.transform, false);
					target = child;
				}
				Type type = TypeIndex.Find(list[i].Substring(slash + 1));
				Component built = type != null ? AddBuilt(target, type, depth + 1) : null;
				array.SetValue(elem == typeof(GameObject) ? (object)target : built, i);
			}
			return array;
		}

		static void _FillElements(Component comp, FieldInfo f, string[] parts, int depth)
		{
			Type et = f.FieldType.GetElementType();
			Array array = Array.CreateInstance(et, parts.Length);
			for (int i = 0; i < parts.Length; i++)
			{
				GameObject child = new GameObject(f.Name + "_" + i);
				string frame;
				if (s_FieldFrames.TryGetValue(f.DeclaringType.Name + "." + f.Name, out frame))
				{
					GameObject row = new GameObject(frame + i);
					row.transform.SetParent(comp.transform, false);
					child.transform.SetParent(row.transform, false);
				}
				else
					child.transform.SetParent(comp.transform, false);
				Type type = parts[i].Length > 0 ? TypeIndex.Find(parts[i]) : et;
				if (et == typeof(GameObject))
				{
					if (type != null && type != typeof(GameObject))
						AddBuilt(child, type, depth + 1);
					array.SetValue(child, i);
				}
				else
					array.SetValue(AddBuilt(child, type, depth + 1), i);
			}
			f.SetValue(comp, array);
		}

		// Objects made from s_PrefabFields: kept inactive, as a prefab is no part of the scene; a copy
		// made by Instantiate is active.
		static readonly ConditionalWeakTable<GameObject, object> s_Prefabs = new ConditionalWeakTable<GameObject, object>();

		internal static bool IsPrefab(GameObject go)
		{
			object unused;
			return s_Prefabs.TryGetValue(go, out unused);
		}

		internal static void MarkPrefab(GameObject go)
		{
			s_Prefabs.AddOrUpdate(go, null);
		}

		static string _PrefabOf(Type compType, FieldInfo f)
		{
			string parts;
			for (Type t = compType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (s_PrefabFields.TryGetValue(t.Name + "." + f.Name, out parts))
					return parts;
			return null;
		}

		// What the prefabs that managers load at their PATH carry, as the callers fetch it.
		internal static readonly Dictionary<string, string> s_PrefabPaths = new Dictionary<string, string>
		{
			{ "prefabs/menu/common/fade_out_container", "BG/UnityEngine.UI.Image" },
			{ "prefabs/menu/common/notice_container", "Text/UnityEngine.UI.Text" },
			{ "prefabs/menu/common/progress_container", "img_loading/UnityEngine.UI.Image" },
			{ "prefabs/menu/common/toast_container", "Text/UnityEngine.UI.Text" },
			{ "prefabs/tutorials/tutorial_arrow_container", "TutorialArrow" },
			// WorldMapMenu's region panel 0: a gate for each map of area 0
			{ "prefabs/menu/worldmap/panels/world_map_panel_0", "gate_1/WorldMapGateItem{MapCode=80001},gate_2/WorldMapGateItem{MapCode=80002}" },
		};

		// A part may end in {Field=number}: the inspector value of that int field of its component.
		internal static void BuildParts(GameObject go, string parts)
		{
			foreach (string whole in parts.Split(','))
			{
				string part = whole;
				string setting = null;
				int brace = part.IndexOf('{');
				if (brace >= 0)
				{
					setting = part.Substring(brace + 1, part.Length - brace - 2);
					part = part.Substring(0, brace);
				}
				int slash = part.IndexOf('/');
				GameObject target = go;
				if (slash >= 0)
				{
					target = new GameObject(part.Substring(0, slash));
					target.transform.SetParent(go.transform, false);
				}
				Type type = TypeIndex.Find(part.Substring(slash + 1));
				if (type == null)
					continue;
				Component comp = AddBuilt(target, type, 1);
				if (setting != null)
				{
					string[] pair = setting.Split('=');
					type.GetField(pair[0]).SetValue(comp, int.Parse(pair[1]));
				}
			}
		}

		// The prefab's content, after s_PrefabFields.
		static void _BuildPrefab(GameObject go, string parts, int depth)
		{
			go.m_bActive = false;
			MarkPrefab(go);
			foreach (string part in parts.Split(','))
			{
				int slash = part.IndexOf('/');
				GameObject target = go;
				if (slash >= 0)
				{
					target = new GameObject(part.Substring(0, slash));
					target.transform.SetParent(go.transform, false);
				}
				string typeName = part.Substring(slash + 1);
				Type type = typeName.Length > 0 ? TypeIndex.Find(typeName) : null;
				if (type != null)
					AddBuilt(target, type, slash >= 0 ? depth + 1 : depth);
			}
		}

		// Adds type to go with its companions, then fills its inspector fields.
		internal static Component AddBuilt(GameObject go, Type type, int depth)
		{
			EngineLoop.s_nBuildingUI++;
			try
			{
				go.EnsureRectTransform();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				{
					Type[] extra;
					if (s_Companions.TryGetValue(t.Name, out extra))
						foreach (Type e in extra)
							if (go.GetComponent(e) == null)
								go.AddComponent(e);
				}
				Component comp = go.GetComponent(type) ?? go.AddComponent(type);
				// A button is made with its label, as the editor's default button is.
				if (type == typeof(UI.Button) && go.GetComponentInChildren<UI.Text>() == null)
				{
					GameObject label = new GameObject("Text");
					label.transform.SetParent(go.transform, false);
					AddBuilt(label, typeof(UI.Text), depth + 1);
				}
				if (depth < MAX_DEPTH && !s_Chain.Contains(type))
				{
					s_Chain.Add(type);
					try
					{
						_Fill(comp, depth);
						_BuildChildParts(comp, depth);
					}
					finally
					{
						s_Chain.Remove(type);
					}
				}
				return comp;
			}
			finally
			{
				EngineLoop.s_nBuildingUI--;
			}
		}

		static void _Fill(Component comp, int depth)
		{
			if (comp.GetType().Assembly == typeof(Object).Assembly)
				return;
			for (Type t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(f, false))
						continue;
					Type ft = f.FieldType;
					string[] elements = ft.IsArray ? _ElementsOf(comp.GetType(), f) : null;
					if (elements != null)
					{
						Array current = (Array)f.GetValue(comp);
						if (current == null || current.Length == 0)
							_FillElements(comp, f, elements, depth);
						continue;
					}
					if (ft.IsArray)
					{
						string arrayParts = _ArrayOf(comp.GetType(), f);
						int count;
						if (arrayParts != null)
						{
							Array current = (Array)f.GetValue(comp);
							if (current == null || current.Length == 0)
								f.SetValue(comp, _BuildArray(comp, f.Name, ft.GetElementType(), arrayParts, depth));
						}
						else if (ReferenceEquals(f.GetValue(comp), null) && s_PrefabArrays.TryGetValue(t.Name + "." + f.Name, out count))
						{
							Array items = Array.CreateInstance(ft.GetElementType(), count);
							// Art (Sprite, Texture...) is missing: those elements stay null.
							for (int i = 0; i < count && (ft.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft.GetElementType())); i++)
							{
								GameObject item = new GameObject(f.Name + "_" + i);
								item.transform.SetParent(comp.transform, false);
								items.SetValue(ft.GetElementType() == typeof(GameObject) ? (object)item : AddBuilt(item, ft.GetElementType(), depth + 1), i);
							}
							f.SetValue(comp, items);
						}
						else
							_FillArray(comp, f, depth);
						continue;
					}
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
						continue;
					if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || IsSingleton(ft) || s_Chain.Contains(ft))
						continue;
					if (!ReferenceEquals(f.GetValue(comp), null))
						continue;
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(_FieldParent(comp, f), false);
					object value;
					string prefab = ft == typeof(GameObject) ? _PrefabOf(comp.GetType(), f) : null;
					if (prefab != null)
					{
						_BuildPrefab(child, prefab, depth + 1);
						value = child;
					}
					else if (ft == typeof(GameObject))
					{
						string parts;
						value = child;
					}
					else if (typeof(Transform).IsAssignableFrom(ft))
						value = child.transform;
					else
						value = AddBuilt(child, ft, depth + 1);
					string children;
					if (_PartsOf(comp.GetType(), f, out children))
						BuildParts(child, children);
					f.SetValue(comp, value);
				}
			}
		}

		// Array fields of GameObjects or components that the code indexes ("Class.Field", looked up for
		// the component's class and its bases): the elements, separated by ';', each given as its parts
		// (as in s_PrefabFields) on a child object named Field0, Field1...; "N*parts" stands for N alike.
		static readonly Dictionary<string, string> s_ArrayFields = new Dictionary<string, string>
		{
			{ "ChangeClassMenu.ObjClassContainers", "3*Tabs/BaseTabContainerUI" },
			{ "GameMenu.Panels", "GameMyInfoPanel;GameInvenPanel;GameSkillPanel" },
			{ "GameMyInfoPanel.ObjStats", "5*GameMenuStatItem" },
			{ "GameMyInfoPanel.TxtAbilities", "10*UnityEngine.UI.Text" },
			{ "GameMyInfoPanel.TxtPercents", "4*UnityEngine.UI.Text" },
			{ "OptionMenu.ObjsButtons", "7*UnityEngine.UI.Button" },
			{ "OtherCharInfoPanel.ObjStats", "5*GameMenuStatItem" },
			{ "OtherCharInfoPanel.TxtAbilities", "10*UnityEngine.UI.Text" },
			{ "OtherCharInfoPanel.TxtPercents", "4*UnityEngine.UI.Text" },
			{ "SkillDetailInfoUI.TxtAbilitiesCurrent", "3*UnityEngine.UI.Text" },
			{ "SkillDetailInfoUI.TxtAbilitiesNext", "3*UnityEngine.UI.Text" },
			{ "OtherCharMenu.Panels", "OtherCharInfoPanel;OtherCharEquipPanel;OtherCharSkillPanel;OtherCharPetPanel" },
		};

		static bool _PartsOf(Type compType, FieldInfo f, out string parts)
		{
			parts = null;
			for (Type t = compType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (s_FieldParts.TryGetValue(t.Name + "." + f.Name, out parts))
					return true;
			return false;
		}

		static void _FillArray(Component comp, FieldInfo f, int depth)
		{
			Type elem = f.FieldType.GetElementType();
			if (elem != typeof(GameObject) && !typeof(Component).IsAssignableFrom(elem))
				return;
			string list = null;
			for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour) && list == null; t = t.BaseType)
				s_ArrayFields.TryGetValue(t.Name + "." + f.Name, out list);
			if (list == null || f.GetValue(comp) != null)
				return;
			List<string> parts = new List<string>();
			foreach (string entry in list.Split(';'))
			{
				int star = entry.IndexOf('*');
				int count = star > 0 ? int.Parse(entry.Substring(0, star)) : 1;
				for (int i = 0; i < count; i++)
					parts.Add(star > 0 ? entry.Substring(star + 1) : entry);
			}
			Array array = Array.CreateInstance(elem, parts.Count);
			for (int i = 0; i < parts.Count; i++)
			{
				GameObject child = new GameObject(f.Name + i);
				child.transform.SetParent(comp.transform, false);
				BuildParts(child, parts[i]);
				array.SetValue(elem == typeof(GameObject) ? (object)child : child.GetComponent(elem), i);
			}
			f.SetValue(comp, array);
		}

		// Managers made on demand (Singleton<T>.Instance) are not part of a prefab.
		internal static bool IsSingleton(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.IsGenericType && t.Name == "Singleton`1")
					return true;
			return false;
		}
	}

	internal static class Cloner
	{
		const int MAX_DEPTH = 8;

		internal static Object Instantiate(Object original, Transform parent)
		{
			if (!Object.IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
				return original.CloneAsset();
			GameObject src = go ?? comp.m_GameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			EngineLoop.s_nSuspend++;
			try
			{
				copy = _CopyObjects(src, map);
				if (Wiring.IsPrefab(src))
					copy.m_bActive = true;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component)
						_CopyFields(pair.Key, pair.Value, map, 0);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Value is Component)
						((Component)pair.Value).AfterClone();
				copy.name = src.name + "(Clone)";
				if (parent != null)
				{
					copy.m_Transform.m_Parent = parent;
					parent.m_Children.Add(copy.m_Transform);
				}
				else
					EngineLoop.AddRoot(copy, null);
			}
			finally
			{
				EngineLoop.s_nSuspend--;
			}
			EngineLoop.Sync(copy, true);
			return go != null ? (Object)copy : map[comp];
		}

		static GameObject _CopyObjects(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(src.name, false);
			if (src.m_Transform is RectTransform)
				copy.EnsureRectTransform();
			copy.m_bActive = src.m_bActive;
			copy.tag = src.tag;
			copy.layer = src.layer;
			map[src] = copy;
			map[src.m_Transform] = copy.m_Transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_bDestroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = copy;
				copy.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				GameObject childCopy = _CopyObjects(child.m_GameObject, map);
				// a prefab held inside the copied object stays a prefab in the copy
				if (Wiring.IsPrefab(child.m_GameObject))
					Wiring.MarkPrefab(childCopy);
				childCopy.m_Transform.m_Parent = copy.m_Transform;
				copy.m_Transform.m_Children.Add(childCopy.m_Transform);
			}
			return copy;
		}

		// Serialized as the inspector would: the game's public and [SerializeField] fields, and all fields
		// of engine classes not marked [NonSerialized].
		internal static bool IsSerialized(FieldInfo f, bool engine)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
				return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !engine)
				return false;
			return engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void _CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, engine))
						continue;
					object value;
					if (_CopyValue(f.FieldType, f.GetValue(src), map, depth, out value))
						f.SetValue(dst, value);
				}
			}
		}

		static bool _CopyValue(Type type, object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null)
				return typeof(Object).IsAssignableFrom(type);
			if (type.IsValueType || v is string)
				return true;
			if (v is Object)
			{
				Object n;
				if (map.TryGetValue((Object)v, out n))
					result = n;
				return true;
			}
			if (v is Events.UnityEventBase)
			{
				result = Activator.CreateInstance(v.GetType(), true);
				return true;
			}
			if (depth >= MAX_DEPTH)
				return false;
			if (type.IsArray)
			{
				Type elem = type.GetElementType();
				Array a = (Array)v;
				Array copy = Array.CreateInstance(elem, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (!_CopyValue(elem, a.GetValue(i), map, depth + 1, out e))
						return false;
					copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elem = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					if (!_CopyValue(elem, item, map, depth + 1, out e))
						return false;
					list.Add(e);
				}
				result = list;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsClass && (vt.Attributes & TypeAttributes.Serializable) != 0 && vt.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(vt);
				_CopyAllFields(v, copy, map, depth + 1);
				result = copy;
				return true;
			}
			return false;
		}

		// A plain [Serializable] class: its public and [SerializeField] fields are copied, the rest kept.
		static void _CopyAllFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if (IsSerialized(f, false) && _CopyValue(f.FieldType, f.GetValue(src), map, depth, out value))
						f.SetValue(dst, value);
					else if (!f.IsStatic && !f.IsLiteral)
						f.SetValue(dst, f.GetValue(src));
				}
			}
		}
	}
}
