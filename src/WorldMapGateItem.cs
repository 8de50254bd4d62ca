/*
 * World-map gate marker. On Start it labels itself with the map name and shows a lock when
 * MapMoveManager reports the map closed. For open maps it adds a hero icon where the player
 * currently is, and a quest icon when the main or sub quest points at this map. SetListener
 * reports MapCode to the caller on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapGateItem : MonoBehaviour
{
    #region Variables
    public int MapCode;
    public Image ImgLock;

    private Text _TxtName;
    private GameObject _ObjHero;
    private GameObject _ObjQuest;
    #endregion
    #region Initialize
    void Awake()
    {
        // Takes the first Text among its children as the name label.
        _TxtName = GetComponentInChildren<Text>();
    }
    void Start()
    {
        _RefreshInfo();
    }
    #endregion

    void _RefreshInfo()
    {
        // 맵 이름 표시
        if (_TxtName != null)
        {
            // The name label is forced to a small wrapping font regardless of prefab settings.
            _TxtName.fontSize = 10;
            _TxtName.horizontalOverflow = HorizontalWrapMode.Wrap;
            _TxtName.text = DataUtil.GetText(MapCode, 0);
        }

        // 맵 잠김/열림 표시
        if (ImgLock != null)
        {
            ImgLock.gameObject.SetActive(false);
            if (MapMoveManager.Instance.CheckOpenMap(MapCode) == false)
            {
                ImgLock.gameObject.SetActive(true);
            }
            else
            {
                // 히어로 위치
                int heroMapCode = Util.GetNo(MapCode);
                // The current map is compared against Util.GetNo(MapCode); the null check keeps a
                // repeated call from adding a second icon.
                if (heroMapCode == Map.Instance.m_nCurMap && _ObjHero == null)
                {
                    _ObjHero = new GameObject("hero", typeof(Image));
                    _ObjHero.transform.SetParent(gameObject.transform);
                    Image _img = _ObjHero.GetComponent<Image>();
                    _img.sprite = IconPool.Instance.GetClassIcon(GameGlobal.m_pSlotInfo.nClass);
                    _img.raycastTarget = false;
                    RectTransform _rect = _ObjHero.GetComponent<RectTransform>();
                    _rect.localScale = Vector3.one;
                    _rect.localPosition = Vector3.zero;
                    // The hero icon sits centered at 28x28, with raycastTarget off so it doesn't
                    // block clicks on the gate.
                    _rect.sizeDelta = new Vector2(28, 28);
                }

                // 퀘스트 위치 표시
                int curQuestMapCode = DataUtil.GetInfo(QuestManager.Instance.m_pCurMainQuest.nCode, 11);
                // Zero means no sub quest; its map is looked up only when a sub quest code is set.
                int curSubQuestMapCode = 0;
                if (QuestManager.Instance.m_pCurSubQuest.nCode != 0)
                {
                    curSubQuestMapCode = DataUtil.GetInfo(QuestManager.Instance.m_pCurSubQuest.nCode, 8);
                }
                if (curQuestMapCode == MapCode || curSubQuestMapCode == MapCode)
                {
                    if (_ObjQuest == null)
                    {
                        _ObjQuest = new GameObject("quest", typeof(Image));
                        _ObjQuest.transform.SetParent(gameObject.transform);
                        Image _img = _ObjQuest.GetComponent<Image>();
                        _img.sprite = IconPool.Instance.GetQuestIcon();
                        _img.raycastTarget = false;
                        RectTransform _rect = _ObjQuest.GetComponent<RectTransform>();
                        _rect.localScale = Vector3.one;
                        // The quest icon is offset up and right of center, at 24x24.
                        _rect.localPosition = new Vector3(12.0f, 12.0f, 0);
                        _rect.sizeDelta = new Vector2(24, 24);
                    }
                }
            }
        }
    }

    public void SetListener(System.Action<int> listener)
    {
        Button _btn = GetComponent<Button>();
        if (_btn != null)
        {
            _btn.onClick.RemoveAllListeners();
            // The click passes this gate's MapCode; earlier code-added listeners are removed
            // first.
            _btn.onClick.AddListener(() =>
            {
                listener(MapCode);
            });
        }
    }
}
