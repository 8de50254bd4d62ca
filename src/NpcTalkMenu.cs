/*
 * Shows an NPC's name and talk text, and asks SceneController to close the view when the talk
 * button is pressed. Awake caches the ForceScript and Map instances before OnEnable first uses
 * them; OnEnable sets map darkness 2 and OnDisable sets it back to -1, while Update calls the
 * map's pause and dark draws and the talk script draw every frame.
 */
using UnityEngine.UI;
using Lean;
using UnityEngine;
using UnityEngine.Events;

public class NpcTalkMenu : BaseMenu
{
    #region var
    public new const string PATH = "prefabs/menu/npc/npc_talk_menu";

    public static NpcTalkMenu Instance { get; private set; }

    public Text TxtTalkName;
    public Text TxtTalkDesc;
    public Button BtnTalk;

    private ForceScript cScript;
    private Map cMap;
    #endregion

    public NpcTalkMenu() : base(PATH, null)
    {
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        cScript = ForceScript.Instance;
        cMap = Map.Instance;

        BtnTalk.onClick.AddListener(()=>{
            SceneController.Instance.CloseView();

        });

        OnRefresh();
    }
    private void OnEnable()
    {
        cMap.Set_MapDark(2);

        MenuScene.SetInvisibility();
    }

    private void OnDisable()
    {
        cMap.Set_MapDark(-1);
    }

    private void Update()
    {
        cMap.PauseMap_Draw();
        cMap.MapDark_Draw(2);

        cScript.Script_TalkDraw(21);
    }
    #region massage
    public override void OnRefresh()
    {
        Npc cNpc = Npc.Instance;
        int iNpcCode = cNpc.m_nTalkNpcCode;

        string s_pNpcTalk = cNpc.m_pNpcTalk;

        TxtTalkName.text = DataUtil.GetText(iNpcCode,0);

        // Text held on the Npc instance wins; only when it is null or empty does the NPC's data
        // text at index 1 show.
        if (string.IsNullOrEmpty(s_pNpcTalk))
            TxtTalkDesc.text = DataUtil.GetText(iNpcCode,1);
        else
            TxtTalkDesc.text = s_pNpcTalk;

        cScript.Script_SetFace(iNpcCode, 0, 0);
    }
    #endregion
}
