/// <summary>
/// Main quest kinds (DataOffset.QUEST_KIND). 1 is the NPC talk kind and 2 to 5 and 15 are hunting
/// kinds in QuestManager, so the script and sign kinds take 6 and 7.
/// </summary>
public class eQuestKind
{
	public const int SCRIPT = 6;
	public const int SIGN = 7;
}
