/*
 * Dungeon scene driver. It fixes the camera to 5:3 and publishes the ui_dungeon canvas size and
 * scale to DisplayManager on enable. Each frame, only while the combat UI is shown, it steps and
 * draws the map and keeps background music going.
 */
using UnityEngine;

public class DungeonScene : MonoBehaviour
{
    public const string NAME = "dungeon_scene";

    private void Awake()
    {
        Camera.main.aspect = 5.0f / 3.0f;
    }

    private void OnEnable()
    {
        var rectTrans = GameObject.Find("ui_dungeon").GetComponent<RectTransform>();
        DisplayManager.CanvasWidth = rectTrans.sizeDelta.x;
        DisplayManager.CanvasHeight = rectTrans.sizeDelta.y;
        DisplayManager.CanvasScale = rectTrans.localScale.x;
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
