/*
 * Main field scene driver. On Awake it fixes the camera to 5:3 and plays the fade-out. On enable
 * it publishes the ui_combat canvas metrics, then checks tutorial mode and system quests. Each
 * frame, while the combat UI is shown, it steps and draws the map and keeps music playing.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    public const string NAME = "game_scene";

    private void Awake()
    {
        Camera.main.aspect = 5.0f / 3.0f;

        Singleton<FadeOutController>.Instance.Play();
    }

    private void OnEnable()
    {
        var rectTrans = GameObject.Find("ui_combat").GetComponent<RectTransform>();
        DisplayManager.CanvasWidth = rectTrans.sizeDelta.x;
        DisplayManager.CanvasHeight = rectTrans.sizeDelta.y;
        DisplayManager.CanvasScale = rectTrans.localScale.x;

        Singleton<TutorialController>.Instance.CheckTutorialMode();
        QuestManager.Instance.System_QuestCheck();
    }

    private void Update()
    {
        if (!GameUI.Instance.IsShowCombatUI())
        {
            return;
        }

        var map = Map.Instance;
        map.NormalMap_Proc();
        map.Map_Draw();

        Singleton<SoundManager>.Instance.Bgm_Play();
    }
}
