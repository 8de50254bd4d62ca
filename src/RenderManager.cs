/*
 * Static render state: the camera chosen for raw-image rendering, whether it targets the screen,
 * and a counter that Rendering increments.
 */
using UnityEngine;

public class RenderManager
{
	public static int CAMERA_NO { get; private set; }
	public static int RENDER_IDX { get; private set; }
	public static bool RENDER_SCREEN { get; private set; }

	public const int MAIN_CAMERA = 0;
	public const int RAW_CAMERA = 1;

	static public void Initialize()
	{
		CAMERA_NO = MAIN_CAMERA;
		RENDER_IDX = 0;
	}

	static public void RawImageOn( int layer, bool IsScreen = false )
	{
		CAMERA_NO = layer;
		RENDER_SCREEN = IsScreen;
	}

	static public void RawImageOff()
	{
		CAMERA_NO = MAIN_CAMERA;
		RENDER_SCREEN = false;
	}

	static public void Rendering()
	{
		RENDER_IDX++;
	}

    /// <summary>
    /// Returns true only when a non-main camera is selected and screen mode is off.
    /// </summary>
    static public bool IsNormalRawImage()
    {
        if (CAMERA_NO == MAIN_CAMERA)
            return false;

        if (RENDER_SCREEN == true)
            return false;

        return true;
    }
}
