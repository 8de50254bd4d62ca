/*
 * Pet menu with three tabs. While enabled, it polls NotificationManager and updates the first
 * tab's marks: a question mark for food notifications and a warning for newly obtained pets.
 * OnEnable sets the change flag so the first poll refreshes at once. Each refresh clears the flag,
 * so later polls only act after something else sets it again.
 */
using UnityEngine;
using System.Collections;

public class PetMenu : BaseMenu
{
    public new const string PATH = "prefabs/menu/pet/pet_menu";

    public static readonly string[] TAB_LABELS = new string[]
    {
        "UI_TEXT_16",
        "UI_TEXT_151",
        "UI_TEXT_302"
    };

    private static bool[] TAB_WARNS = new bool[3] { false, false, false };
    private static bool[] TAB_QUESTIONS = new bool[3] { false, false, false };

    public const int STATE_NORMAL = 0; // 기본
    public const int STATE_BATTLE = 1; // 전투
    public const int STATE_COLLECTION = 2; // 도감

    private bool _IsCheck;

    public PetMenu() : base(PATH, TAB_LABELS, TAB_WARNS, TAB_QUESTIONS) { }

    #region Override Methods
    protected override void OnEnable()
    {
        _IsCheck = true;
        // The loop runs until OnDisable clears _IsCheck, checking once per GameGlobal.LoadSecond
        // wait.
        StartCoroutine(_OnProcess());
        NotificationManager.SetChange(true);
        base.OnEnable();
    }

    private void OnDisable()
    {
        _IsCheck = false;
    }
    #endregion

    private IEnumerator _OnProcess()
    {
        while (_IsCheck == true)
        {
            if (NotificationManager.GetChange() == true)
                _RefreshNoti();

            yield return GameGlobal.LoadSecond;
        }
    }

    private void _RefreshNoti()
    {
        // 펫 경험치 & 강화 재료
        if (NotificationManager.GetStatus(NotificationManager.NOTI_INVEN_FOODS) == true)
        {
            SetTabQuestion(0, true);
        }
        else
        {
            SetTabQuestion(0, false);
        }

        // 펫 획득
        if (NotificationManager.GetStatus(NotificationManager.NOTI_INVEN_PET) == true)
        {
            SetTabWarn(0, true);
        }
        else
        {
            SetTabWarn(0, false);
        }

        NotificationManager.SetChange(false);

        if (MenuScene.Instance != null)
        {
            // Tab labels are redrawn only when a MenuScene instance exists.
            MenuScene.Instance.RefreshTabLabels();
        }
    }

    public override bool OnBackPressed()
    {
        // Backing out during a tutorial completes the tutorial before the menu closes.
        if (Singleton<TutorialController>.Instance.IsTutorial() == true)
        {
            Singleton<TutorialController>.Instance.CompleteTutorial();
        }

        return base.OnBackPressed();
    }
}
