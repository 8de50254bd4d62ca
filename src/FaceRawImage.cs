/*
 * Draws a character face sprite into its camera's layer every frame, scaled to the image height
 * and positioned according to the alignment. ChangeSprite releases the previous face texture and
 * then loads the new face. SetAlign sets both the horizontal placement and the animation number
 * that is drawn. The texture is released again when the object is destroyed.
 */
using UnityEngine;

// 캐릭터 초상화 클래스
public class FaceRawImage : BaseRawImage
{
	public const int ALIGN_LEFT = 0;
	public const int ALIGN_CENTER = 1;
	public const int ALIGN_RIGHT = 2;

	public const int ANINO_LEFT = 0;
	public const int ANINO_RIGHT = 1;

	Graphics cGraphics;
	ForceSprite cSprite;
	/// <summary>
	/// Set to -1 in Awake, so the first ChangeSprite always loads a face.
	/// </summary>
	int _CurrentFaceNo;
	CSprite pCharSpr = new CSprite();
	CFrameInfo pFrameInfo = new CFrameInfo();

	int _AniNo = ANINO_RIGHT;
	int _Align = ALIGN_CENTER;

    public override void Awake()
    {
        base.Awake();
		cGraphics = Graphics.Instance;
		cSprite = ForceSprite.Instance;
        _CurrentFaceNo = -1;
        CameraBG = new Color(0f, 0f, 0f, 0f);
    }

	public void ChangeSprite(int faceNo)
	{
        // Asking for the face already shown skips both the release and the reload.
        if (faceNo == _CurrentFaceNo)
        {
            return;
        }

		_CurrentFaceNo = faceNo;
        TextureLoader.Release(pCharSpr.pImg[0]);
		SpriteLoader.LoadFace(pCharSpr, _CurrentFaceNo);
	}

	public void SetAlign(int align)
	{
		switch(align)
		{
		// Center leaves the animation number unchanged; only left and right set it.
		case ALIGN_LEFT:
			_AniNo = ANINO_LEFT;
			break;
		case ALIGN_RIGHT:
			_AniNo = ANINO_RIGHT;
			break;
		}
		// Any value is stored as given; Update places every value other than left or right as
		// centered.
		_Align = align;
	}

    void Update()
    {
        if (_Camera == null)
        {
            return;
        }

        // set variables
		int nWidth = Util.GetObjectWidth(pCharSpr, 0);
		int nHeight = Util.GetObjectHeight(pCharSpr, 0);
		int nPosX;
		switch(_Align)
		{
		case ALIGN_RIGHT:
			// Right alignment adds half the leftover width to half the sprite width; for example,
			// a 100-wide face in a 300-wide rect gives 50 + 100 = 150, since the subtraction runs
			// before the shift.
			nPosX = (nWidth >> 1) + ((int)_RawImage.rectTransform.rect.width - nWidth >> 1);
			break;
		case ALIGN_LEFT:
			nPosX = 0;
			break;
		default:
			// Center alignment and any unknown value use half the sprite width; for example, a
			// 100-wide face gives 50.
			nPosX = nWidth >> 1;
			break;
		}
		// Centers the frame vertically within the full image height; for example, a frame 80 high
		// in an image 120 high gives 40 + 20 = 60.
		int nPosY = (nHeight >> 1) + ((pCharSpr.nImgHeight - nHeight) >> 1);

		// Zoom is a percentage of the screen height; for example, a rect 240 high over a 480
		// screen gives 50. Multiplying before dividing keeps the integer result from dropping to
		// zero.
		int nZoom = 100 * (int)_RawImage.rectTransform.rect.height / CONFIG._SCREEN_HEIGHT; 

        // change layer
        RenderManager.RawImageOn(_Camera.Layer);

		cGraphics.Set_ZoomEffect(Defines.ZOOM_SLOW_HALF_TRANS, 0, 0, 0, nZoom, nZoom, 100);
        cSprite.Sprite_drawAni(pCharSpr, null, _AniNo, pFrameInfo, nPosX, nPosY, Defines.TRUE);
		// The zoom is reset right after this draw so that later draws are not scaled.
		cGraphics.ZoomEffect_Init();

        // chagne layer
        RenderManager.RawImageOff();
    }

    void OnDestroy()
    {
        TextureLoader.Release(pCharSpr.pImg[0]);
        pCharSpr = null;
    }
}
