/*
 * Holds the server's shared numeric vocabulary and its data-row classes. DefineServer gathers
 * limits and enumerations as int constants, and DefineLog gathers reason codes for gold, seed,
 * pet, equipment and emerald log entries, whose values repeat between groups. The remaining
 * classes are plain records with virtual auto-properties. The ones keyed by more than one field
 * override Equals and GetHashCode over the same key fields, joined with a "|" separator, so
 * instances with equal keys collide in hash sets and dictionaries. DamageInfo alone adds behavior,
 * copying five combat values into an existing instance by overwriting its fields in place.
 */
namespace server 
{	
	using System;

	/// <summary>
	/// Values are unique only within a group: LOGIN_GUEST and EQUIP_BOOTS are both 4, so a
	/// constant's meaning depends on which group it came from.
	/// </summary>
	internal class DefineServer { 
		/// <summary>
		/// Login kinds run 0 to 4, with LOGIN_NONE at 0 ahead of the four named kinds.
		/// </summary>
		public const int LOGIN_NONE											= 0;
		public const int LOGIN_GOOGLE										= 1;
		public const int LOGIN_FACEBOOK										= 2;
		public const int LOGIN_IOS											= 3;
		public const int LOGIN_GUEST										= 4;
		
		/// <summary>
		/// The two grade-stone kinds start at 1, leaving 0 without a meaning in this group.
		/// </summary>
		public const int EQUIP_SKILL_GRADE									= 1;			//기술돌 (Skill GradeStone)
		public const int EQUIP_OPTION_GRADE									= 2;			//마력석(Options GradeStone)
		
		/// <summary>
		/// Equipment slot numbers run 0 through 8 with no gaps, nine slots in all, so a loop over
		/// slots goes from EQUIP_WEAPON up to EQUIP_AVATAR inclusive.
		/// </summary>
		public const int EQUIP_WEAPON										= 0;
		public const int EQUIP_HELMET										= 1;
		public const int EQUIP_ARMOR											= 2;
		public const int EQUIP_GLOVES										= 3;
		public const int EQUIP_BOOTS										= 4;
		public const int EQUIP_RING											= 5;
		public const int EQUIP_ARMLET										= 6;
		public const int EQUIP_WING											= 7;
		public const int EQUIP_AVATAR										= 8;
		
		public const int MAX_MATERIAL_COUNT									= 5;
		
		/// <summary>
		/// Caps for three stats that EquipItem also carries as Enchant, Grade and Transcend; those
		/// properties are plain ints, so nothing in the row class itself enforces these maxima.
		/// </summary>
		public const int MAX_ENCHANT										= 10;
		public const int MAX_GRADE											= 5;
		public const int MAX_TRANSCEND										= 5;
		
		public const int MAX_RANK_LIST										= 30;
		
		/// <summary>
		/// Resource types 0 to 3 use a different order from the REWARD_TYPE_ and COST_ groups,
		/// where gold is 0x04 and 1 and seed is 0x05 and 0, so a value from one group can't be
		/// passed as another.
		/// </summary>
		public const int TYPE_SEED 											= 0;
		public const int TYPE_GOLD 											= 1;
		public const int TYPE_ITEM											= 2;
		public const int TYPE_EMERALD										= 3;
		
		// 우편 아이템 종류
		public const int REWARD_TYPE_NONE									= 0x00;
		/// <summary>
		/// Reward kinds run 0x01 to 0x0a, that is 1 to 10 in decimal, with REWARD_TYPE_NONE at 0
		/// meaning no reward kind.
		/// </summary>
		public const int REWARD_TYPE_EQUIP									= 0x01;
		public const int REWARD_TYPE_FUNC									= 0x02;
		public const int REWARD_TYPE_PET									= 0x03;
		public const int REWARD_TYPE_GOLD									= 0x04;
		public const int REWARD_TYPE_SEED									= 0x05;
		public const int REWARD_TYPE_POST									= 0x06;
		public const int REWARD_TYPE_EMERALD								= 0x07;
		public const int REWARD_TYPE_TREASURE								= 0x08;
		public const int REWARD_TYPE_PETFOOD								= 0x09;
		public const int REWARD_TYPE_BLESSING								= 0x0a;

		/// <summary>
		/// COST_ERROR is -1, outside the valid cost kinds 0, 1 and 2, so it can never be mistaken
		/// for one of them.
		/// </summary>
		public const int COST_ERROR = -1;
		public const int COST_SEED = 0;
		public const int COST_GOLD = 1;
		public const int COST_CASH = 2;

		// Cash Item
		public const int PACKAGE_MONTHLY									= 400070;
		/// <summary>
		/// Cash item codes form one unbroken run from 400070 to 400091, 22 codes, each one higher
		/// than the previous; the next free code after LIMITED_COSTUME_LUXURY_24 is 400092.
		/// </summary>
		public const int PACKAGE_BOSSPET_1									= 400071;
		public const int PACKAGE_BOSSPET_6									= 400072;
		public const int PACKAGE_XMAS_COSTUME_20							= 400073;
		public const int PACKAGE_XMAS_WING_15								= 400074;
		public const int PACKAGE_MARTIN_COSTUME_15							= 400075;
		public const int PACKAGE_MARTIN_COSTUME_25							= 400076;
		public const int PACKAGE_MARTIN_COSTUME_35							= 400077;
		public const int PACKAGE_SECRET_NORMAL_1							= 400078;
		public const int PACKAGE_SECRET_NORMAL_6							= 400079;
		public const int PACKAGE_SECRET_SPECIAL_2							= 400080;
		public const int PACKAGE_SECRET_SPECIAL_12							= 400081;
		public const int PACKAGE_SECRET_LUXURY_4							= 400082;
		public const int PACKAGE_SECRET_LUXURY_24							= 400083;
		public const int PACKAGE_MONTHLY_30                        			= 400084;
		public const int PACKAGE_MONTHLY_50                         		= 400085;
		/// <summary>
		/// The LIMITED_COSTUME_ codes repeat the NORMAL, SPECIAL and LUXURY tiers and the counts of
		/// the PACKAGE_SECRET_ codes, 1 and 6, 2 and 12, 4 and 24, each pair's larger count being
		/// six times the smaller.
		/// </summary>
		public const int LIMITED_COSTUME_NORMAL_1 							= 400086;
		public const int LIMITED_COSTUME_NORMAL_6 							= 400087;
		public const int LIMITED_COSTUME_SPECIAL_2 							= 400088;
		public const int LIMITED_COSTUME_SPECIAL_12 						= 400089;
		public const int LIMITED_COSTUME_LUXURY_4 							= 400090;
		public const int LIMITED_COSTUME_LUXURY_24 							= 400091;

		/// <summary>
		/// MAX_INVEN is a single global 500, while CharInfo keeps MaxInven and MaxPetInven per
		/// character as separate ints.
		/// </summary>
		public const int MAX_INVEN											= 500;
		/// <summary>
		/// The two _USE constants hold 250 and 1, and the two plain ENGINE_ constants hold 0 and 1;
		/// ENGINE_BATTERY_USE and ENGINE_BATTERY both equal 1, so using one in place of the other
		/// would compile and run without any visible error.
		/// </summary>
		public const int ENGINE_PURE_USE									= 250;
		public const int ENGINE_BATTERY_USE									= 1 ;
		public const int ENGINE_PURE										= 0 ;
		public const int ENGINE_BATTERY										= 1 ;
		public const int MAX_PET_LEVEL 										= 10;
		/// <summary>
		/// Character slots range from 2 to 5, so the count can grow by at most three above the
		/// minimum.
		/// </summary>
		public const int MIN_CHARACTER_SLOT									= 2	;
		public const int MAX_CHARACTER_SLOT									= 5	;
		public const int MAX_FRIEND_COUNT                        			= 30;
		public const int SERVER_INIT_HOUR                             		= 6	;
		public const int MAX_SKILL_COUNT									= 16;
		public const int MAX_SKILL_LEVEL									= 10;
		/// <summary>
		/// With MAX_CHAR_LEVEL at 100, going from level 1 to 100 takes 99 level-ups, which comes to
		/// 297 points if each one grants LEVELUP_STATPOINT once.
		/// </summary>
		public const int LEVELUP_STATPOINT									= 3 ;
		public const int MAX_BOSS_COUNT										= 7 ;
		public const int MAX_TIMEDUNGEON_COUNT=3;
		public const int MAX_ISLAND_COUNT									= 3 ;

		// 자율성 1탄 v1.4.6
		public const int MAX_VIP_LEVEL 										= 15;
		/// <summary>
		/// These are upper bounds only; Blessing stores BuyBlessing as an unbounded int, so the
		/// limit of 3 holds only where callers compare against MAX_BUYBLESSING_COUNT.
		/// </summary>
		public const int MAX_BUYBLESSING_COUNT								= 3;
		public const int MAX_CHAR_LEVEL										= 100;


		/// <summary>
		/// Special store kinds run 0 to 4, with 0 meaning none. EQUIP, FUNC and PET match
		/// REWARD_TYPE_EQUIP, REWARD_TYPE_FUNC and REWARD_TYPE_PET at 1, 2 and 3, but BLESSING at 4
		/// does not match REWARD_TYPE_BLESSING at 0x0a.
		/// </summary>
		public const int SPECIAL_STORE_NONE									= 0 ;
		public const int SPECIAL_STORE_EQUIP								= 1 ;
		public const int SPECIAL_STORE_FUNC									= 2 ;
		public const int SPECIAL_STORE_PET									= 3	;
		public const int SPECIAL_STORE_BLESSING								= 4 ;
 
		/// <summary>
		/// If each of the 10 guilds fields the 10-member maximum, a full guild battle holds 100
		/// characters.
		/// </summary>
		public const int MAX_GUILD_BATTLE_MEMBER							= 10;
		public const int MAX_GUILD_BATTLE_GUILD								= 10;
		public const int MAX_GUILD_LEVEL									= 20;
		public const int MAX_GUILD_FLAG						                = 50;
		public const int MAX_GUILDSKILL_COUNT								= 10;
		public const int MAX_GUILDSKILL_LEVEL								= 10;

		public const int RANK_TEST_TIME                                     = 30;
	}

	/// <summary>
	/// Reason codes are grouped by what changed. Codes repeat across groups, for example
	/// GOLD_QUEST, SEED_QUEST, PET_LOTTERY and EQUIP_LOTTERY all equal 1, so a stored code must be
	/// read together with the kind of log entry it belongs to.
	/// </summary>
	internal class DefineLog { 
		// 골드변화 로그
		public const int GOLD_QUEST							= 0x0001		;	// 퀘스트 획득
		public const int GOLD_DUNGEN						= 0x0002		;	// 던젼 획득
		public const int GOLD_FRIEND						= 0x0003		;	// 친구 선물
		public const int GOLD_SELL_ITEM						= 0x0004		;	// 아이템 판매
		public const int GOLD_KILL_MONSTER					= 0x0005		;	// 몬스터 사냥
		public const int GOLD_POST							= 0x0006		;	// 우편물 받기
		public const int GOLD_PURE_ENGINE					= 0x0007		;	// 엔진 퓨어 사용
		public const int GOLD_BATTLE_END					= 0x0008		;	// PvP 종료(승리)
		public const int GOLD_PET_BATTLE_END				= 0x0009		;	// 애완동물 PvP 종료(승리)
		public const int GOLD_CASH							= 0x000a		;	// 캐쉬 구매
		public const int GOLD_TOWER							= 0x000b		;	// 타워
		public const int GOLD_SUB_QUEST						= 0x000c		;	//수주 퀘스트

		/// <summary>
		/// Gold codes in the low band run without gaps from 0x0001 to 0x000f, that is 1 to 15;
		/// GOLD_DUNGEON_PET_ISLAND at 0x000e also equals PET_DUNGEON_PET_ISLAND.
		/// </summary>
		public const int GOLD_DUNGEON_BOSS					= 0x000d		;	// 보스 레이드
		public const int GOLD_DUNGEON_PET_ISLAND			= 0x000e		;	// 애완동물 던전
		public const int GOLD_CREATE_GUILD					= 0x000f		;	// 길드 생성
		
		/// <summary>
		/// A second band starts at 1000 and runs to 1010, apart from the low hex band, so the next
		/// free gold codes are 0x0010 in the low band and 1011 in this one.
		/// </summary>
		public const int GOLD_ITEM_ENCHANT					= 1000			;	// 장비제작 강화
		public const int GOLD_ITEM_UPGRADE					= 1001			;	// 장비제작 진화
		public const int GOLD_ITEM_COMPOSE					= 1002			;	// 장비제작 합성
		public const int GOLD_ITEM_TRANSCENDENCE			= 1003			;	// 장비제작 초월
		public const int GOLD_PET_ENCHANT					= 1004			;	// 애완동물 강화
		public const int GOLD_PET_UPGRADE					= 1005			;	// 애완동물 진화
		public const int GOLD_PET_COMPOSE					= 1006			;	// 애완동물 합성
		public const int GOLD_PET_TRANSCENDENCE				= 1007			;	// 애완동물 초월
		public const int GOLD_SHOP_BUY						= 1008			;	// 상점 구매
		public const int GOLD_SUB_QUEST_CHANGE				= 1009			;	// 퀘스트 교체
		public const int GOLD_CHANGE_MODE					= 1010			;	// 모드변화트
 
		// 종자변화 로그
		public const int SEED_QUEST							= 0x0001		;	// 퀘스트 획득
		public const int SEED_CHEEUP						= 0x0002		;
		public const int SEED_POST							= 0x0003		;
		public const int SEED_CASH							= 0x0004		;
		/// <summary>
		/// The low seed band stops at 4, and this second band starts at 1001 rather than 1000 as
		/// gold's does, running to 1011.
		/// </summary>
		public const int SEED_EXPAND_INVEN					= 1001			;	// 캐릭터슬롯 확장
		public const int SEED_EXPAND_INVEN_PET				= 1002			;	// 펫창고 확장
		public const int SEED_BATTLE_ENTER					= 1003			;	// PvP 입장
		public const int SEED_PET_BATTLE_ENTER				= 1004			;	// 애완동물 PvP 입장
		public const int SEED_REVIVAL						= 1005			;	// PK 부활
		public const int SEED_SHOP_BUY						= 1006			;
		public const int SEED_NEW_SUB_QUEST					= 1007			;  // 수주 퀘스트 갱신
		public const int SEED_DUNGEON_PET_ADD_LOTTERY		= 1008			; // 애완동물 던젼 입장
		public const int SEED_EXPAND_BLESSING				= 1009			; // 축복 구매
		public const int SEED_STAT_INIT						= 1010			; // 모든 스탯 초기화
		public const int SEED_SPECIAL_STORE					= 1011			; // 특별상점(씨앗)
		
		// 펫 획득, 사라짐
		public const int PET_LOTTERY						= 0x0001		;	// 복권
		public const int PET_QUEST							= 0x0002		;	// 퀘스트
		public const int PET_POST							= 0x0003		;	// 우편
		public const int PET_DROP							= 0x0004		;	// 몬스터 드랍
		public const int PET_TOWER							= 0x0005		;	// 타워
		public const int PET_BATTLE							= 0x0006		;	// PvP
		/// <summary>
		/// Pet codes jump from 0x0006 to 0x000b, that is 11, then to 0x000e and 0x000f, 14 and 15;
		/// 0x000b matches EQUIP_SPECIAL_STORE and 0x000e matches GOLD_DUNGEON_PET_ISLAND.
		/// </summary>
		public const int PET_SPECIAL_STORE					= 0x000b		;	// 특별상점
		public const int PET_DUNGEON_PET_ISLAND				= 0x000e		;	// 애완동물 섬 입장
		public const int PET_DUNGEON_PET_ADD_LOTTERY		= 0x000f		;	// 애완동물 추가 복권
 
		// 장비 획득, 사라짐
		public const int EQUIP_LOTTERY						= 0x0001		;	// 복권 획득
		public const int EQUIP_QUEST						= 0x0002		;	// 퀘스트 보상
		public const int EQUIP_POST							= 0x0003		;	// 우편 획득
		public const int EQUIP_DROP							= 0x0004		;	// 몬스터 드랍
		public const int EQUIP_TOWER						= 0x0005		;	// 타워 보상
		public const int EQUIP_PVP			    			= 0x0006 		;	// PvP
		
		public const int EQUIP_DUNGEON_BOSS					= 0x0007		;	// 보스 보상
		public const int EQUIP_GUILD_BATTLE					= 0x0008		;	// 길드전 보상
		public const int EQUIP_SHOP							= 0x000a		;	// 상점 구매
		public const int EQUIP_SPECIAL_STORE				= 0x000b		;	// 특별상점
		/// <summary>
		/// Equipment sources skip 0x0009 and jump from 0x000b to 0x0014, that is 11 to 20, and
		/// these three codes take 20, 21 and 22.
		/// </summary>
		public const int EQUIP_FORTUNE_POCKET				= 0x0014		;	// 럭키 주머니(장비)
		public const int EQUIP_PERIOD_COSTUME_BOX			= 0x0015		;	// 기간제 코스튬 꾸러미
		public const int EQUIP_HIGHER_COSTUME_BOX			= 0x0016		;	// 에르나의 비밀 상자 획득 (코스튬) 
		
		public const int EMERALD_POST						= 0x0001		;	// 우편
		public const int EMERALD_CASH						= 0x0002		;
		/// <summary>
		/// Emerald codes follow the same two-band layout, but the upper band is written in hex:
		/// 0x03e9 and 0x03ea are 1001 and 1002 in decimal.
		/// </summary>
		public const int EMERALD_GUILD_BUY					= 0x03e9		;	// 길드 만들기, 해체
		public const int EMERALD_BLESSING_BUY				= 0x03ea		;	// 축복 구매

		// 단계별 제거 이유
		public const int DEL_EQUIP_ENCHANT					= 0x01			;	// 강화
		public const int DEL_EQUIP_COMPOSE					= 0x02			;	// 합성
		public const int DEL_EQUIP_TRANSCEND				= 0x03			;	// 초월
		public const int DEL_EQUIP_SELL						= 0x04			;	// 판매
		public const int DEL_EQUIP_BREAK					= 0x05			;	// 기간만료

		/// <summary>
		/// Pet removal reasons reuse the equipment numbering for 1 through 4, so DEL_PET_SELL
		/// equals DEL_EQUIP_SELL at 4; no pet code takes the value 5 used by DEL_EQUIP_BREAK.
		/// </summary>
		public const int DEL_PET_ENCHANT					= 0x01			;	// 강화
		public const int DEL_PET_COMPOSE					= 0x02			;	// 합성
		public const int DEL_PET_TRANSCEND					= 0x03			;	// 초월
		public const int DEL_PET_SELL						= 0x04			;	// 판매
	}

	/// <summary>
	/// One host and port pair per server role: game, town, chat and raid. These are public fields
	/// rather than properties, unlike the row classes further down.
	/// </summary>
	public class ServerInfoJson		// 서버 정보
	{
		public string GameIP;
		public int GamePort;
		public string TownIP;
		public int TownPort;
		public string ChatIP;
		public int ChatPort;
		public string RaidIP;
		public int RaidPort;
	}
	
	public class ServerListJson		// 서버 리스트
	{
		public string Name;
		public string Master;
	}
	
	/// <summary>
	/// Battle and BattlePet have the same fifteen properties and neither overrides Equals, so any
	/// change to one's shape has to be mirrored in the other by hand.
	/// </summary>
	public class Battle {
		public Battle() {}
		public virtual long CharIdx { get; set; }
		public virtual int Score { get; set; }
		public virtual int Grade { get; set; }
		public virtual int TWin { get; set; }
		public virtual int TLose { get; set; }
		public virtual int ConW { get; set; }
		public virtual int CWin { get; set; }
		public virtual int CLose { get; set; }
		public virtual int Token { get; set; }
		public virtual int RCount { get; set; }
		public virtual int RGrade { get; set; }
		public virtual DateTime Time { get; set; }
		public virtual DateTime InitTime { get; set; }
		public virtual int Rank { get; set; }
		public virtual int Total { get; set; }
	}

	/// <summary>
	/// BattleEnter and BattlePetEnter likewise share one set of eight properties, kept in step only
	/// by hand.
	/// </summary>
	public class BattleEnter {
		public BattleEnter() {}
		public virtual long CharIdx { get; set; }
		public virtual int BattleType { get; set; }
		public virtual long EnemyIdx { get; set; }
		public virtual int MyGrade { get; set; }
		public virtual int EnemyGrade { get; set; }
		public virtual int EnemyScore { get; set; }
		public virtual int WinScore { get; set; }
		public virtual int LoseScore { get; set; }
	}

	public class BattlePet {
		public BattlePet() {}
		public virtual long CharIdx { get; set; }
		public virtual int Score { get; set; }
		public virtual int Grade { get; set; }
		public virtual int TWin { get; set; }
		public virtual int TLose { get; set; }
		public virtual int ConW { get; set; }
		public virtual int CWin { get; set; }
		public virtual int CLose { get; set; }
		public virtual int Token { get; set; }
		public virtual int RCount { get; set; }
		public virtual int RGrade { get; set; }
		public virtual DateTime Time { get; set; }
		public virtual DateTime InitTime { get; set; }
		public virtual int Rank { get; set; }
		public virtual int Total { get; set; }
	}

	public class BattlePetEnter {
		public BattlePetEnter() {}
		public virtual long CharIdx { get; set; }
		public virtual int BattleType { get; set; }
		public virtual long EnemyIdx { get; set; }
		public virtual int MyGrade { get; set; }
		public virtual int EnemyGrade { get; set; }
		public virtual int EnemyScore { get; set; }
		public virtual int WinScore { get; set; }
		public virtual int LoseScore { get; set; }
	}

	public class Blessing {
		public Blessing() {}
		public virtual long CharIdx { get; set; }
		public virtual int CurBlessing { get; set; }
		public virtual int BuyBlessing { get; set; }
		public virtual DateTime InitTime { get; set; }
	}

	/// <summary>
	/// A cash order row whose identity is the pair CharIdx and ReqIdx; ItemCode, OrderID, ProductID
	/// and RegTime play no part in equality.
	/// </summary>
	public class CashOrder {
		public CashOrder() {}
		public virtual long CharIdx { get; set; }
		public virtual long ReqIdx { get; set; }
		public virtual int ItemCode { get; set; }
		public virtual string OrderID { get; set; }
		public virtual string ProductID { get; set; }
		public virtual DateTime RegTime { get; set; }

		/// <summary>
		/// The as cast yields null both for null and for a non-CashOrder object, so both return
		/// false, and the same reference returns true before any keys are compared.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as CashOrder;
			if (object.ReferenceEquals(null, x)) return false;
			if (object.ReferenceEquals(this, x)) return true;
			return CharIdx == x.CharIdx && ReqIdx == x.ReqIdx;
		}
		/// <summary>
		/// Builds the hash from the same two key fields as Equals, so equal orders hash alike. The
		/// "|" separator keeps keys apart that would otherwise join into one string: CharIdx 1 with
		/// ReqIdx 23 gives "1|23", while CharIdx 12 with ReqIdx 3 gives "12|3". Because the keys
		/// are settable, changing one after the object is placed in a hash set or dictionary leaves
		/// it filed under its old hash.
		/// </summary>
		public override int GetHashCode() {
			return string.Concat(CharIdx,"|",ReqIdx).GetHashCode();
		}
	}

	/// <summary>
	/// Identity is the character and slot pair; ItemIdx is not compared, so two rows naming
	/// different items in the same slot of the same character are equal.
	/// </summary>
	public class CharEquipItem {
		public CharEquipItem() {}
		public virtual long CharIdx { get; set; }
		public virtual int SlotNo { get; set; }
		public virtual long ItemIdx { get; set; }
		
		/// <summary>
		/// Uses the same null, type and reference checks as CashOrder.Equals.
		/// </summary>
		public override bool Equals(object obj) {
			var x = obj as CharEquipItem;
			if (object.ReferenceEquals(null, x)) return false;
			if (object.ReferenceEquals(this, x)) return true;
			return CharIdx == x.CharIdx && SlotNo == x.SlotNo;
		}
		/// <summary>
		/// Hashes CharIdx and SlotNo joined by "|", matching Equals; for CharIdx 7 and slot 2 the
		/// hashed string is "7|2".
		/// </summary>
		public override int GetHashCode() {
			return string.Concat(CharIdx,"|",SlotNo).GetHashCode();
		}
	}

	/// <summary>
	/// Has no Equals override, so two CharInfo instances with the same CharIdx are still different
	/// objects to hash-based collections.
	/// </summary>
	public class CharInfo {
		public CharInfo() {}
		public virtual long UserIdx { get; set; }
		public virtual long CharIdx { get; set; }
		public virtual DateTime LoginTime { get; set; }
		public virtual string CharName { get; set; }
		public virtual long GuildIdx { get; set; }
		public virtual int Seed { get; set; }
		public virtual int UseSeed { get; set; }
		public virtual int Job { get; set; }
		public virtual int Money { get; set; }
		public virtual int Emerald { get; set; }
		public virtual int Lev { get; set; }
		public virtual int Exp { get; set; }
		public virtual int Pure { get; set; }
		public virtual int MaxPure { get; set; }
		public virtual int Weapon { get; set; }
		public virtual int Wing { get; set; }
		public virtual int Avata { get; set; }
		public virtual int Attack { get; set; }
		public virtual int Def { get; set; }
		public virtual int HP { get; set; }
		public virtual int MP { get; set; }
		public virtual int MaxInven { get; set; }
		public virtual int MaxPetInven { get; set; }
		public virtual int Town { get; set; }
		public virtual int STRElxer { get; set; }
		public virtual int DEXElxer { get; set; }
		public virtual int INTElxer { get; set; }
		public virtual int VITElxer { get; set; }
		public virtual int LUKElxer { get; set; }
		public virtual DateTime RegTime { get; set; }
		public virtual int Del { get; set; }
		public virtual int STRInvest { get; set; }
		public virtual int DEXInvest { get; set; }
		public virtual int INTInvest { get; set; }
		public virtual int VITInvest { get; set; }
		public virtual int LUKInvest { get; set; }
		public virtual int StatPoint { get; set; }

		public virtual int StatInit { get; set; }
		public virtual int Post { get; set; }
		public virtual int GameMode { get; set; }
		public virtual int UseGold { get; set; }
		public virtual int UseEmerald { get; set; }
		public virtual string Country { get; set; }
		public virtual string CountryName { get; set; }
	}

	/// <summary>
	/// Identity spans three fields, CharIdx, PetType and SlotNo, so the same slot number under two
	/// pet types gives two separate keys; PetIdx is not compared.
	/// </summary>
	public class CharEquipPet {
		public CharEquipPet() {}
		public virtual long CharIdx { get; set; }
		public virtual long PetType { get; set; }
		public virtual int SlotNo { get; set; }
		public virtual long PetIdx { get; set; }

		public override bool Equals(object obj) {
			var x = obj as CharEquipPet;
			if (object.ReferenceEquals(null, x)) return false;
			if (object.ReferenceEquals(this, x)) return true;
			return CharIdx == x.CharIdx && PetType == x.PetType && SlotNo == x.SlotNo;
		}
		/// <summary>
		/// Hashes all three key fields with separators; CharIdx 5, PetType 2 and SlotNo 1 give
		/// "5|2|1".
		/// </summary>
		public override int GetHashCode() {			
			return string.Concat(CharIdx, "|", PetType, "|", SlotNo).GetHashCode();
		}
	}

	/// <summary>
	/// Holds five combat values; both CopyTo overloads write into this instance, not into the
	/// argument.
	/// </summary>
	public class DamageInfo {
		public DamageInfo() {}
		public virtual int nAttacker { get; set; }
		public virtual int nDamage { get; set; }
		public virtual int nSkill { get; set; }
		public virtual int nKind { get; set; }
		public virtual int nValue { get; set; }

		/// <summary>
		/// Overwrites every field from the five arguments in order, attacker, damage, skill, kind,
		/// value; nothing is validated, so zero or negative numbers are stored as given.
		/// </summary>
		public void CopyTo(int attacker, int damage, int skill, int kind, int value)
		{
			nAttacker = attacker;
			nDamage = damage;
			nSkill = skill;
			nKind = kind;
			nValue = value;
		}

		/// <summary>
		/// Reads the five fields of info into this instance and leaves info unchanged; a null info
		/// throws NullReferenceException at the first read, and passing this instance itself
		/// changes nothing.
		/// </summary>
		public void CopyTo(DamageInfo info)
		{
			nAttacker = info.nAttacker;
			nDamage = info.nDamage;
			nSkill = info.nSkill;
			nKind = info.nKind;
			nValue = info.nValue;
		}
	}

	public class Dungeon {
		public Dungeon() {}
		public virtual long CharIdx { get; set; }
		public virtual int DungeonNo { get; set; }
	}

	public class EquipItem {
		/// <summary>
		/// Lev starts at 1 rather than 0; every other numeric property starts at 0 and RegTime at
		/// DateTime.MinValue.
		/// </summary>
		public EquipItem() {Lev = 1;}
		public virtual long Idx { get; set; }
		public virtual long CharIdx { get; set; }
		public virtual int Code { get; set; }
		public virtual int Lev { get; set; }
		public virtual int Grade { get; set; }
		public virtual int Enchant { get; set; }
		public virtual int EnExp { get; set; }
		public virtual int Opt1 { get; set; }
		public virtual int Opt2 { get; set; }
		public virtual int Plus { get; set; }
		public virtual int Transcend { get; set; }
		public virtual int Refining { get; set; }
		public virtual DateTime RegTime { get; set; }
		public virtual int EndHour { get; set; }
		public virtual long EndTimer { get; set; }
		public virtual byte Del { get; set; }
	}

	/// <summary>
	/// Holds two separate times, a StartTime to EndTime window and a PushTime; nothing here checks
	/// that StartTime comes before EndTime.
	/// </summary>
	public class Event {
		public Event() {}
		public virtual long Idx { get; set; }
		public virtual int Server { get; set; }
		public virtual int PostType { get; set; }
		public virtual int Title { get; set; }
		public virtual int Code { get; set; }
		public virtual int Cnt { get; set; }
		public virtual int ItemEnd { get; set; }
		public virtual DateTime StartTime { get; set; }
		public virtual DateTime EndTime { get; set; }
		public virtual string AddOption { get; set; }
		public virtual int PushState { get; set; }
		public virtual string PushTopic { get; set; }
		public virtual string PushTitle { get; set; }
		public virtual string PushMsg { get; set; }
		public virtual DateTime PushTime { get; set; }
	}
	
	/// <summary>
	/// Identity is the character and event pair, so a set keyed this way holds each event at most
	/// once per character; EndTime is not compared.
	/// </summary>
	public class EventRecv {
		public EventRecv() {}
		public virtual long CharIdx { get; set; }
		public virtual long EventIdx { get; set; }
		public virtual DateTime EndTime { get; set; }

		public override bool Equals(object obj) {
			var x = obj as EventRecv;
			if (object.ReferenceEquals(null, x)) return false;
			if (object.ReferenceEquals(this, x)) return true;
			return CharIdx == x.CharIdx && EventIdx == x.EventIdx;
		}
		public override int GetHashCode() {
			return string.Concat(CharIdx,"|",EventIdx).GetHashCode();
		}
	}

	/// <summary>
	/// Identity is the ordered pair CharIdx and FIdx, so CharIdx 3 with FIdx 8 and CharIdx 8 with
	/// FIdx 3 are not equal and hash from "3|8" and "8|3"; State and Init are not compared.
	/// </summary>
	public class Friend {
		public Friend() {}
		public virtual long CharIdx { get; set; }
		public virtual long FIdx { get; set; }
		public virtual int State { get; set; }
		public virtual DateTime Init { get; set; }

		public override bool Equals(object obj) {
			var x = obj as Friend;
			if (object.ReferenceEquals(null, x)) return false;
			if (object.ReferenceEquals(this, x)) return true;
			return CharIdx == x.CharIdx && FIdx == x.FIdx;
		}
		public override int GetHashCode() {
			return string.Concat(CharIdx,"|",FIdx).GetHashCode();
		}
	}
}
