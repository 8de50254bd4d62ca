/*
 * Character-creation screen. A tab strip selects a class, which moves an arrow under the chosen
 * tab and swaps the preview image on the next frame. Back leaves the screen, and create opens a
 * naming popup whose success enters the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateScene : MonoBehaviour
{
    public const string NAME = "create_scene";

    public BaseTabContainerUI ObjTabContainer;
    public Button BtnBack;
    public Button BtnCreate;
    public GameObject ObjArrow;
    public FaceRawImage ObjCharCreate;

    private int nSelectIndex;
    /// <summary>
    /// Set by tab changes and cleared by Update, so the preview is redrawn only on the frame after
    /// a change.
    /// </summary>
    private bool bTextureChange;

    private void Awake()
    {
        BtnBack.onClick.AddListener(_OnClickBack);
        BtnCreate.onClick.AddListener(_OnClickCreate);
        ObjTabContainer.SetListener(_OnChangeIndex);

        nSelectIndex = 0;
        bTextureChange = true;
    }
    
    private void Update()
    {
        if (bTextureChange)
        {
            // Each class takes a stride of three sprite indices starting at 48, so index 2 shows
            // sprite 54.
            ObjCharCreate.ChangeSprite(48 + nSelectIndex * 3);
        }
        bTextureChange = false;
    }
    
    private void _OnChangeIndex(int index)
    {
        nSelectIndex = index;
        bTextureChange = true;

        var toggle = ObjTabContainer.GetToggle(index);
        var rectTrans = (RectTransform)(toggle.transform);
        // The arrow's x is the toggle's left edge when its pivot is centered. A 120-wide toggle at
        // x 300 puts the arrow at 240, and the arrow keeps its own y.
        float x = toggle.transform.localPosition.x - rectTrans.rect.width * 0.5f;
        ObjArrow.transform.localPosition = new Vector2(x, ObjArrow.transform.localPosition.y);
    }

    private void _OnClickBack()
    {
        // With no existing characters, the connection is dropped and the title scene is loaded
        // instead of the slot scene.
        if (Singleton<LoginManager>.Instance.CharsInfo.Count == 0)
        {
            Singleton<LoginManager>.Instance.DisconnectAll();
            Singleton<SceneController>.Instance.ChangeScene("title_scene");
        }
        else
        {
            Singleton<SceneController>.Instance.ChangeScene("slot_scene");
        }
    }

    private void _OnClickCreate()
    {
        var createPopup = (CreateCharPopup)PopupController.Instance.AppendPopup("prefabs/popup/edittext/create_char_popup");
        // Result 0 enters the game with the new character's id. It also reports the class name,
        // read with the same stride of three, and the character count plus one.
        createPopup.AddListener((result) => 
        {

            if (result == 0)
            {
                Singleton<LoginManager>.Instance.EnterGame(createPopup.CharID);

                string strClassName = DataUtil.GetText(6, 0, nSelectIndex * 3, 0);
                Singleton<AndroidHelper>.Instance.SendAnalytics(
                    2,
                    Singleton<LoginManager>.Instance.CharsInfo.Count + 1,
                    strClassName);
            }

        });
        createPopup.SetCharClass(nSelectIndex);
    }
}
