/*
 * Menu whose buttons append other menus by prefab path through SceneController; all four button
 * fields must be assigned, or Awake throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class zzTestMenu : BaseMenu
{
    public Button BtnInven;
    public Button BtnPet;
    public Button BtnPost;
    public Button BtnPureEngine;

    public zzTestMenu() : base(string.Empty, null, null, null)
    {

    }
    
    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    protected override void Awake()
    {
        // The base setup runs before the button listeners are attached.
        base.Awake();

        BtnInven.onClick.AddListener(() => {
        });
        BtnPet.onClick.AddListener(() => {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/pet/pet_menu"));
        });
        BtnPost.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/post/post_menu"));
        });
        BtnPureEngine.onClick.AddListener(() =>
        {
            Singleton<SceneController>.Instance.AppendMenu(new ChangeMenuInfo(ChangeMenuInfo.TYPE_APPEND, "prefabs/menu/pure/pure_engine_menu"));
        });
    }
}
