/*
 * Shows or hides the hotkey bar and the optional auto-attack object based on the game mode,
 * whenever the object is enabled or RefreshActive is called.
 */
using UnityEngine;

public class FieldModule : MonoBehaviour // FieldLayer 하위 UI 정리 {핫키+ 오토공격}
{
    public GameObject ObjHotkey;

    public GameObject ObjAutoAttack;

    void OnEnable()
    {
        this.RefreshActive();
    }

    public void RefreshActive()
    {
        // Mode 4 hides both objects; every other mode shows both.
        if (GameInfoManager.Instance.m_nGameMode == 4)
        {
            ObjHotkey.gameObject.SetActive(false);
            if (ObjAutoAttack != null)
            {
                ObjAutoAttack.gameObject.SetActive(false);
            }
        }
        else
        {
            ObjHotkey.gameObject.SetActive(true);
            if (ObjAutoAttack != null)
            {
                ObjAutoAttack.gameObject.SetActive(true);
            }    
        }
    }
}
