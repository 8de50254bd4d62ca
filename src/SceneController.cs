/*
 * Tracks the current scene name and switches scenes, loading the menu scene additively on top of
 * the active scene and then talking to it through a menu-change event. AppendMenu records the
 * previous scene and starts the additive load, Update makes the menu scene active once it has
 * loaded, and OnBackPressed, RefreshView and CloseView then send ChangeMenuInfo requests to the
 * event's subscribers. Outside the menu scene, a back press asks the player whether to quit
 * instead.
 */
using System;
using Lean;
using Lidgren.Network;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using SysUtils;

public class SceneController : Singleton<SceneController> {
    protected SceneController() { }

    public int CurrentState { get; set; }
    public bool GameContinue { get; set; }

    private string _PreviousScene { get; set; }
    private string _TempScene = null;
    private ChangeMenuInfo pChangeMenuInfo;

    public static string CurrentScene { get; private set; }

    public void SetSceneName(string sceneName)
    {
        CurrentScene = sceneName;
    }

    public void ChangeScene(string sceneName) {

        if (sceneName == null) {
            return;
        }

        if (sceneName.Length <= 0) {
            return;
        }

        // _TempScene is "menu_scene" once AppendMenu has run, so from then on a direct load of
        // that name is ignored.
        if (_TempScene != null) {
            if (sceneName.Equals(_TempScene)) {
                return;
            }
        }

        CurrentScene = sceneName;
        // The default single load mode replaces every loaded scene, including an additive menu.
        SceneManager.LoadScene(CurrentScene);
    }

    public void OnBackPressed() {

        // Here a null CurrentScene counts as outside the menu, unlike RefreshView, where null
        // counts as inside it.
        if (CurrentScene == null || !CurrentScene.Equals("menu_scene")) {
            var confirm = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
            confirm.SetTitle(LeanLocalization.GetText("DT_POPUP_129_TITLE", true));
            confirm.SetDescription(LeanLocalization.GetText("DT_POPUP_129_DESC", true));
            confirm.AddListener((int result) => {
                // Only a result of 0 quits; any other result leaves the popup's choice with no
                // effect here.
                if (result == 0) {
                    LoginManager.Instance.GameQuit();
                }
            });
            return;
        }

        // With several subscribers, the event returns only the value of the last one called.
        var isDisabled = pChangeMenuListener(new ChangeMenuInfo(ChangeMenuInfo.TYPE_CLOSE));
        if (isDisabled) {
            // A true result closes the additive menu and restores the scene name recorded by
            // AppendMenu.
            SceneManager.UnloadScene(CurrentScene);
            CurrentScene = _PreviousScene;
            Resources.UnloadUnusedAssets();
        }
    }

    public void AppendMenu(ChangeMenuInfo menuInfo) {

        if (menuInfo.ChangeType == ChangeMenuInfo.TYPE_NONE) {
            return;
        }

        if (CurrentScene == null || !CurrentScene.Equals("menu_scene")) {
            // The pending request is stored so that GetChangeInfo can return it after the menu
            // scene has loaded.
            pChangeMenuInfo = menuInfo;
            _PreviousScene = SceneManager.GetActiveScene().name;
            _TempScene = "menu_scene";
            SceneManager.LoadSceneAsync("menu_scene", LoadSceneMode.Additive);
        }
        else {
            // When the menu is already open, the request goes straight to the subscribers, and the
            // stored request is reset to an empty one.
            pChangeMenuInfo = new ChangeMenuInfo();
            var isDisabled = pChangeMenuListener(menuInfo);
        }
    }

    private void Update() {

        // _TempScene is never cleared in the code shown, so after the first AppendMenu this check
        // runs every frame.
        if (string.IsNullOrEmpty(_TempScene)) {
            return;
        }

        var scene = SceneManager.GetSceneByName(_TempScene);
        if (scene.isLoaded) {
            SceneManager.SetActiveScene(scene);
            CurrentScene = _TempScene;
        }
    }

    public void RefreshView() {
        if (CurrentScene == null || CurrentScene.Equals("menu_scene")) {
            pChangeMenuListener(new ChangeMenuInfo(ChangeMenuInfo.TYPE_REFRESH));
        }
    }

    public void RefreshView(int state) {
        if (CurrentScene == null || CurrentScene.Equals("menu_scene")) {
            pChangeMenuListener(new ChangeMenuInfo(ChangeMenuInfo.TYPE_REFRESH, string.Empty, state));
        }
    }

    public void CloseView() {
        OnBackPressed();
    }

    public delegate bool OnChangeMenu(ChangeMenuInfo info);
    private event OnChangeMenu pChangeMenuListener;

    public void AppendMenuListener(OnChangeMenu listener) {
        pChangeMenuListener += listener;
    }

    public void RemoveMenuListener(OnChangeMenu listener) {
        pChangeMenuListener -= listener;
    }

    public ChangeMenuInfo GetChangeInfo() {
        return pChangeMenuInfo;
    }

    public static bool IsCurrentScene(string name)
    {
        // This is false while CurrentScene is null, and it throws if name is null.
        return name.Equals(CurrentScene);
    }
}
