/*
 * Lets the player pick an advanced class for their current class, preview its face, confirm the
 * change or try it out. OnRefresh opens the container for the current class and hooks its tab
 * listener. Each tab change stores the selected index, moves the arrow under the tab and raises a
 * flag that Update turns into a face sprite change on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class ChangeClassMenu : BaseMenu 
{
	public const string PATH = "prefabs/menu/etc/change_class_menu";
	
    public GameObject[] ObjClassContainers;

	public Button BtnBack;
	public Button BtnChange;
	public Button BtnExperience;
	public GameObject ObjArrow;
    public FaceRawImage ObjFaceImage;

    public Text TxtChange;
	
    private BaseTabContainerUI pCurrentTabContainer;
    private int nCurrentIndex;
	private int nCurrentClass;
	private int nSelectIndex;
    private bool bTextureChange;
    
	
	public ChangeClassMenu() : base(PATH) { }
    
    protected override void Awake()
    {
        base.Awake();
        
		BtnBack.onClick.AddListener( _OnClickBack );
		BtnChange.onClick.AddListener( _OnClickChange );
		BtnExperience.onClick.AddListener (_OnClickExperience);

		if (LeanLocalization.Instance.GetLanguageIndex () == 1) {
			TxtChange.fontSize = 12;
		}
        
		// Sets m_nAutoQuest to -1 and the selection to the first tab each time the menu wakes.
		QuestManager.Instance.m_nAutoQuest = -1;
		nSelectIndex = 0;
    }

    private void _Initilize() 
    {
        for (int i = 0; i < ObjClassContainers.Length; ++i) {
            ObjClassContainers[i].SetActive(false);
        }
		
		ObjArrow.SetActive(false);
    }
	
	private void Update() {
		if (bTextureChange) {
			int no = (int)KIND.FACE + nCurrentClass + nSelectIndex;
			ObjFaceImage.ChangeSprite( no );
		}
		
		bTextureChange = false;
	}

    public override void OnRefresh()
    {
        _Initilize();

		nCurrentClass = GameGlobal.m_pSlotInfo.nClass;
		
		// Class 0 returns with every container and the arrow left hidden by _Initilize.
		if (nCurrentClass == 0)
		{
			return;
		}
		
		// Example: with 3 containers, class 4 gives container 1.
		nCurrentIndex = nCurrentClass / ObjClassContainers.Length;
		ObjClassContainers[nCurrentIndex].SetActive(true);
		pCurrentTabContainer = ObjClassContainers[nCurrentIndex].GetComponentInChildren<BaseTabContainerUI>();
		pCurrentTabContainer.SetListener(_OnChangeIndex);
		
		bTextureChange = true;
    }

	private void _OnChangeIndex(int index)
	{
		nSelectIndex = index;
		bTextureChange = true;

		if (pCurrentTabContainer == null) return;
		
		Toggle toggle = pCurrentTabContainer.GetToggle(index);
		RectTransform rt = (RectTransform)toggle.transform;
		// Places the arrow half the toggle's width left of the toggle's local x, keeping the
		// arrow's own y.
		float x = toggle.transform.localPosition.x - rt.rect.width * 0.5f;
		ObjArrow.transform.localPosition = new Vector2(x, ObjArrow.transform.localPosition.y);
	}
	
	private void _OnClickBack()
    {
        SceneController.Instance.CloseView();
    }
	
	private void _OnClickChange()
	{
		BasePopup pop = PopupController.Instance.AppendPopup(ConfirmPopup.PATH);
		
		// Example: class 4 with tab 1 selected asks for class 6; the name lookup uses changeClass
		// - 1, here 5.
		int changeClass = nCurrentClass + nSelectIndex + 1;

		pop.SetTitle(Lean.LeanLocalization.GetText("UI_TEXT_801"));
		pop.SetDescription(string.Format(Lean.LeanLocalization.GetText("FM_CONFIRM_CLASS_CHANGE"), DataUtil.GetText((int)KIND.KIND_CLASS, 0, changeClass - 1, (int)TEXT.NAME)));
		
		pop.AddListener((result) =>
		{
			// Only result 0 acts: the view closes before the change request goes to the game
			// server.
			if(result == 0)
			{
				SceneController.Instance.CloseView();
				
				ChangeClassProtocol protocol = (ChangeClassProtocol)ProtocolFactory.Create(server.ProtocolGameServer.CLASS_CHANGE);
				protocol.ChangeClass = changeClass;
				GameNetwork.Instance.SendProtocol(protocol);
			}
		} );
	}
	
	private void _OnClickExperience()
	{
		ChangeClassManager.Instance.m_nExperienceIndex = nSelectIndex;
		MapMoveManager.Instance.SetMapMove(Define.MAPNO_CLASSCHANGE_START);
		
		SceneController.Instance.CloseView();
	}
}
