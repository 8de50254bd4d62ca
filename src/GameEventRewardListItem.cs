/*
 * Shows an event reward row by filling one child reward slot per item in the event data, with its
 * icon and an "x" count. Every slot and the receive button's parent are hidden before each
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventRewardListItem : MonoBehaviour
{
    public Text TxtTitle;
    public GameObject ObjRewardContainer;
    public Button BtnReceive;

    private GameEventRewardInfoUI[] _ObjRewards = null;

    private void Awake()
    {
        _ObjRewards = ObjRewardContainer.GetComponentsInChildren<GameEventRewardInfoUI>();

        for (int i = 0; i < _ObjRewards.Length; i++)
        {
            _ObjRewards[i].gameObject.SetActive(false);
        }
    }

    private void _Initialize()
    {
        for (int i = 0; i < _ObjRewards.Length; i++)
        {
            _ObjRewards[i].gameObject.SetActive(false);
        }

        BtnReceive.transform.parent.gameObject.SetActive(false);
    }

    public void RefreshInfo(CGameEventData data)
    {
        _Initialize();
        
        // Each item needs its own child slot, so data.Items must not outnumber the slots. A count
        // of 3 is shown as "x3".
        for (int i = 0; i < data.Items.Count; i++)
        {
            _ObjRewards[i].gameObject.SetActive(true);
            _ObjRewards[i].ImgIcon.sprite = IconPool.Instance.GetIcon(data.Items[i].Code);
            _ObjRewards[i].TxtCount.text = string.Format("x{0}", data.Items[i].Count);
        }
    }

}
