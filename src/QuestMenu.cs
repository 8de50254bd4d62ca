/*
 * Quest menu with main and sub tabs; only the main tab is offered until the sub quest system is
 * open, and closing the menu completes an active tutorial before the base teardown.
 */
using Lean;

public class QuestMenu : BaseMenu
{
    public const string PATH = "prefabs/menu/quest/quest_menu";

    public const int STATE_MAIN = 0;
    public const int STATE_SUB = 1;

    public static readonly string[] TAB_LABELS=
    {
        "UI_TEXT_18",
        "UI_TEXT_19",
    };

    public QuestMenu() : base(PATH, TAB_LABELS)
    {
        // 가이드 퀘스트일 경우 메인퀘스트만 보여줌
        if (!SystemManager.Instance.CheckSystemOpen(TutorialController.KIND_SUBQUEST))
        {
            TabLabels = new string[] { "UI_TEXT_18" };
        }
    }

    public override void OnDestroy()
    {
        if (Singleton<TutorialController>.Instance.IsTutorial())
        {
            Singleton<TutorialController>.Instance.CompleteTutorial();
        }

        base.OnDestroy();
    }
}
