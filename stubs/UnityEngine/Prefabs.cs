// Stand-in for the Unity engine: what scene and prefab files would hold, and Instantiate.
// - TypeIndex finds the game's MonoBehaviours by their NAME (scenes) and PATH (prefabs) constants.
// - Wiring fills inspector fields: each null public or [SerializeField] field of a Component or GameObject
//   type gets a new child object named after the field, carrying that component (arrays and lists stay empty).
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
		const int MAX_DEPTH = 4;

		// Types being filled further up: a field of one of them is left null, which stops cycles.
		static readonly HashSet<Type> s_Chain = new HashSet<Type>();

		// Engine components that a game class expects beside itself on its object (it calls
		// GetComponent<X>() on itself), as its prefab would carry them.
		static readonly Dictionary<string, Type[]> s_Companions = new Dictionary<string, Type[]>
		{
			{ "BaseCamera", new[] { typeof(Camera) } },
			{ "BaseCheckToggleUI", new[] { typeof(UI.Toggle) } },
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
			{ "MainMenu.ObjTabContainer", _Numbered("Tab_{0}/BaseGroupToggleUI", 16) },	// _OnClickTab cases 0 .. 15
			{ "SlotScene.ObjSlotCharInfo", "SlotCharInfo" },
			{ "CombatGameUI.ObjAttack", "SimpleButton" },		// the attack button TouchController reads
			{ "PetInvenInfoUI.ObjStarContainer", _Numbered("Star_{0}/UnityEngine.UI.Image", 6) },	// a star per class 0 .. 5
		};

		static string _Numbered(string part, int count)
		{
			string[] parts = new string[count];
			for (int i = 0; i < count; i++)
				parts[i] = string.Format(part, i);
			return string.Join(",", parts);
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
		};

		internal static void BuildParts(GameObject go, string parts)
		{
			foreach (string part in parts.Split(','))
			{
				int slash = part.IndexOf('/');
				GameObject target = go;
				if (slash >= 0)
				{
					target = new GameObject(part.Substring(0, slash));
					target.transform.SetParent(go.transform, false);
				}
				Type type = TypeIndex.Find(part.Substring(slash + 1));
				if (type != null)
					AddBuilt(target, type, 1);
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
					int count;
					if (ft.IsArray && ReferenceEquals(f.GetValue(comp), null) && s_PrefabArrays.TryGetValue(t.Name + "." + f.Name, out count))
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
						continue;
					}
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
						continue;
					if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || IsSingleton(ft) || s_Chain.Contains(ft))
						continue;
					if (!ReferenceEquals(f.GetValue(comp), null))
						continue;
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(comp.transform, false);
					object value;
					string prefab = ft == typeof(GameObject) ? _PrefabOf(comp.GetType(), f) : null;
					if (prefab != null)
					{
						_BuildPrefab(child, prefab, depth + 1);
						value = child;
					}
					else if (ft == typeof(GameObject))
						value = child;
					else if (typeof(Transform).IsAssignableFrom(ft))
						value = child.transform;
					else
						value = AddBuilt(child, ft, depth + 1);
					string children;
					if (s_FieldParts.TryGetValue(t.Name + "." + f.Name, out children))
						BuildParts(child, children);
					f.SetValue(comp, value);
				}
			}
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
