/*
 * Base for full-screen menus. It holds the prefab path, tab label, warning and question arrays
 * given by the subclass constructor, and child panels of which the one at index nCurrentState is
 * shown. Awake hides every panel, and RefreshMenu activates only the panel whose index equals the
 * state. A menu without panels asks MenuScene to refresh when it is enabled; panels do that
 * themselves when enabled.
 */
using UnityEngine;

/// <summary>
/// Menu类型控制
/// </summary>
public abstract class BaseMenu : MonoBehaviour
{
    /// <summary>
    /// 相应的prefab路径。便于释放
    /// </summary>
    public string Path { get; private set; }

    /// <summary>
    /// tab 标签
    /// </summary>
    public string[] TabLabels { get; protected set; }

    /// <summary>
    /// tab 경고
    /// </summary>
    public bool[] TabWarns { get; protected set; }

    /// <summary>
    /// tab question
    /// </summary>
    public bool[] TabQuestions { get; protected set; }

    /// <summary>
    /// Index of the shown panel, taken from ChangeMenuInfo.State.
    /// </summary>
    protected int nCurrentState;

    public bool IsFullScreen;
    public bool IsShowTip;

    /// <summary>
    /// 存贮界面menu
    /// </summary>
    public BasePanel[] Panels;

    protected BaseMenu(string path, string[] tabLabels = null, bool[] tabWarns = null, bool[] tabQuestions = null)
    {
        Path = path;
        TabLabels = tabLabels;
        TabWarns = tabWarns;
        TabQuestions = tabQuestions;
    }

    protected virtual void Awake()
    {
        if (Panels == null || Panels.Length == 0)
            return;

        for (int i = 0; i < Panels.Length; ++i)
        {
            Panels[i].gameObject.SetActive(false);
        }
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnEnable()
    {
        if (Panels == null || Panels.Length == 0)
        {
            if (MenuScene.Instance != null)
                MenuScene.Instance.OnRefresh();
        }
    }

    public virtual void SetChangeInfo(ChangeMenuInfo info)
    {
        // A negative state keeps the previous selection instead of resetting it.
        if (info.State < 0)
            return;

        nCurrentState = info.State;
    }

    /// <summary>
    /// menu 自动切换
    /// </summary>
    public virtual void RefreshMenu(ChangeMenuInfo info)
    {
        // Negative states fall back to the first panel; for example, -1 shows panel 0.
        if (info.State < 0)
            nCurrentState = 0;
        else
            nCurrentState = info.State;

        if (Panels == null || Panels.Length == 0)
            return;

        // If the state is at or past Panels.Length, every panel ends up inactive.
        for (int i = 0; i < Panels.Length; ++i)
        {
            if (nCurrentState == i)
                Panels[i].gameObject.SetActive(true);
            else
                Panels[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取界面目前显示的状态的
    /// </summary>
    public int GetCurrentState()
    {
        return nCurrentState;
    }

    public virtual void OnRefresh()
    {
        // Only the current panel is refreshed, and only when the state indexes into Panels.
        if (Panels != null && Panels.Length > nCurrentState)
            Panels[nCurrentState].OnRefresh();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnDestroy()
    {
        // Destroying any menu clears the shared IconPool.
        IconPool.Instance.Clear();
    }

    /// <summary>
    /// 뒤로 갈때
    /// </summary>
    public virtual bool OnBackPressed()
    {
        return true;
    }

    public void Release()
    {
        GameObject.Destroy(gameObject);
    }

    public virtual void ShowTip()
    {
    }

    /// <summary>
    /// 탭에 표시할 이름이 있으면 반환한다.
    /// </summary>
    /// <returns>The tab label.</returns>
    public virtual string GetTabLabel()
    {
        return null;
    }

    public virtual void SetTabWarn(int index, bool active)
    {
        // The index goes straight into the array set by the constructor or the subclass.
        TabWarns[index] = active;
    }

    public virtual void SetTabQuestion(int index, bool active)
    {
        TabQuestions[index] = active;
    }
}
