/*
 * Turns every child Toggle into one tab group. Start joins them to the ToggleGroup, turns on the
 * tab at CurrentIndex and routes each tab's BaseGroupToggleUI listener to _OnClickTab, which
 * stores the index and forwards it. SetIndex selects from code while muting that forward. A
 * negative CurrentIndex starts with all tabs off and clears the selection again on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseTabContainerUI : MonoBehaviour
{
	private const int TOGGLE_TYPE_NORMAL = 0;
	private const int TOGGLE_TYPE_INIT = 1;

	// Datas
	public int CurrentIndex = 0;

	// State
	protected System.Action<int> pListener;
	protected ToggleGroup pToggleGroup;
	protected Toggle[] pToggles;
	protected int nTabCount;
	protected bool bIsConnectEvent;
	private int _ToggleType = TOGGLE_TYPE_NORMAL;

	#region Unity Methods
	protected virtual void Awake()
	{
		pToggleGroup = GetComponent<ToggleGroup>();
		if (pToggleGroup == null)
			pToggleGroup = GetComponentInChildren<ToggleGroup>();
		_ToggleType = TOGGLE_TYPE_NORMAL;
	}

	private void Start()
	{
		bIsConnectEvent = true;
		pToggles = GetComponentsInChildren<Toggle>();

		nTabCount = pToggles.Length;

		for (int i = 0; i < nTabCount; ++i)
		{
			Toggle toggle = pToggles[i];

			// Grouping
			toggle.group = pToggleGroup;

			// Init state
			if (pToggleGroup != null && i == CurrentIndex)
				toggle.isOn = true;

			// Every child toggle must carry a BaseGroupToggleUI; otherwise this is null and the
			// next line throws.
			BaseGroupToggleUI listenerComponent = toggle.GetComponent<BaseGroupToggleUI>();
			IntMessage message = new IntMessage(i);
			listenerComponent.SetListener( delegate { _OnClickTab(message); } );
			listenerComponent.RefreshPanel();
		}

		if(CurrentIndex < 0)
		{		
			_ToggleType = TOGGLE_TYPE_INIT;
			CurrentIndex = -1;
			SetIndex(CurrentIndex);
		}
	}

	private void OnDisable()
	{		
		if(_ToggleType == TOGGLE_TYPE_INIT)
		{
			if(CurrentIndex < 0)
				return;
			pToggles[CurrentIndex].isOn = false;
			CurrentIndex = -1;
			SetIndex(CurrentIndex);
		}
	}
	#endregion

	#region Public Methods
	public virtual void SetIndex(int index)
	{
		if (pToggleGroup == null)
			return;

		// Indices at or past the tab count are ignored; a negative index passes and leaves every
		// tab off.
		if (nTabCount <= index)
			return;

		// Mutes the outer listener while toggles switch, so selecting from code does not echo back
		// as a tab click.
		bIsConnectEvent = false;
		pToggleGroup.SetAllTogglesOff();
		for (int i = 0; i < nTabCount; ++i)
			pToggles[i].isOn = false;

		if(index >= 0)
		{
			CurrentIndex = index;
			pToggles[CurrentIndex].isOn = true;
		}
		bIsConnectEvent = true;
	}

	private void _OnClickTab(IntMessage message)
	{
		if (message.value == CurrentIndex)
			return;

		CurrentIndex = message.value;
		if (pListener != null && bIsConnectEvent == true)
			pListener(CurrentIndex);
	}

	// Functions
	public void SetListener(System.Action<int> listener)
	{
		pListener = listener;
	}

	public int GetCount()
	{
		return nTabCount;
	}

	public Toggle GetToggle(int index)
	{
		return pToggles[index];
	}
	#endregion
}
