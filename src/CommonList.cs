using UnityEngine;
using UnityEngine.UI;

using Lean;


public class TextItem : MonoBehaviour
{
    public Text TxtDesc;                                // 설명.

    /// <summary>
    /// 초기화.
    /// </summary>
    void _Initilize()
    {
        TxtDesc.text = string.Empty;
    }

    /// <summary>
    /// 정보를 갱신한다.
    /// </summary>
    /// <param name="text"></param>
    public void RefreshInfo(string text)
    {
        // Clears the text first so a null TxtDesc still leaves no stale value; this line itself
        // needs TxtDesc set.
        _Initilize();

        if (TxtDesc != null)
            TxtDesc.text = text;
    }

    /// <summary>
    /// 정보를 갱신한다.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="history"></param>
    /// <param name="color"></param>
    public void RefreshInfo(int index, CGuildHistory history, Color color)
    {
        _Initilize();

        if (TxtDesc != null)
        {
            TxtDesc.text = GuildManager.Instance.GetHistoryDesc(history);
            TxtDesc.color = color;
        }
    }
}

/// <summary>
/// 페이드 인 아웃 애니메이션.
/// </summary>
public class FadeInOutAnimation : MonoBehaviour
{
    private Image _Img;                     // 이미지.
    private Color _BaseColor;               // 기본 Color값.

    /// <summary>
    /// 초기화.
    /// </summary>
    void Awake()
    {
        _Img = GetComponent<Image>();
        // Color is captured once so each enable restarts the fade from full opacity.
        _BaseColor = _Img.color;
    }

    /// <summary>
    /// 활성화.
    /// </summary>
    void OnEnable()
    {
        if (_Img != null)
        {
            _Img.color = _BaseColor;
            // Fades to clear in half a second and back, repeating until disabled.
            LeanTween.alpha(_Img.rectTransform, 0.0f, 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInBack);
        }
    }

    /// <summary>
    /// 비활성화.
    /// </summary>
    void OnDisable()
    {
        // Cancels every tween on this object, not only the fade.
        if (_Img != null && LeanTween.isTweening(_Img.gameObject))
            LeanTween.cancel(_Img.gameObject);
    }
}
