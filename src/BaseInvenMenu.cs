using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 인벤토리 메뉴 기본 클래스.
/// </summary>
public abstract class BaseInvenMenu : BaseMenu {
    /// <summary>
    /// 각 리스트아이템이 붙는 부모 Xform
    /// </summary>
    public GameObject ListContainer;

    // 스크롤바
    protected Scrollbar _Scrollbar;

    /// <summary>
    /// 한 셀의 크기
    /// </summary>
    protected int _CellSize;

    /// <summary>
    /// 한번에 몇개가 나오는지
    /// </summary>
    protected int _ViewCount;

    /// <summary>
    /// 리스트아이템들 리스트.
    /// </summary>
    protected List<InvenListItem> _ListItems = new List<InvenListItem>();

    /// <summary>
    /// 보여지는 인덱스들.
    /// </summary>
    protected List<int> _ShowIndicies = new List<int>();

    /// <summary>
    /// 그리드 레이아웃 칼럼 갯수
    /// </summary>
    protected int _ColumnCount = -1;
    /// <summary>
    /// 뷰의 높이(한번에 보여지는 높이)
    /// </summary>
    protected int _ViewHeight = -1;
    #region 생성자
    /// <summary>
    /// [C#] 
    /// 생성자
    /// </summary>        
    protected BaseInvenMenu(string path, string[] tab_labels)
        : base(path, tab_labels, null, null) {
    }
    #endregion
    #region 함수
    /// <summary>
    /// 모든 리스트를 비우기.
    /// </summary>
    protected void _ClearListItems() {
        for (int i = 0; i < _ListItems.Count; i++) {
            // Rows go back to their pool and are not destroyed.
            _ListItems[i].ReturnToPool();
        }
        _ListItems.Clear();
        // Clearing the shown set makes the next fill refresh every visible row again.
        _ShowIndicies.Clear();
    }

    /// <summary>
    /// 찌거리 대량구입... 아니 인스턴스화 하기...
    /// 리스트아이템을 넣으면서 자동으로 리스트목록에 참가시킴.
    /// </summary>
    protected InvenListItem _InsertListItem() {
        // 풀에서 가져옴.
        InvenListItem pListItem = InvenPool.GetItem();
        // 차일드 등록
        pListItem.SetParent(ListContainer.transform);
        // 맨 마지막 차일드로 배치(보이게)
        pListItem.transform.SetAsLastSibling();
        // 리스트에 추가.
        _ListItems.Add(pListItem);

        return pListItem;
    }
    /// <summary>
    /// [Unity] 갱신.
    /// </summary>
    private void Update() {
        // 아이템 리스트들의 아이템 개수
        int pItemCount = _ListItems.Count;
        // 아이템 개수가 1개라도 있어야...
        if (pItemCount == 0) {
            // Layout is not measured until at least one row exists.
            return;
        }
		// 뷰 높이 설정안된놈이면...
		if (_ViewHeight < 0) {
            // 레이아웃 그룹의 부모 rect의 높이
            int pHeight = (int)ListContainer.transform.parent.GetComponent<RectTransform>().rect.height;

            // 부모 높이가 0 이하면 설정 못함... 초기화 안된놈임.
            if (pHeight <= 0) {
                // The parent has no height yet, so measuring retries next frame. After the first
                // success, column count, cell height and view height are cached and later resizes
                // are not picked up. View 500 with cell 120 gives 500/120 + 2 = 6 rows, the extra
                // rows covering partly visible edges.
                return;
            }

            // 그리드 레이아웃 그룹
            GridLayoutGroup pGridLayout = ListContainer.GetComponent<GridLayoutGroup>();

            // 그리드 레이아웃의 칼럼 갯수
            _ColumnCount = pGridLayout.constraintCount;
            // 셀의 높이
            _CellSize = (int)pGridLayout.cellSize.y;
            // 스크롤바
            _Scrollbar = GetComponentInChildren<Scrollbar>();
            // 부모의 높이
            _ViewHeight = pHeight;
            // 보여줄 개수 갯수
            _ViewCount = (_ViewHeight / _CellSize) + 2;	//-- 1칸 더 올림
        }
        // 전체 목록개수 / 행개수로 열개수 구하기
        int pMaxRow = (int)System.Math.Ceiling((float)pItemCount / (float)_ColumnCount);
        // 현재 표기되는 최소 인덱스.
        int nMin = (int)((pMaxRow - _ViewCount + 1) * (1.0f - _Scrollbar.value)) * _ColumnCount;
        // 현재 표기되는 최대 인덱스.
        int nMax = nMin + _ViewCount * _ColumnCount;
        // 반복문
        for (int i = 0; i < pItemCount; i++) {
            // 범위 안이면
            if (nMin <= i && nMax > i) {
                // 보여지는 목록에 없으면
                if (!_ShowIndicies.Contains(i)) {
                    // 넣어주고 갱신
                    _ListItems[i].OnRefresh();
                    // A row is refreshed only when it enters the window, not every frame. With 25
                    // items in 4 columns (7 rows), scrollbar 0 gives nMin = (7 - 6 + 1) * 4 = 8
                    // and nMax = 32, while scrollbar 1 gives nMin = 0. When all rows fit, the
                    // factor is 0 or less and every item shows.
                    _ShowIndicies.Add(i);
                }
            }
            // 범위 바깥인데 Show 표기되는 놈이면
            else if (_ShowIndicies.Contains(i)) {
                // 숨김
                _ListItems[i].OnHide();
                // Show 목록에서 제거
                _ShowIndicies.Remove(i);
            }
        }
    }
    #endregion

    /// <summary>
    /// [Unity] 소멸함수.
    /// 
    /// </summary>
    public override void OnDestroy() {
		// Rows are returned before the base teardown runs.
		_ClearListItems ();
		base.OnDestroy ();
    }
}
