/*
 * Turns a non-zero result code from a server reply into feedback for the player. Depending on the
 * code, it posts a localized line into the chat, ignores the code, opens a not-enough popup, or
 * calls an inventory or blessing method. It can also open an alert popup whose text and close
 * action depend on the code. Some codes pause the game and send the player to the title or update
 * scene once the popup closes. It runs from GameNetwork.Update on the main thread, after a reply's
 * result was found non-zero.
 */
using Lean;
using UnityEngine;

public class NetworkError {
    /// <summary>
    /// error is the result code read from the reply; 0 never reaches here, because GameNetwork
    /// queues only non-zero codes.
    /// </summary>
    public static void OnProcess(int error) {
        switch(error) {
            // Codes 20001 and 20002 open no popup: the text goes into the chat as a message built
            // from zeros and an empty string, and the chat view is refreshed so it appears at
            // once.
            case 20001:
                // string.Format with an empty argument array returns the text as it is, so these
                // localized texts must hold no placeholder such as {0}, or Format throws a
                // FormatException.
                ChattingManager.Instance.SetChatMessage(0, 0, string.Empty, string.Format(LeanLocalization.GetText("TOAST_037"), new object[0]));
                ChattingManager.Instance.RefreshChat();
                break;
            case 20002:
                ChattingManager.Instance.SetChatMessage(0, 0, string.Empty, string.Format(LeanLocalization.GetText("TOAST_036"), new object[0]));
                ChattingManager.Instance.RefreshChat();
                break;
            // These five codes produce no feedback at all; GameNetwork still finishes the request
            // as usual.
            case 62:
            case 5:
            case 29:
            case 37:
            case 78:
                break;
            // Codes 7, 8 and 57 open the same not-enough popup, told apart by the first argument
            // 0, 1 or 2; only 57 passes a description text.
            case 7: {
                    PopupCreate.Instance.CreateNotEnoughPopup(0, 0, null);
                    break;
                }
            case 8: {
                    PopupCreate.Instance.CreateNotEnoughPopup(1, 0, null);
                    break;
                }
            case 57: {
                    PopupCreate.Instance.CreateNotEnoughPopup(2, 0, LeanLocalization.GetText("UI_TEXT_243"));
                    break;
                }
            // Code -2 opens a custom popup whose title and button both use UI_TEXT_253; closing it
            // with any result calls AndroidHelper.UpdateGame.
            case -2: {
                    CustomPopup popup = PopupController.Instance.AppendPopup<CustomPopup>("prefabs/popup/common/custom_popup");
                    string strOK = LeanLocalization.GetText("UI_TEXT_253");

                    popup.SetTitle(strOK);
                    popup.SetDescription(LeanLocalization.GetText("DT_POPUP_UPDATE_DESC"));
                    popup.SetButtonText(strOK);
                    popup.AddListener((result) => {
                        Singleton<AndroidHelper>.Instance.UpdateGame();
                    });
                    break;
                }
            // Codes 58 and 59 both go to the inventory's NotExpandInven, and no popup is created
            // here.
            case 58:
            case 59: {
                    Inventory.Instance.NotExpandInven();
                    break;
                }
            // Codes 60, 61 and 47 each call a different BlessingManager method, and none of them
            // opens a popup here.
            case 60: {
                    BlessingManager.Instance.NotExpandBlessing();
                    break;
                }
            case 61: {
                    BlessingManager.Instance.NotBuyBlessing();
                    break;
                }
            case 47: {
                    BlessingManager.Instance.NotEnoughBlessing();
                    break;
                }

            // Every code not matched above, unknown ones included, gets an alert popup; it is
            // created before the inner switch, so even the inner default shows one.
            default: {
                    AlertPopup alertPopup = PopupController.Instance.AppendPopup<AlertPopup>("prefabs/popup/common/alert_popup");
                    switch(error) {
                        // Codes 100001 and 100002 differ only in text; confirming either one quits
                        // the game through LoginManager.
                        case 100001: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_169_DESC"));
                                alertPopup.AddListener((result) => {
                                    LoginManager.Instance.GameQuit();    //게임 종료~
                                });
                                break;
                            }
                        case 100002: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_168_DESC"));
                                alertPopup.AddListener((result) => {
                                    LoginManager.Instance.GameQuit();    //게임 종료~
                                });
                                break;
                            }
                        // Code 4001 sets text but no listener, so closing the popup has no further
                        // effect.
                        case 4001: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_170_DESC"));
                                break;
                            }
                        // For these four codes the game stays paused until the popup closes. Then
                        // the flag is cleared before DisconnectAll and the switch to title_scene,
                        // so the title scene starts unpaused.
                        case -1:
                        case 2:
                        case 3:
                        case 4: {
                                //접손 끊김 / 타임 오버
                                GameGlobal.m_bDisplayPause = true;    //게임진행을 멈춰음
                                // The code is passed as the format argument, so error 3 fills the
                                // {0} of FM_COMMON_NETWORK_ERROR1 with 3.
                                alertPopup.SetDescription(string.Format(LeanLocalization.GetText("FM_COMMON_NETWORK_ERROR1"), error));
                                alertPopup.AddListener((result) => {
                                    GameGlobal.m_bDisplayPause = false;
                                    Singleton<LoginManager>.Instance.DisconnectAll();
                                    Singleton<SceneController>.Instance.ChangeScene("title_scene");    //타이틀로 보냄
                                });
                                break;
                            }
                        // Code -3 does not pause the game, unlike the disconnect codes, and
                        // closing the popup loads update_scene.
                        case -3: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_153_DESC"));
                                //버전 체크...
                                alertPopup.AddListener((result) => {
                                    Singleton<SceneController>.Instance.ChangeScene("update_scene");
                                });
                                break;
                            }
                        case 13: {
                                // The description joins two parts with a '|': the plain not-enough
                                // text, then UI_TEXT_958 wrapped in a rich-text color tag built
                                // from DefineColor.HEXCOLOR_ORANGE.
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_NOT_ENOUGH_PURE") + "|" + string.Format("<color={0}>{1}</color>", DefineColor.HEXCOLOR_ORANGE, LeanLocalization.GetText("UI_TEXT_958")));
                                break;
                            }
                        // From here down to code 15, each case only sets one localized description
                        // and adds no listener; the key numbers do not follow the code numbers.
                        case 24: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_93_DESC"));
                                break;
                            }
                        case 27: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_95_DESC"));
                                break;
                            }
                        case 25: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_90_DESC"));
                                break;
                            }
                        case 26: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_96_DESC"));
                                break;
                            }
                        case 46: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_94_DESC"));
                                break;
                            }
                        case 17: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_137_DESC"));
                                break;
                            }
                        case 18: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_132_DESC"));
                                break;
                            }
                        case 32: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_136_DESC"));
                                break;
                            }
                        case 35: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_91_DESC"));
                                break;
                            }
                        case 36: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_92_DESC"));
                                break;
                            }
                        case 20: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_140_DESC"));
                                break;
                            }
                        case 10: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_31_DESC"));
                                break;
                            }
                        case 31: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_103_DESC"));
                                break;
                            }
                        case 39: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_73_DESC"));
                                break;
                            }
                        case 45: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_3_DESC"));
                                break;
                            }
                        case 48: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_159_DESC"));
                                break;
                            }
                        case 49: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_155_DESC"));
                                break;
                            }
                        case 50: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_162_DESC"));
                                break;
                            }
                        case 51: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_158_DESC"));
                                break;
                            }
                        case 53: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_156_DESC"));
                                break;
                            }
                        case 54: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_161_DESC"));
                                break;
                            }
                        case 55: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_163_DESC"));
                                break;
                            }
                        case 101: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_165_DESC"));
                                break;
                            }
                        case 15: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_113_DESC"));
                                break;
                            }
                        // Code 9 uses the same numbered format as the inner default, so its text
                        // looks like that of an unlisted code: FM_COMMON_NETWORK_ERROR0 formatted
                        // with 9.
                        case 9: {
                                alertPopup.SetDescription(string.Format(LeanLocalization.GetText("FM_COMMON_NETWORK_ERROR0"), error));
                                break;
                            }
                        // Codes 70 and 71 show the same text through two separate cases with
                        // identical bodies.
                        case 70: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_NOT_PVP_TIME"));
                                break;
                            }
                        case 71: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_NOT_PVP_TIME"));
                                break;
                            }
                        // From here, several cases set a title as well; 28 and 63 share the
                        // DT_POPUP_104_TITLE title but differ in description.
                        case 28: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_104_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_MAX_GUILDUSER"));
                                break;
                            }
                        case 63: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_104_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_104_DESC"));
                                break;
                            }
                        case 30: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_49_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_49_DESC"));
                                break;
                            }
                        case 64: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_9_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_9_DESC"));
                                break;
                            }
                        case 42: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_107_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_107_DESC"));
                                break;
                            }
                        case 72: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_25_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_25_DESC"));
                                break;
                            }
                        // Codes 73, 74, 76, 77 and 38 set only a description again; 38 uses a
                        // toast text key inside the alert popup.
                        case 73: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_111_DESC"));
                                break;
                            }
                        case 74: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_GUILD_LEVEL"));
                                break;
                            }
                        case 75: {
                                alertPopup.SetTitle(LeanLocalization.GetText("DT_POPUP_89_TITLE"));
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_89_DESC"));
                                break;
                            }
                        case 76: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_5_DESC"));
                                break;
                            }
                        case 77: {
                                alertPopup.SetDescription(LeanLocalization.GetText("DT_POPUP_36_DESC"));
                                break;
                            }
                        case 38: {
                                alertPopup.SetDescription(LeanLocalization.GetText("TOAST_074"));
                                break;
                            }
                        // Code 100003 behaves like the disconnect codes -1 to 4, pausing and
                        // sending the player to title_scene on close. Unlike them, it shows
                        // UI_TEXT_467 without the code.
                        case 100003: {
                                GameGlobal.m_bDisplayPause = true;
                                alertPopup.SetDescription(LeanLocalization.GetText("UI_TEXT_467"));
                                alertPopup.AddListener((result) => {
                                    GameGlobal.m_bDisplayPause = false;
                                    Singleton<LoginManager>.Instance.DisconnectAll();
                                    Singleton<SceneController>.Instance.ChangeScene("title_scene");
                                });
                                break;
                            }
                        // Any code without its own case lands here and shows
                        // FM_COMMON_NETWORK_ERROR0 formatted with the code; error 44, for example,
                        // is passed as argument {0}.
                        default: {
                                alertPopup.SetDescription(string.Format(LeanLocalization.GetText("FM_COMMON_NETWORK_ERROR0"), error));
                                break;
                            }
                    }
                    break;
                }
        }
    }
}
