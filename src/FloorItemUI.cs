/*
 * Displays one floor of the infinite tower as a clickable item. RefreshInfo pulls every value from
 * InfiniteManager: the open or locked background, the reward icon and count, the level limit and
 * the floor label. A click reports the stored Floor to whatever Action was set through
 * SetListener. Awake caches the manager singletons and wires the button, and RefreshInfo depends
 * on those cached references.
 */
using Lean;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FloorItemUI : MonoBehaviour
{
    public Image ImgEnableBG;
    public Image ImgDisableBG;

    public Button BtnFloor;
    public Text TxtFloor;
    public Image ImgReward;
    public Text TxtLevel;

    public Text TxtCount;

    private IconPool cIconPool;

    Action<int> pListener;

    private InfiniteManager cInfiniteManager;

    public int Floor { get; private set; }

    void Awake()
    {
        cInfiniteManager = InfiniteManager.Instance;

        cIconPool = IconPool.Instance;

        BtnFloor.onClick.AddListener(_OnClick);
    }

    void _OnClick()
    {
        // Clicks do nothing until SetListener has been called.
        if(pListener != null)
        {
            pListener.Invoke(Floor);
        }
    }

    public void SetListener(Action<int> listener)
    {
        pListener = listener;
    }

    public void RefreshInfo(int floor)
    {
        gameObject.SetActive(true);

        // The count label is hidden on every refresh and shown again only for a normal reward
        // above one, so a reused item never keeps an old count.
        TxtCount.gameObject.SetActive(false);

        Floor = floor;

        if (cInfiniteManager.CheckOpenFloor(floor))
        {
            ImgEnableBG.gameObject.SetActive(true);
            ImgDisableBG.gameObject.SetActive(false);
        }
        else
        {
            ImgEnableBG.gameObject.SetActive(false);
            ImgDisableBG.gameObject.SetActive(true);
        }

        // Floors below m_nTotalFloor show the normal reward, and any floor at or above it shows
        // the first-clear reward with no count. For example, with m_nTotalFloor 10, floor 9 gets
        // the normal reward and floor 10 gets the first reward.
        if (cInfiniteManager.m_nTotalFloor > floor)
        {
            ImgReward.sprite = cIconPool.GetIcon(cInfiniteManager.GetNormalReward(floor));

            // 갯수 설정
            int rewardCount = cInfiniteManager.GetNormalRewardCount(floor);
            if(rewardCount > 1)
            {
                TxtCount.gameObject.SetActive(true);
                TxtCount.text = string.Format("x{0}", rewardCount);
            }
        }
        else
        {
            ImgReward.sprite = cIconPool.GetIcon(cInfiniteManager.GetFirstReward(floor));
        }

        TxtLevel.text = string.Format("(Lv{0})", cInfiniteManager.GetLimitLevel(floor));
        // Floor is zero-based, so floor 0 is labelled with 1 in the localized format.
        TxtFloor.text = string.Format(LeanLocalization.GetText("FM_FLOOR"), floor + 1);
    }
}
