/*
 * Drives the notification icons and a countdown on time-limited items from a coroutine that runs
 * while a controller is enabled. On each pass it redraws the icons if NotificationManager reports
 * a change. Then, once more than a minute of stopwatch time has passed since the last update, it
 * lowers the remaining time of inventory items. Last, it asks SystemManager to check the special
 * store. The countdown state lives in static fields, so CheckLimitItem can start it from anywhere
 * and Initialize clears it; the decrements only happen while an enabled controller is looping.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System.Diagnostics;

/// <summary>
/// 알림 아이콘을 관리한다.
/// </summary>
public class NotiController : MonoBehaviour
{
    /// <summary>
    /// These values match the ObjNotiIcons slot that each status is drawn into below, with the main
    /// menu in slot 6.
    /// </summary>
    public const int						TYPE_FULL_ITEM_INVEN				= 0;				// 아이템 인벤토리 가득참.
    public const int						TYPE_FULL_PET_INVEN					= 1;				// 펫 인벤토리 가득참.
    public const int						TYPE_PET_BONUS						= 2;				// 펫 코인 보너스.
    public const int						TYPE_RECOMMEND_EQUIP				= 3;				// 추천 장비.
    public const int						TYPE_INFO_STAT						= 4;				// 스탯 정보.
    public const int						TYPE_SPECIAL_STORE					= 5;				// 스페셜 상점.
    public const int						TYPE_MAINMENU						= 6;				//메인 메뉴.
    /// <summary>
    /// Compared against stopwatch milliseconds, so the countdown updates only after more than one
    /// minute has passed.
    /// </summary>
    private const int						CHECK_TIME							= 60000;			// 체크 시간.

    /// <summary>
    /// Needs seven entries, since the redraw indexes slots 0 to 6; Awake also needs the array to be
    /// assigned.
    /// </summary>
    public GameObject[]                     ObjNotiIcons;                                           // 알림 타입 개수 만큼.

    private static bool                     _IsCheckLimitItem                   = false;
    private static long                     _PrevTimeLimitItem                  = 0;

    /// <summary>
    /// Static, so it is shared: disabling any controller clears it, and every running loop ends at
    /// its next check.
    /// </summary>
    private static bool                     _IsCheck                            = false;                    // 체크 중인가?
    private static Stopwatch                _Stopwatch                          = null;

	public static void Initialize()
    {
        // Clears the countdown flag, so the loop skips the decrements until CheckLimitItem runs
        // again.
        _IsCheckLimitItem = false;
        _PrevTimeLimitItem = 0;
        if (_Stopwatch != null)
            _Stopwatch.Stop();
    }

    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    private void Awake()
    {
        // 숨긴다.
        for (int i = 0; i < ObjNotiIcons.Length; ++i)
            ObjNotiIcons[i].SetActive(false);
    }

    /// <summary>
    /// 활성화.
    /// </summary>
    private void OnEnable()
    {
        // Marking a change forces the first pass to redraw the icons from the current status
        // instead of leaving them all hidden by Awake.
        _IsCheck = true;
        NotificationManager.SetChange(true);
        StartCoroutine(_OnProcess());
    }

    /// <summary>
    /// 비활성화.
    /// </summary>
    private void OnDisable()
    {
        _IsCheck = false;
    }
    
    public static void CheckLimitItem()
    {
        if (_Stopwatch == null)
            _Stopwatch = new Stopwatch();

        // A running stopwatch is left alone, so repeated calls don't restart the minute window; a
        // stopped one restarts from zero with the previous mark reset.
        if (!_Stopwatch.IsRunning)
        {
            _PrevTimeLimitItem = 0;
            _Stopwatch.Reset();
            _Stopwatch.Start();
        }
        
        _IsCheckLimitItem = true;
    }

    /// <summary>
    /// 진행시킨다.
    /// </summary>
    /// <returns></returns>
    private IEnumerator _OnProcess()
    {
        while (_IsCheck)
        {
            // 현재 모드를 검사한다.(변경됐으면 해당UI 로드)
            if (NotificationManager.GetChange())
            {
                // 일단 전부 끈다.
                if (ObjNotiIcons != null && ObjNotiIcons.Length > 0)
                {
                    // All icons are hidden first, so each pass shows only the statuses set now;
                    // status 0 lights both slot 4 and the main menu slot.
                    for (int i = 0; i < ObjNotiIcons.Length; ++i)
                        ObjNotiIcons[i].SetActive(false);

                    // 아이템 인벤토리
                    if (NotificationManager.GetStatus(1))
                        ObjNotiIcons[0].SetActive(true);
                    // 펫 인벤토리
                    if (NotificationManager.GetStatus(2))
                        ObjNotiIcons[1].SetActive(true);
                    if (NotificationManager.GetStatus(5))
                        ObjNotiIcons[3].SetActive(true);
                    if (NotificationManager.GetStatus(0))
                        ObjNotiIcons[4].SetActive(true);           
                    if (NotificationManager.GetStatus(15))
                        ObjNotiIcons[2].SetActive(true);
                    if (NotificationManager.GetStatus(17))
                        ObjNotiIcons[5].SetActive(true);
                    // 메인 메뉴
                    if (NotificationManager.GetStatus(0) ||
                        NotificationManager.GetStatus(3) ||
                        NotificationManager.GetStatus(6) ||
                        NotificationManager.GetStatus(7) ||
                        NotificationManager.GetStatus(8) ||
                        NotificationManager.GetStatus(9) ||
                        NotificationManager.GetStatus(10) ||
                        NotificationManager.GetStatus(11) ||
                        NotificationManager.GetStatus(12) ||
                        NotificationManager.GetStatus(13) ||
                        NotificationManager.GetStatus(14) ||
                        NotificationManager.GetStatus(16) ||
                        NotificationManager.GetStatus(18) ||
                        NotificationManager.GetStatus(19) ||
                        NotificationManager.GetStatus(20) ||
                        NotificationManager.GetStatus(21) ||
                        NotificationManager.GetStatus(22) ||
                        NotificationManager.GetStatus(23) ||
                        NotificationManager.GetStatus(24) ||
                        NotificationManager.GetStatus(25) ||
                        NotificationManager.GetStatus(26))
                        ObjNotiIcons[6].SetActive(true);
                }

            }

            // 유효기간 처리.
            if (_IsCheckLimitItem && _Stopwatch.IsRunning)
            {
                // The test is strictly greater, so a mark exactly 60000 ms old waits for another
                // pass.
                if (_Stopwatch.ElapsedMilliseconds - _PrevTimeLimitItem > CHECK_TIME)
                {
                    bool isCheck = false;
                    Dictionary<long, CItem>.Enumerator it = Inventory.Instance.GetItems();
                    // Truncated to whole seconds: 61500 ms gives 61, and the leftover 500 ms are
                    // not carried over because the mark moves to the full elapsed time below.
                    int pastTime = (int)((_Stopwatch.ElapsedMilliseconds - _PrevTimeLimitItem) / 1000.0f);
                    while (it.MoveNext())
                    {
                        CItem item = it.Current.Value;
                        // Items already at zero are skipped; an item that reaches zero on this
                        // pass still counts, so the stop comes on a later pass that finds no
                        // positive items left.
                        if (item.nRemainTime > 0)
                        {
                            item.nRemainTime -= pastTime;
                            if (item.nRemainTime < 0)
                                item.nRemainTime = 0;
                            isCheck = true;
                        }
                    }

                    _PrevTimeLimitItem = _Stopwatch.ElapsedMilliseconds;
                    // With no item left counting down, the stopwatch and flag are cleared, so
                    // later passes skip this block until CheckLimitItem is called again.
                    if (!isCheck)
                    {
                        _Stopwatch.Stop();
                        _IsCheckLimitItem = false;
                    }
                }
            }

            // 스페셜 상점 체크.
            SystemManager.Instance.CheckSpecialStore();

            // 대기.
            yield return GameGlobal.LoadSecond;
        }
    }
}
