/*
 * Shows the detail view for one equipped item of another character, choosing an equipment view or
 * a costume view from the item code. The owning panel registers a listener with SetListener and
 * hands over the character with SetCharInfo before calling RefreshInfo; the close button reports
 * EVENT_CLOSE through that listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OtherCharEquipDetailPanelUI : MonoBehaviour
{
    public const int EVENT_CLOSE = 1000;

    public const int TYPE_EQUIPMENT = 0;
    public const int TYPE_COSTUME = 1;

    #region Variables
    public Text TxtTitle;
    public EquipmentDetailInfoUI ObjEquipDatailInfo;
    public CostumeDetailInfoUI ObjCostumeDatailInfo;
    public Button BtnClose;

    /// <summary>
    /// Single callback that receives event ids such as EVENT_CLOSE; it is set only through
    /// SetListener.
    /// </summary>
    private Action<int> pListener;
    #endregion

    private CCharInfo _pCharInfo;

    private void Awake()
    {
        if (BtnClose != null)
        {
            BtnClose.onClick.AddListener(_OnClickClose);
        }
    }

    ///////////////////////// event /////////////////////////
    private void _OnClickButtons(IntMessage message)
    {
        pListener(message.value);
    }

    private void _OnClickClose()
    {
        pListener(EVENT_CLOSE);
    }

    public void SetListener(Action<int> listener)
    {
        pListener = listener;
    }
    ///////////////////////// refresh /////////////////////////
    private void _Initialize()
    {
        if (TxtTitle != null)
        {
            TxtTitle.text = string.Empty;
        }
        ObjEquipDatailInfo.gameObject.SetActive(false);
        ObjCostumeDatailInfo.gameObject.SetActive(false);
    }

    public void SetCharInfo(CCharInfo pCharInfo)
    {
        _pCharInfo = pCharInfo;
    }

    public void RefreshInfo(CItem item)
    {
        _Initialize();
        // An nDBID of 0 marks an empty slot, which leaves both views hidden after _Initialize.
        if (item.nDBID == 0)
        {
            return;
        }

        int type = _CalculateType(item.nCode);
        switch (type)
        {
            case TYPE_EQUIPMENT:
                _SetupEquipment(item);
                break;
            case TYPE_COSTUME:
                _SetupCostume(item);
                break;
        }
    }

    private void _SetupEquipment(CItem item)
    {
        ObjEquipDatailInfo.gameObject.SetActive(true);
        // The equipment view also receives the character passed earlier to SetCharInfo.
        ObjEquipDatailInfo.RefreshInfo(item, _pCharInfo);
    }

    private void _SetupCostume(CItem item)
    {
        ObjCostumeDatailInfo.gameObject.SetActive(true);
        ObjCostumeDatailInfo.RefreshInfo(item);
    }

    /// <summary>
    /// Categories 2 and 3 are costumes whatever their class; otherwise classes 0 to 6 are equipment
    /// and anything else yields -1, which RefreshInfo's switch skips so no view is shown.
    /// </summary>
    private int _CalculateType(int code)
    {
        int iCategory = Util.GetCategory(code);
        int iClass = Util.GetType(code);

        if (iCategory == 3 || iCategory == 2)
        {
            return TYPE_COSTUME;
        }
        else
        {
            switch (iClass)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    return TYPE_EQUIPMENT;
                default:
                    return -1;
            }
        }
    }
}
