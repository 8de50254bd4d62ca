/*
 * Shows the icon that IconPool returns for a given flag number.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagInfoUI : MonoBehaviour
{
    public Image ImgIcon;

    public void RefreshInfo(int flag)
    {
        ImgIcon.sprite = IconPool.Instance.GetFlagIcon(flag);
    }
}
