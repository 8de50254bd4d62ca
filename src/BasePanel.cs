/*
 * Virtual lifecycle hooks for panels: enabling one asks MenuScene to refresh if a MenuScene
 * exists, and destroying one clears the shared IconPool.
 */
using UnityEngine;

/// <summary>
/// Menu类型控制
/// </summary>
public abstract class BasePanel : MonoBehaviour
{
    protected BasePanel()
    {
    }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void OnEnable()
    {
        if (MenuScene.Instance != null)
            MenuScene.Instance.OnRefresh();
    }

    protected virtual void OnDisable()
    {

    }

    public virtual void OnRefresh()
    {

    }

    protected virtual void OnDestroy()
    {
        IconPool.Instance.Clear();
    }
}
