/*
 * Shows one reward slot on the pet island result screen: an egg button that reports its slot index
 * to the listener, or, after RefreshInfo, the revealed pet with its name coloured by class grade.
 * IsOpened becomes true only through RefreshInfo, which also hides the egg.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetDungeonResultItem : MonoBehaviour 
{
	public Sprite[] SprEggs;
	public Text TxtTitle;	
	public PetRawImage ObjPetInfo;
	public Text TxtName;
	public Button BtnEgg;
	
	
	private System.Action<int> _Listener;
	private int _Index;
	
	
	public bool IsOpened { get; private set; }
	
	
	private void Awake()
	{
		BtnEgg.onClick.AddListener( () => {
			if (_Listener != null) _Listener(_Index);
		} );
	}
	
	private void _Initilize()
	{
		IsOpened = false;
		
		ObjPetInfo.gameObject.SetActive(false);
		TxtName.text = string.Empty;
	}
	
	public void RefreshInfo(CPetInfo pet)
	{
		_Initilize();

		BtnEgg.gameObject.SetActive(false);
		
		ObjPetInfo.gameObject.SetActive(true);
		IsOpened = true;
		ObjPetInfo.SetPetInfo(pet.Code);
		ObjPetInfo.SetPetClass(pet.prClass.GetValue());
		
		int grade = pet.prClass.GetValue();
		TxtName.text = string.Format("<color={1}>{0}</color>", DataUtil.GetText(pet.nMonsterCode, (int)TEXT.NAME), DefineColor.GetItemColorHex(grade));
	}
	
	public void HideEgg()
	{
		BtnEgg.gameObject.SetActive(false);
	}
	
	public void SetEgg(int no)
	{
		// The sprite is picked by number from SprEggs, so no must be a valid index there.
		BtnEgg.GetComponentInChildren<Image>().sprite = SprEggs[no];
	}
	
	public void SetListener(int index, System.Action<int> listener)
	{
		_Index = index;
		_Listener = listener;
	}
}
