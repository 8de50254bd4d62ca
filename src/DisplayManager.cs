using UnityEngine;

public class DisplayManager
{
    public const int HVGA_MDPI = 160;
    public const int WVGA_HDPI = 240;
    public const int WXGA_XHDPI = 320;

    public const int DISPLAY_TYPE_SMALL = 0;
    public const int DISPLAY_TYPE_NORMAL = 1;
    public const int DISPLAY_TYPE_LARGE = 2;

    public const int DISPLAY_TARGET_GAME_WIDTH = 0;
    public const int DISPLAY_TARGET_GAME_HEIGHT = 1;
    public const int DISPLAY_TARGET_UI_WIDTH = 2;
    public const int DISPLAY_TARGET_UI_HEIGHT = 3;

    public const int GAME_DISPLAY_WIDTH_SIZE = 1100;
    public const int GAME_DISPLAY_HEIGHT_SIZE = 660;
    public const int UI_DISPLAY_WIDTH_SIZE = 800;
    public const int UI_DISPLAY_HEIGHT_SIZE = 480;

    /// <summary>
    /// 계산된 해상도 정보를 사용하여 실제 캔버스의 너비를 설정합니다.
    /// 가로기준
    /// </summary>
    public static float CanvasWidth = 0;
    /// <summary>
    /// 계산된 해상도 정보를 사용하여 실제 캔버스의 높이를 설정합니다.
    /// 가로기준
    /// </summary>
    public static float CanvasHeight;
    /// <summary>
    /// 계산된 캔버스 크기에 기기 해상도와의 스케일 비율을 설정합니다.
    /// </summary>
    public static float CanvasScale;

    private static DisplayManager _instance;
    /// <summary>
    /// DisplayManager의 인스턴스를 반환합니다.
    /// </summary>
    /// <value>The instance.</value>
    public static DisplayManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DisplayManager();
            }
            return _instance;
        }
    }

    public DisplayManager()
    {

    }

    /// <summary>
    /// DisplayManager 객체를 초기화합니다.
    /// </summary>
    public void Initialize()
    {
    }

    public int GetMoveHeight()
    {
        // Aspect ratio times 100 in integer math, so 1280x720 gives 177 and 1024x768 gives 133.
        int nAspect = Screen.width * 100 / Screen.height;
        int nHeight = 0;

        // Anything narrower than 3:2 (150) gets its height cut to reach 3:2 in windowed mode. For
        // example, width 1024 becomes height 682.
        if (nAspect < 150)
        {
            Screen.SetResolution(Screen.width, Screen.width * 100 / 150, false);
        }

        return nHeight >> 1;
    }

    /// <summary>
    /// 기기의 실제 해상도를 전자기기 SDK에 등록된 기준의 해상도 값으로 반환합니다.
    /// </summary>
    /// <returns>기준의 해상도 값</returns>
    /// <param name="nTarget">실제 해상도를 변경하고자 하는 스크린의 타입</param>
    /// <param name="nValue">실제 해상도 값</param>
    public int ScreenToDisplayValue(int nTarget, int nValue)
    {
        int nCurSize = 0;
        int nDisplaySize = 0;

        // nTarget must be one of the four DISPLAY_TARGET constants; any other leaves nDisplaySize
        // at 0 and the division throws.
        switch (nTarget)
        {
            case DISPLAY_TARGET_GAME_WIDTH:
                nCurSize = Screen.width;
                nDisplaySize = GAME_DISPLAY_WIDTH_SIZE;
                break;
            case DISPLAY_TARGET_GAME_HEIGHT:
                nCurSize = Screen.height;
                nDisplaySize = GAME_DISPLAY_HEIGHT_SIZE;
                break;
            case DISPLAY_TARGET_UI_WIDTH:
                nCurSize = Screen.width;
                nDisplaySize = UI_DISPLAY_WIDTH_SIZE;
                break;
            case DISPLAY_TARGET_UI_HEIGHT:
                nCurSize = Screen.height;
                nDisplaySize = UI_DISPLAY_HEIGHT_SIZE;
                break;
        }
        // Multiplying before dividing keeps integer precision, since nValue / nDisplaySize alone
        // would usually truncate to 0.
        return nCurSize * nValue / nDisplaySize;
    }

    /// <summary>
    /// 게임의 가로 세로 비율을 구합니다.
    /// </summary>
    /// <returns>캔버스의 배율</returns>
    /// <param name="nTarget">UI의 가로(DISPLAY_TARGET_UI_WIDTH) 또는 세로(DISPLAY_TARGET_UI_HEIGHT) 중에서 요청할 기준 값</param>
    public float GetUIAspect(int nTarget)
    {
        float fAspect = 0.0f;

        // Every nTarget other than DISPLAY_TARGET_UI_WIDTH is measured against height. A 1920-wide
        // screen gives a width ratio of 2.4.
        if (nTarget == DISPLAY_TARGET_UI_WIDTH)
        {
            fAspect = (float)Screen.width / (float)UI_DISPLAY_WIDTH_SIZE;
        }
        else
        {
            fAspect = (float)Screen.height / (float)UI_DISPLAY_HEIGHT_SIZE;
        }
        return fAspect;
    }
}
