/// <summary>
/// Constant identifier strings for one leaderboard and 36 achievements. The achievements cover ten
/// level milestones from 10 to 100 and eight chapter completions from 1 to 8. They also include
/// three seeker achievements, three item tiers, six pet tiers, and three tiers each for monsters
/// and bosses. Because the fields are const, their values are compiled into every caller. Changing
/// one means recompiling the code that uses it.
/// </summary>
public static class GPGSIds
{
	public const string achievement_level_40_achieve = "ACHIEVEMENT_LEVEL_40_ACHIEVE_ID";
	public const string achievement_soul_seeker = "ACHIEVEMENT_SOUL_SEEKER_ID";
	public const string achievement_item_master = "ACHIEVEMENT_ITEM_MASTER_ID";
	public const string achievement_chapter5_complete = "ACHIEVEMENT_CHAPTER5_COMPLETE_ID";
	public const string achievement_level_10_achieve = "ACHIEVEMENT_LEVEL_10_ACHIEVE_ID";
	public const string achievement_flesh_seeker = "ACHIEVEMENT_FLESH_SEEKER_ID";
	public const string achievement_pet_master = "ACHIEVEMENT_PET_MASTER_ID";
	public const string achievement_item_intermediate = "ACHIEVEMENT_ITEM_INTERMEDIATE_ID";
	public const string achievement_blood_seeker = "ACHIEVEMENT_BLOOD_SEEKER_ID";
	public const string achievement_level_30_achieve = "ACHIEVEMENT_LEVEL_30_ACHIEVE_ID";
	public const string achievement_pet_intermediate = "ACHIEVEMENT_PET_INTERMEDIATE_ID";
	public const string achievement_level_80_achieve = "ACHIEVEMENT_LEVEL_80_ACHIEVE_ID";
	public const string achievement_chapter4_complete = "ACHIEVEMENT_CHAPTER4_COMPLETE_ID";
	public const string achievement_pet_leader = "ACHIEVEMENT_PET_LEADER_ID";
	public const string achievement_chapter3_complete = "ACHIEVEMENT_CHAPTER3_COMPLETE_ID";
	public const string achievement_monster_terminator = "ACHIEVEMENT_MONSTER_TERMINATOR_ID";
	public const string achievement_level_20_achieve = "ACHIEVEMENT_LEVEL_20_ACHIEVE_ID";
	public const string achievement_level_70_achieve = "ACHIEVEMENT_LEVEL_70_ACHIEVE_ID";
	public const string achievement_monster_slayer = "ACHIEVEMENT_MONSTER_SLAYER_ID";
	public const string achievement_item_novice = "ACHIEVEMENT_ITEM_NOVICE_ID";
	public const string achievement_pet_novice = "ACHIEVEMENT_PET_NOVICE_ID";
	public const string achievement_chapter8_complete = "ACHIEVEMENT_CHAPTER8_COMPLETE_ID";
	public const string achievement_boss_conqueror = "ACHIEVEMENT_BOSS_CONQUEROR_ID";
	public const string achievement_boss_slayer = "ACHIEVEMENT_BOSS_SLAYER_ID";
	public const string achievement_level_60_achieve = "ACHIEVEMENT_LEVEL_60_ACHIEVE_ID";
	public const string leaderboard_level_score = "LEADERBOARD_LEVEL_SCORE_ID";
	public const string achievement_chapter7_complete = "ACHIEVEMENT_CHAPTER7_COMPLETE_ID";
	public const string achievement_pet_general = "ACHIEVEMENT_PET_GENERAL_ID";
	public const string achievement_pet_commander = "ACHIEVEMENT_PET_COMMANDER_ID";
	public const string achievement_chapter2_complete = "ACHIEVEMENT_CHAPTER2_COMPLETE_ID";
	public const string achievement_level_50_achieve = "ACHIEVEMENT_LEVEL_50_ACHIEVE_ID";
	public const string achievement_chapter6_complete = "ACHIEVEMENT_CHAPTER6_COMPLETE_ID";
	public const string achievement_level_100_achieve = "ACHIEVEMENT_LEVEL_100_ACHIEVE_ID";
	public const string achievement_level_90_achieve = "ACHIEVEMENT_LEVEL_90_ACHIEVE_ID";
	public const string achievement_monster_conqueror = "ACHIEVEMENT_MONSTER_CONQUEROR_ID";
	public const string achievement_boss_terminator = "ACHIEVEMENT_BOSS_TERMINATOR_ID";
	public const string achievement_chapter1_complete = "ACHIEVEMENT_CHAPTER1_COMPLETE_ID";
}
