/*
 * Drives a full-screen black overlay that fades out. Awake instantiates the fade prefab, keeps it
 * across scene loads and hides its image. Ready shows the overlay fully opaque. Play shows it,
 * then tweens its alpha to 0 over half a second with LeanTween and hides it when the tween
 * completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeOutController : Singleton<FadeOutController>
{
    public const string PATH = "prefabs/menu/common/fade_out_container";

    private Image _ImgBG;
    private bool _IsPlaying;

    protected FadeOutController()
    {
    }

    public void Initilize()
    {
    }

    void Awake()
    {
        GameObject prefab = Util.Instance.LoadPrefab(PATH);
        GameObject obj = Instantiate(prefab);
        _ImgBG = obj.GetComponentInChildren<Image>();
        DontDestroyOnLoad(obj);

        _ImgBG.gameObject.SetActive(false);
        _IsPlaying = false;
    }

    public void Ready()
    {
        _ShowBG();
    }

    public void Play()
    {
        // _IsPlaying guards both Play and _ShowBG, so during a running fade neither call restarts
        // the fade or darkens the overlay again.
        if (_IsPlaying)
        {
            return;
        }
        _ShowBG();
        _IsPlaying = true;
        StartCoroutine(_FadeOut(0.5f));
    }

    void _ShowBG()
    {
        if (_IsPlaying)
        {
            return;
        }

        _ImgBG.gameObject.SetActive(true);
        _ImgBG.color = new Color(0, 0, 0, 1);
    }

    IEnumerator _FadeOut(float aTime)
    {
        // Waits one GameGlobal.EndFrame before starting the tween.
        yield return GameGlobal.EndFrame;

        LeanTween.alpha(_ImgBG.rectTransform, 0f, aTime).onComplete = _OnCompletedTween;
    }

    void _OnCompletedTween()
    {
        _ImgBG.gameObject.SetActive(false);

        _IsPlaying = false;
    }

}
