/*
 * Holds the icon, name and count widgets for one reward entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventRewardInfoUI : MonoBehaviour
{
    public Image ImgIcon;
    public Text TxtName;
    public Text TxtCount;
}
