/// <summary>
/// Define data.
/// 데이터 형을 선언.
/// </summary>
public class DefineData
{
	/// <summary>
	/// The data main type none.
	/// </summary>
	public const int DATA_MAINTYPE_NONE = 0;  // None
	/// <summary>
	/// The data main type item equip.
	/// </summary>
	public const int DATA_MAINTYPE_ITEM_EQUIP = 1;  // Item
	/// <summary>
	/// The data main type item wing.
	/// </summary>
	public const int DATA_MAINTYPE_ITEM_WING = 2;  // Item
	/// <summary>
	/// The data main type item avatar.
	/// </summary>
	public const int DATA_MAINTYPE_ITEM_AVATAR = 3;  // Item
	/// <summary>
	/// The data main type item etc.
	/// </summary>
	public const int DATA_MAINTYPE_ITEM_ETC = 4;  // Item
	/// <summary>
	/// The data main type equip option.
	/// </summary>
	public const int DATA_MAINTYPE_EQUIP_OPTION = 5;  // Equip_Option
	/// <summary>
	/// The data main type unit.
	/// </summary>
	public const int DATA_MAINTYPE_UNIT = 6;  // Unit
	/// <summary>
	/// The data main type quest.
	/// </summary>
	public const int DATA_MAINTYPE_QUEST = 7;  // Quest
	/// <summary>
	/// The data main type map.
	/// </summary>
	public const int DATA_MAINTYPE_MAP = 8;  // Map
	/// <summary>
	/// The data main type ai.
	/// </summary>
	public const int DATA_MAINTYPE_AI = 9;  // AI
	/// <summary>
	/// The data main type payment.
	/// </summary>
	public const int DATA_MAINTYPE_PAYMENT = 10;  // Payment
	/// <summary>
	/// The data main type store.
	/// </summary>
	public const int DATA_MAINTYPE_STORE = 11;  // Store
	/// <summary>
	/// The data main type skill.
	/// </summary>
	public const int DATA_MAINTYPE_SKILL = 12;  // Skill
	/// <summary>
	/// The data main type quest reward.
	/// </summary>
	public const int DATA_MAINTYPE_QUEST_REWARD = 13;  // Quest
	/// <summary>
	/// The data main type tile.
	/// </summary>
	public const int DATA_MAINTYPE_TILE = 14;  // Tile
	/// <summary>
	/// The data main type object.
	/// </summary>
	public const int DATA_MAINTYPE_OBJECT = 15;  // Object
	/// <summary>
	/// The data main type money.
	/// </summary>
	public const int DATA_MAINTYPE_MONEY = 16;  // Money
	/// <summary>
	/// The data main type char post.
	/// </summary>
	public const int DATA_MAINTYPE_CHAR_POST = 17;  // 캐릭터 우편
	/// <summary>
	/// The data main type account post.
	/// </summary>
	public const int DATA_MAINTYPE_ACCOUNT_POST = 18;  // 계정 우편
	/// <summary>
	/// The data main type reward.
	/// </summary>
	public const int DATA_MAINTYPE_REWARD = 19;
	/// <summary>
	/// The data main type monster book.
	/// </summary>
	public const int DATA_MAINTYPE_MONSTER_BOOK = 20;
	/// <summary>
	/// The data main type infinite.
	/// </summary>
	public const int DATA_MAINTYPE_INFINITE = 21;  // Infinite
	/// <summary>
	/// The data main type face image.
	/// </summary>
	public const int DATA_MAINTYPE_FACE_IMAGE = 22;
    /// <summary>
    /// 순수 오로지 엔진상에서만 적용
    /// </summary>
	public const int DATA_MAINTYPE_PURE_ENGINE = 23;
	/// <summary>
	/// Main type values are unique and carry on from 23. Sub type values below restart at 0 for
	/// each main type, so a sub type only has meaning together with its main type.
	/// </summary>
	public const int DATA_MAINTYPE_BOSS_GATE = 24;
	public const int DATA_MAINTYPE_GUILD_HOUSE = 25;

	/// <summary>
	/// The data sub type item equip weapon.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_WEAPON = 0;  // 무기
	/// <summary>
	/// The data sub type item equip head.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_HEAD = 1;  // 머리
	/// <summary>
	/// The data sub type item equip armor.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_ARMOR = 2;  // 티셔츠
	/// <summary>
	/// The data sub type item equip gloves.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_GLOVES = 3;  // 장갑
	/// <summary>
	/// The data sub type item equip boots.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_BOOTS = 4;  // 신발
	/// <summary>
	/// The data sub type item equip ring.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_RING = 5;  // 반지
	/// <summary>
	/// The data sub type item equip arm.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_EQUIP_ARM = 6;  // 팔찌

	/// <summary>
	/// The data sub type item etc func.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_ETC_FUNC = 0;  // 기능성
	/// <summary>
	/// The data sub type item etc material.
	/// </summary>
	public const int DATA_SUBTYPE_ITEM_ETC_MATERIAL = 1;

	/// <summary>
	/// The data sub type unit char.
	/// </summary>
	public const int DATA_SUBTYPE_UNIT_CHAR = 0;
	/// <summary>
	/// The data sub type unit monster.
	/// </summary>
	public const int DATA_SUBTYPE_UNIT_MONSTER = 1;
	/// <summary>
	/// The data sub type unit summon.
	/// </summary>
	public const int DATA_SUBTYPE_UNIT_SUMMON = 2;
	/// <summary>
	/// The data sub type unit pet.
	/// </summary>
	public const int DATA_SUBTYPE_UNIT_PET = 3;
	/// <summary>
	/// The data sub type unit npc.
	/// </summary>
	public const int DATA_SUBTYPE_UNIT_NPC = 4;

	/// <summary>
	/// The data sub type quest main.
	/// </summary>
	public const int DATA_SUBTYPE_QUEST_MAIN = 0;
	/// <summary>
	/// The data sub type quest sub.
	/// </summary>
	public const int DATA_SUBTYPE_QUEST_SUB = 1;
	/// <summary>
	/// The data sub type quest mission.
	/// </summary>
	public const int DATA_SUBTYPE_QUEST_MISSION = 2;
	/// <summary>
	/// The data sub type quest achieve.
	/// </summary>
	public const int DATA_SUBTYPE_QUEST_ACHIEVE = 3;
	/// <summary>
	/// The data sub type quest honor.
	/// </summary>
	public const int DATA_SUBTYPE_QUEST_HONOR = 4;

	/// <summary>
	/// The data sub type store cash.
	/// </summary>
	public const int DATA_SUBTYPE_STORE_CASH = 0;
	/// <summary>
	/// The data sub type store dark.
	/// </summary>
	public const int DATA_SUBTYPE_STORE_DARK = 1;
	/// <summary>
	/// The data sub type store guild.
	/// </summary>
	public const int DATA_SUBTYPE_STORE_GUILD = 2;

	/// <summary>
	/// The data sub type skill char.
	/// </summary>
	public const int DATA_SUBTYPE_SKILL_CHAR = 0;
	/// <summary>
	/// The data sub type skill pet.
	/// </summary>
	public const int DATA_SUBTYPE_SKILL_PET = 1;
	/// <summary>
	/// The data sub type skill guild.
	/// </summary>
	public const int DATA_SUBTYPE_SKILL_GUILD = 2;
	/// <summary>
	/// The data sub type skill rank.
	/// </summary>
	public const int DATA_SUBTYPE_SKILL_RANK = 3;

	/// <summary>
	/// The data sub type money seed.
	/// </summary>
	public const int DATA_SUBTYPE_MONEY_SEED = 0;
	/// <summary>
	/// The data sub type money gold.
	/// </summary>
	public const int DATA_SUBTYPE_MONEY_GOLD = 1;
	/// <summary>
	/// The data sub type money item.
	/// </summary>
	public const int DATA_SUBTYPE_MONEY_ITEM = 2;
	/// <summary>
	/// The data sub type money emerald.
	/// </summary>
	public const int DATA_SUBTYPE_MONEY_EMERALD = 3;

	/// <summary>
	/// The data sub type char post seed.
	/// </summary>
	public const int DATA_SUBTYPE_CHAR_POST_SEED = 0;
	/// <summary>
	/// The data sub type char post gold.
	/// </summary>
	public const int DATA_SUBTYPE_CHAR_POST_GOLD = 1;
	/// <summary>
	/// The data sub type char post item.
	/// </summary>
	public const int DATA_SUBTYPE_CHAR_POST_ITEM = 2;
	/// <summary>
	/// The data sub type char post emerald.
	/// </summary>
	public const int DATA_SUBTYPE_CHAR_POSTY_EMERALD = 3;
	/// <summary>
	/// The data sub type char post gacha.
	/// </summary>
	public const int DATA_SUBTYPE_CHAR_POST_GACHA = 4;

	/// <summary>
	/// The data sub type account post seed.
	/// </summary>
	public const int DATA_SUBTYPE_ACCOUNT_POST_SEED = 0;
	/// <summary>
	/// The data sub type account post gold.
	/// </summary>
	public const int DATA_SUBTYPE_ACCOUNT_POST_GOLD = 1;
	/// <summary>
	/// The data sub type account post item.
	/// </summary>
	public const int DATA_SUBTYPE_ACCOUNT_POST_ITEM = 2;
	/// <summary>
	/// The data sub type account post emerald.
	/// </summary>
	public const int DATA_SUBTYPE_ACCOUNT_POSTY_EMERALD = 3;
	/// <summary>
	/// The data sub type account post gacha.
	/// </summary>
	public const int DATA_SUBTYPE_ACCOUNT_POST_GACHA = 4;
}
