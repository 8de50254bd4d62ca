using UnityEngine;
using UnityEngine.UI;

using Lean;

public class ClearListItem : MonoBehaviour
{
    public Text                 TxtFloor;                   // 클리어한 층.
    public Text                 TxtGold;                    // 보상 골드.
    public Text                 TxtItem;                    // 보상 아이템.
    public Text                 TxtClearTime;               // 클리어 시간.

    /// <summary>
    /// 데이터를 세팅한다.
    /// </summary>
    /// <param name="index">층.</param>
    /// <param name="info">데이터.</param>
    public void RefreshInfo(int index, server.TowerClearInfo info)
    {
        // The score packs both floor and clear time; floor is zero based, shown as floor plus one.
        int floor = InfiniteManager.Instance.GetFloorFromScore(info.Score);                     // 층수.
        int time = InfiniteManager.Instance.GetTimeFromScore(info.Score);                       // 시간(초전체).
        int dungeonCode = Util.GetCode(DataCate.INFINITE, DataType.INFINITE, floor);             // 던전코드.

        TxtFloor.text = string.Format(LeanLocalization.GetText("FM_FLOOR", true), floor + 1);            // 현재 층.
        // Gold comes from column 14 of the normal dungeon data for that floor.
        TxtGold.text = string.Format("{0}{1}", DataUtil.GetInfo(dungeonCode, 14), LeanLocalization.GetText("UI_TEXT_97", true));      // 보상 골드.
        TxtItem.text = string.Format("{0}x{1}", DataUtil.GetText(info.ItemCode, 0, true), info.ItemCnt);         // 보상 아이템.
        // The time value is passed to a millisecond converter though named as seconds here.
        TxtClearTime.text = Util.ConvertMilliSecondToTime(time);           // 클리어 시간.
    }
}
