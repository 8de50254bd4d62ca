/*
 * Fills one pet island entry button for a grade index. It shows the title and pet text, the food
 * item icon and amount, the free entry count from the VIP info, and the experience reward, all
 * looked up from the code built for that index. A click passes that code to the listener set by
 * SetListener.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class PetDungeonListItem : MonoBehaviour 
{
	public Image ImgFood;
	public Text TxtFood;
	public Text TxtTitle;
	public Text TxtTicket;
	public Text TxtPetGrade;
	public Text TxtExp;
	

	/// <summary>
	/// RefreshInfo indexes this table directly, so index must be 0 to 2.
	/// </summary>
	private static readonly string[] PET_ISLAND_GRADE = { "UI_TEXT_338", "UI_TEXT_339", "UI_TEXT_340" };
	
	
	private Button BtnEnter;
	
	private System.Action<int> _Listener;
	private int _CurrentCode;
	
	
	private void Awake()
	{
		BtnEnter = GetComponent<Button>();
		BtnEnter.onClick.AddListener( () => {
			if (_Listener != null) _Listener(_CurrentCode);
		} );
	}
	
	public void RefreshInfo(int index)
	{
		TxtTitle.text = Lean.LeanLocalization.GetText( PET_ISLAND_GRADE[index] );
		TxtPetGrade.text = Lean.LeanLocalization.GetText( string.Format("D_PETISLAND_PET_{0}", index) );
		
		_CurrentCode = Util.GetCode( (int)KIND.PET_ISLAND, 0, index );
		int key = DataUtil.GetInfo(_CurrentCode, (int)INFO.PET_ISLAND_BALL);
		int free = PaymentManager.m_pVipInfo.pPetIslandFree[index];

		// The food icon key is a bundle code that depends on Inventory's WeekToday as well as on
		// the dungeon's item.
		key = Util.GetCode( (int)KIND.BUNDLE, Inventory.Instance.WeekToday, DataUtil.GetInfo(_CurrentCode, (int)INFO.PET_ISLAND_ITEM) );
		ImgFood.sprite = IconPool.Instance.GetIcon(key);
		TxtFood.text = string.Format("x{0}", DataUtil.GetInfo(_CurrentCode, (int)INFO.PET_ISLAND_ITEM_COUNT));
		
		TxtTicket.text = string.Format( Lean.LeanLocalization.GetText("FM_ENTER_FREE"), free );
		TxtExp.text = Util.ValueAddComma( DataUtil.GetInfo(_CurrentCode, (int)INFO.EXP) );
	}
	
	public void SetListener(System.Action<int> listener)
	{
		_Listener = listener;
	}
}
