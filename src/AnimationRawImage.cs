/*
 * Gives a pooled camera a transparent background and routes whatever callers draw between
 * DrawStart and DrawEnd into that camera's layer.
 */
using UnityEngine;

public class AnimationRawImage : BaseRawImage
{
    public override void Awake()
    {
        base.Awake();
        _RawImage.material = _BasicMaterial;
        CameraBG = new Color(0f, 0f, 0f, 0f);
    }

    public void DrawStart()
    {
        // change layer
        RenderManager.RawImageOn(_Camera.Layer, true);
    }

    public void DrawEnd()
    {
        // chagne layer
        RenderManager.RawImageOff();
    }
}
