using UnityEngine;

///<summary>
///기본적인 리스트 아이템
///</summary>
public abstract class BaseListItem : PooledObject {
    #region 업데이트
    /// <summary>
    /// [Abstract] 갱신 추상함수.
    /// 
    /// </summary>
    public abstract void OnRefresh();
    #endregion
    #region 생성자, 소멸자
    /// <summary>
    /// [C#] 
    /// 생성자
    /// </summary>        
    protected BaseListItem()
        :base() {
    }

    /// <summary>
    /// [Unity] 시작함수.
    /// 
    /// </summary>
    protected virtual void Awake() {
    }
    #endregion

    #region 노드
    /// <summary>
    /// [Unity] 부모 지정함수.
    /// 
    /// </summary>
    public void SetParent(Transform parent)
    {
        // A null parent is ignored, and the item keeps its current parent.
        if (parent == null)
            return;

        // SetParent keeps world space, so local scale and position are reset for the new parent's
        // layout.
        transform.SetParent(parent);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Hide될 때.
    /// </summary>
    public virtual void OnHide()
    {
    }
    #endregion
}
