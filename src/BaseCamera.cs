/*
 * Pooled camera that renders a single layer into a render texture sized to a UI RawImage and shows
 * that texture on the image. Each instance claims the next layer number once, in Awake. Setup
 * binds the RawImage, and enabling or disabling the object puts the texture on the image or takes
 * it off. Returning to the pool unbinds the image and destroys the texture.
 */
using UnityEngine;

public class BaseCamera : PooledObject
{
    public const int RENDER_TEXTURE_LAYER_START = 8;
    /// <summary>
    /// Shared counter that each Awake here reads and then increments, so the first camera gets
    /// layer 8, the second 9, and so on.
    /// </summary>
    public static int _Index = 0;
    public int Layer { get; private set; }
    private Camera _Camera;
    private UnityEngine.UI.RawImage _RawImage;

    // initializing
    void Awake()
    {
        Layer = RENDER_TEXTURE_LAYER_START + _Index++;
        _Camera = GetComponent<Camera>();
        // The mask holds only this camera's layer bit, so it sees only objects drawn on that
        // layer; for example, layer 9 gives a mask of 512.
        _Camera.cullingMask = 1 << Layer;
    }

    // accessing
    public void Setup(UnityEngine.UI.RawImage rawImage)
    {
        _RawImage = rawImage;
        // The texture size is the rect size truncated to whole pixels, with a 24-bit depth buffer,
        // and every Setup creates a new texture.
        _Camera.targetTexture = new RenderTexture((int)rawImage.rectTransform.rect.width, (int)rawImage.rectTransform.rect.height, 24, RenderTextureFormat.ARGB32);
		_Camera.Render();

        if (_Camera != null)
        {
            _RawImage.texture = _Camera.targetTexture;
        }
    }

    public void SetBG(Color color)
    {
        _Camera.backgroundColor = color;
    }

    void OnEnable()
    {
        if (_RawImage != null)
        {
            _RawImage.texture = _Camera.targetTexture;
        }
    }

    void OnDisable()
    {
        if (_RawImage != null)
        {
            _RawImage.texture = null;
        }
    }
    

    // pooling 
    public override void ReturnToPool()
    {
        _RawImage = null;

        if (_Camera.targetTexture != null)
        {
            // Destroying the texture here matches the one created in Setup, so a reused camera
            // starts with no texture until Setup runs again.
            Destroy(_Camera.targetTexture);
            _Camera.targetTexture = null;
        }

        base.ReturnToPool();
    }
    void OnDestroy()
    {
    }
}
