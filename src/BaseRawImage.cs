/*
 * Base for UI RawImages that display a pooled camera's render texture. Awake loads a shared camera
 * template and two shared materials the first time they are needed. Subclasses set CameraBG in
 * their own Awake. On each enable, the code waits until the end of the frame, then takes a camera
 * from the pool, sizes it to the image and applies that background colour. On disable, it hides
 * the image and returns the camera to the pool.
 */
using UnityEngine;
using System.Collections;

public class BaseRawImage : MonoBehaviour
{
    protected Color CameraBG {get; set;}

    private static BaseCamera _CameraTemplate;

    protected static Material _BasicMaterial;
    protected static Material _ScreenMaterial;

    protected UnityEngine.UI.RawImage _RawImage;
    protected BaseCamera _Camera;

    public virtual void Awake()
    {
        if (_CameraTemplate == null)
        {
			_CameraTemplate = Resources.Load<GameObject>("prefabs/common/base_camera").GetComponent<BaseCamera>();
        }
        if (_BasicMaterial == null)
        {
            _BasicMaterial = new Material(Graphics.m_pBasicShader);
        }
        if (_ScreenMaterial == null)
        {
            _ScreenMaterial = new Material(Graphics.m_pScreenShader);
        }
        _RawImage = GetComponent<UnityEngine.UI.RawImage>();
        CameraBG = new Color(0f, 0f, 0f, 0f);
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(_EnableCamera());
    }

    IEnumerator _EnableCamera()
    {
		// Until this wait ends, _Camera stays null, and the subclasses that draw skip their
		// drawing while it is null.
		yield return GameGlobal.EndFrame;
        _RawImage.color = new Color(1f, 1f, 1f, 1f);

        _Camera = _CameraTemplate.GetPooledInstance<BaseCamera>();
        _Camera.Setup(_RawImage);
        _Camera.SetBG(CameraBG);

        Camera camera = _Camera.GetComponent<Camera>();
        // Half the rect height makes one world unit equal one texture pixel vertically, because
        // the texture height is also the rect height; for example, a rect 480 high gives 240.
        camera.orthographicSize = _RawImage.rectTransform.rect.height * 0.5f;
    }

    protected virtual void OnDisable()
    {
        // Alpha 0 hides the image until the next enable sets alpha back to 1.
        _RawImage.color = new Color(1f, 1f, 1f, 0f);

        if (_Camera != null)
        {
            _Camera.ReturnToPool();
            _Camera = null;
        }
    }
}
