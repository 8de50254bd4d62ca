/*
 * Raid scene driver. It fixes a 5:3 camera and publishes the ui_raid canvas metrics to
 * DisplayManager on enable.
 */
using UnityEngine;

public class RaidScene : MonoBehaviour
{
    public const string NAME = "raid_scene";

    private void Awake()
    {
        Camera.main.aspect = 5.0f / 3.0f;
    }

    private void OnEnable()
    {
        var rectTrans = GameObject.Find("ui_raid").GetComponent<RectTransform>();
        DisplayManager.CanvasWidth = rectTrans.sizeDelta.x;
        DisplayManager.CanvasHeight = rectTrans.sizeDelta.y;
        DisplayManager.CanvasScale = rectTrans.localScale.x;
    }

    private void Update()
    {
        // Unlike the dungeon and field scenes, the map keeps running with the combat UI hidden as
        // long as GameContinue is set.
        if (!GameUI.Instance.IsShowCombatUI() && !Singleton<SceneController>.Instance.GameContinue)
        {
            return;
        }

        var map = Map.Instance;
        map.NormalMap_Proc();
        map.Map_Draw();

        Singleton<SoundManager>.Instance.Bgm_Play();
    }
}
