/*
 * Holds a loading overlay, instantiated from a prefab under this singleton's object and toggled
 * with Show and Hide. A looping rotation tween on the image named img_loading follows this
 * component's enabled state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressController : Singleton<ProgressController>
{
    public const string PATH = "prefabs/menu/common/progress_container";

    private GameObject _Container;      // 프로그레스 컨테이너.
    private Image _Progress;            // 프로그레스.
    
    protected ProgressController()
    {

    }
    
    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    public void Initilize()
    {

    }

    /// <summary>
    /// 초기화를 진행한다.
    /// </summary>
    void Awake()
    {
        // 생성한다!
        GameObject prefab = Util.Instance.LoadPrefab(PATH);
        _Container = Instantiate(prefab);
        _Container.transform.SetParent(gameObject.transform);

        // If several images share that name, the last one wins; with none, OnEnable and OnDisable
        // return early.
        Image[] children = _Container.GetComponentsInChildren<Image>();
        foreach (Image child in children)
        {
            if (child.name.Equals("img_loading"))
                _Progress = child;
        }

        _Container.SetActive(false);
    }

    /// <summary>
    /// 활성화.
    /// </summary>
    void OnEnable()
    {
        if (_Progress == null)
            return;

        Quaternion rot = _Progress.gameObject.transform.localRotation;
        // Zeroes the quaternion's z component, then tweens the Z angle to 180 over one second,
        // restarting from the start on each loop.
        rot.z = 0;
        _Progress.gameObject.transform.localRotation = rot;
        LeanTween.rotateZ(_Progress.gameObject, 180.0f, 1.0f).setLoopClamp();
    }

    /// <summary>
    /// 비활성화.
    /// </summary>
    void OnDisable()
    {
        if (_Progress == null)
            return;

        LeanTween.cancel(_Progress.gameObject);
    }

    /// <summary>
    /// 프로그래스 보여주기.
    /// </summary>
    public void Show()
    {
        // Toggles only the container; the tween keeps running while this component is enabled.
        if (_Container != null)
            _Container.SetActive(true);
    }

    /// <summary>
    /// 프로그래스 감추기.
    /// </summary>
    public void Hide()
    {
        if (_Container != null)
            _Container.SetActive(false);
    }
}
