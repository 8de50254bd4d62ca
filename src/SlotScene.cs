/*
 * Character selection screen. It builds one slot for each allowed character, fills the slots from
 * the login data, and shows details and a hero preview for the selected character. The start
 * button enters the game with that character. Clicking a filled slot selects it, and clicking an
 * empty one goes to character creation. Delete asks for confirmation and sends a request; on
 * success it removes the character and either reselects the first one or goes to creation when
 * none are left. Update reloads the preview only when a flag set by selection changes is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotScene : MonoBehaviour
{
	public const string NAME = "slot_scene";
	public const int MAX_EXPAND_SLOT = 5;

	public GameObject ObjSlotPrefab;
	public GameObject ObjSlotContainer;
	public Button BtnStart;
	public GameObject ObjSlotCharInfo;
	public HeroRawImage ObjHero;

	private List<CSlotInfo> _Items;
	private List<SlotItem> _SlotItems;
	private int _SelectIndex;
	private SlotCharInfo _SlotCharInfo;
	private bool bTextureChange;

	void Awake()
	{
		// Needs an object named Canvas in the scene; its size and scale are stored on
		// DisplayManager.
		RectTransform cRect = GameObject.Find("Canvas").GetComponent<RectTransform>();

		DisplayManager.CanvasWidth = cRect.sizeDelta.x;
		DisplayManager.CanvasHeight = cRect.sizeDelta.y;
		DisplayManager.CanvasScale = cRect.localScale.x;

		BtnStart.onClick.AddListener(() => {
		    LoginManager.Instance.EnterGame(_Items[_SelectIndex].ID);
		});

		_SelectIndex = 0;
		bTextureChange = true;
		_SlotCharInfo = ObjSlotCharInfo.GetComponent<SlotCharInfo>();
	}
	
	// Use this for initialization
	void Start ()
	{
		_Items = LoginManager.Instance.CharsInfo;
		_SlotItems = new List<SlotItem>();
		_RefreshInfo();

		GameGlobal.Instance.ResetData();
	}

	// Update is called once per frame
	void Update ()
	{
		// The flag starts true, so the first frame loads the preview for the first character.
		if(bTextureChange)
		{
			CSlotInfo cSelectInfo = _Items[_SelectIndex];
			ObjHero.ChangeSprite(cSelectInfo.nClass, cSelectInfo.nWeapon, cSelectInfo.nAvatar, cSelectInfo.nWing);
			ObjHero.Zoom = 100;
		}
		// The flag is cleared every frame, so each raise causes exactly one preview reload.
		bTextureChange = false;
	}


	void _RefreshInfo()
	{
		_InitSlots();
		int nCount = _Items.Count;
		for(int i = 0;i < _SlotItems.Count; ++i)
		{
			_SlotItems[i].SetListener(i, _OnClickSlot);
			// Slots past the end of the character list are given null and shown empty.
			if(i < nCount)
			{
				_SlotItems[i].RefreshInfo(_Items[i]);
			}
			else
			{
				_SlotItems[i].RefreshInfo(null);
			}
			// The selected slot is shown active and every other slot inactive.
			if(i == _SelectIndex)
				_SlotItems[i].Active(false);
			else
				_SlotItems[i].InActive(false);
		}
		_RefreshCharInfo();
	}

	void _RefreshCharInfo()
	{
		ObjSlotCharInfo.SetActive(false);
		// If there is no character at the selected index, the info panel stays hidden.
		if(_Items.Count <= _SelectIndex)
			return;
		ObjSlotCharInfo.SetActive(true);
		_SlotCharInfo.RefreshInfo(_Items[_SelectIndex]);
	}

	void _InitSlots()
	{
		int nMax = LoginManager.Instance.MaxSlot;
		// Only creates slots that are missing, so calling this again never adds duplicates;
		// existing slots are kept even if the maximum gets smaller.
		for(int i = 0; i < nMax; ++i)
		{
			if(i >= _SlotItems.Count)
			{
				GameObject objSlot = Instantiate(ObjSlotPrefab);
				objSlot.transform.SetParent(ObjSlotContainer.transform);
				objSlot.transform.localScale = Vector3.one;
				objSlot.transform.localPosition = Vector3.zero;
				objSlot.transform.SetAsLastSibling();
				_SlotItems.Add(objSlot.GetComponent<SlotItem>());
			}
		}
	}

	void _OnClickSlot(int et, int index)
	{
		switch(et)
		{
		case SlotItem.EVENT_ACTIVE:
			_ChangeSelect(index);
			break;
		case SlotItem.EVENT_DELETE:
			ConfirmPopup popup = (ConfirmPopup)PopupController.Instance.AppendPopup("prefabs/popup/common/confirm_popup");
			popup.SetTitle(Lean.LeanLocalization.GetText("DT_POPUP_27_TITLE"));
			// Deleting the only remaining character uses a different warning text.
			if(_Items.Count == 1)
				popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_141_DESC"));
			else
				popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_27_DESC"));
			popup.SetWarning(_Items[index].pName);
			popup.AddListener((int result) => {
				if(result == ConfirmPopup.RESULT_YES)
				{
					DeleteCharProtocol protocol = (DeleteCharProtocol)ProtocolFactory.Create(server.ProtocolGameServer.DELETE_CHARACTER);
					protocol.CharID = _Items[index].ID;
					protocol.SetListener(() => {
						if(protocol.Result == 0)
						{
							// The level is read before RemoveAt because the entry is gone
							// afterwards; the level is sent with the analytics event.
							int nLevel = _Items[index].prLevel.GetValue();
							_Items.RemoveAt(index);

							if(_Items.Count == 0)
							{
								_SelectIndex = 0;
								SceneController.Instance.ChangeScene (CreateScene.NAME);
							}
							else
							{
								// If index 0 is already selected, _ChangeSelect only raises the
								// preview flag; _RefreshInfo then redraws every slot and the info
								// panel from the shortened list.
								_ChangeSelect(0);
								_RefreshInfo();
							}
							AndroidHelper.Instance.SendAnalytics(Define.ANALYTICS_EVNET_DELETE, nLevel);
						}
					});
					GameNetwork.Instance.SendProtocol(protocol);
				}
			});
			break;
		}
	}

	void _ChangeSelect(int index)
	{
		// The flag is raised before the checks below, so clicking the current slot still reloads
		// the preview.
		bTextureChange = true;
		if(index == _SelectIndex)
			return;
		// An index past the list belongs to an empty slot, so the click leads to character
		// creation instead of a selection.
		if(index >= _Items.Count)
		{
			bTextureChange = false;
			SceneController.Instance.ChangeScene (CreateScene.NAME);
			return;
		}

		// The old slot is deactivated before the index changes, and the new slot is activated
		// after.
		_SlotItems[_SelectIndex].InActive(true);
		_SelectIndex = index;
		_SlotItems[_SelectIndex].Active(true);
		_RefreshCharInfo();
	}
}
