/*
 * Camera view with an opaque background that callers draw animation frames into through
 * DrawEffect. The frame state persists across calls until InitFrameInfo clears it.
 */
using UnityEngine;

public class EffectRawImage : BaseRawImage
{
    private ForceSprite cSprite;
    private Graphics cGraphics;
    private CFrameInfo pEffectFrameInfo = new CFrameInfo();

    public override void Awake()
    {
        base.Awake();
        cSprite = ForceSprite.Instance;
        cGraphics = Graphics.Instance;
        _RawImage.material = _ScreenMaterial;
        CameraBG = new Color(0f, 0f, 0f, 1f);
    }

    public void DrawEffect(CSprite sprite, int posX, int posY, int aniNo, CPoint ptCurPos)
    {
        if (_Camera == null) return;

        // change layer
        RenderManager.RawImageOn(_Camera.Layer, true);

        // ex -> CBossHPEffect
        cGraphics.SetMenuCharDrawIndex(2);
        // Menu draw index 2 is used only for this draw and is reset to 0 straight after, so other
        // drawing still uses index 0.
        cSprite.Sprite_drawAni(sprite, null, aniNo, pEffectFrameInfo, posX, posY, Defines.TRUE, ptCurPos);
        cGraphics.SetMenuCharDrawIndex(0);

        // chagne layer
        RenderManager.RawImageOff();
    }

    public void InitFrameInfo()
    {
        // Clears the frame state shared by every DrawEffect call.
        Util.FrameInfo_Init(pEffectFrameInfo);
    }
}
