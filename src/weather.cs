/*
 * Runs a map's weather. Weather_Setting reads the weather kind for a map, loads its sprite and
 * seeds either 10 drifting fog banks or 100 spawn timers. Each Weather_Proc call advances these:
 * fog banks slide sideways and respawn once past an edge, while other kinds spawn a one-shot
 * effect when a timer runs out. WeatherEffect_Proc then moves live effects in the shared 100-slot
 * CEffect pool and frees finished one-shot effects, and Weather_Draw renders layer-4 effects
 * relative to a screen origin. Initialize must run before Weather_Setting, which uses cMap and
 * cSelectEffect.
 */
using UnityEngine;

public class Weather
{
    public const int MAX_WEATHERINFO_COUNT = 100;
    public const int MAX_FOGINFO_COUNT = 10;

    public const int MAP_WEATHER_CLEAR = 0;
    public const int MAP_WEATHER_FOG = 1;
    public const int MAP_WEATHER_WATER = 2;
    public const int MAP_WEATHER_RAIN = 3;
    public const int MAP_WEATHER_SNOW = 4;
    public const int MAP_WEATHER_FIRE = 5;
	public const int MAP_WEATHER_POISONFOG = 6;
	public const int MAP_WEATHER_NIGHT = 7;

    private static Weather _instance;

    private Map cMap;
    private Util cUtil;
    private ForceSprite cSprite;
    private SelectEffect cSelectEffect;
    private int nWeather;

    /// <summary>
    /// Shared effect pool: fog bank i always writes slot i, while spawned particles take the first
    /// free slot.
    /// </summary>
    public CEffect[] m_pWeatherEffect = new CEffect[MAX_WEATHERINFO_COUNT];
    /// <summary>
    /// One spawn timer per grid cell index, counted down by Weather_Proc(int).
    /// </summary>
    public CWeatherInfo[] m_pWeatherInfo = new CWeatherInfo[MAX_WEATHERINFO_COUNT];
    public CFogInfo[] m_pFogInfo = new CFogInfo[MAX_FOGINFO_COUNT];

    private CSprite pWeatherSpr = new CSprite();
    private CPoint ptEffect = new CPoint();

    #region Singleton
    private Weather()
    {
        for (int j = 0; j < MAX_WEATHERINFO_COUNT; ++j) m_pWeatherEffect[j] = new CEffect();
        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i) m_pWeatherInfo[i] = new CWeatherInfo();
        for (int k = 0; k < MAX_FOGINFO_COUNT; ++k) m_pFogInfo[k] = new CFogInfo();
    }

    public static Weather Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Weather();
            }
            return _instance;
        }
    }
    #endregion

    public void Initialize()
    {
        cMap = Map.Instance; cUtil = Util.Instance; cSprite = ForceSprite.Instance; cSelectEffect = SelectEffect.Instance;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Weather_Init()
    {
        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i) Set_WeatherEffect_Reset(m_pWeatherEffect[i]);
    }

    public void Weather_Setting(int nMap)
    {
        nWeather = DataUtil.GetInfo(8, 0, nMap, 1);
        // All effects are reset before the clear check, so moving to a clear map removes effects
        // left from the previous map.
        Weather_Init();

        if (nWeather == MAP_WEATHER_CLEAR)
        {
            return;
        }

        cSelectEffect.Weather_SelectEffect_Load(nWeather);
        // The sprite slot is 11 + nWeather - 1: fog (1) uses 11, snow (4) uses 14.
        pWeatherSpr = cSelectEffect.Get_SelectSprite(11+nWeather-1);

        if (nWeather == MAP_WEATHER_FOG || nWeather == MAP_WEATHER_POISONFOG)
        {
            for (int i = 0; i < MAX_FOGINFO_COUNT; ++i)
            {
                FogInfo_Init(i, true);
                FogInfo_SetPos(i);
            }
        }
        else if (nWeather != MAP_WEATHER_CLEAR)
        {
            for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i) WeatherInfo_Init(i, true);
        }
    }

    /// <summary>
    /// 눈 정보 초기화
    /// </summary>
    /// <param name="nIndex"></param>
    /// <param name="bInit"></param>
    public void WeatherInfo_Init(int nIndex, bool bInit)
    {
        CWeatherInfo pWeatherInfo = m_pWeatherInfo[nIndex];

        if (bInit)
        {
            // Each timer randomly gets a long window (80–130) or a short one (30–60).
            int nRand = Util.Rand(0, 1);

            if (nRand == 0)
            {
                pWeatherInfo.nMinTime = 80;
                pWeatherInfo.nMaxTime = 130;
            }
            else
            {
                pWeatherInfo.nMinTime = 30;
                pWeatherInfo.nMaxTime = 60;
            }

            // The first countdown is drawn from 0 to max − min, which staggers the first spawns;
            // later resets below draw from min to max.
            pWeatherInfo.nTime = Util.Rand(0, pWeatherInfo.nMaxTime - pWeatherInfo.nMinTime);
        }
        else pWeatherInfo.nTime = Util.Rand(pWeatherInfo.nMinTime, pWeatherInfo.nMaxTime);
    }

    public void FogInfo_Init(int nIndex, bool bInit)
    {
        CFogInfo pFogInfo = m_pFogInfo[nIndex];
        // The random value, drawn with 99 as its upper bound, chooses the direction: below 50
        // drifts right by 1–3 per tick, otherwise left.
        int nRand = Util.Rand(0, MAX_WEATHERINFO_COUNT - 1);

        //setPosition
        if (nRand < 50)
        {
            pFogInfo.nMoveX = Util.Rand(1, 3);
            // At setup a bank starts anywhere across the map; on respawn it starts 400 pixels
            // beyond the edge it moves away from, so a right-moving bank starts at x = -400.
            if (bInit) pFogInfo.ptPos.x = Util.Rand(0, cMap.m_pMapInfo.nWidth);
            else pFogInfo.ptPos.x = -400;
        }
        else
        {
            pFogInfo.nMoveX = -Util.Rand(1, 3);
            if (bInit) pFogInfo.ptPos.x = Util.Rand(0, cMap.m_pMapInfo.nWidth);
            else pFogInfo.ptPos.x = cMap.m_pMapInfo.nWidth + 400;
        }

        // y lies between 300 and the map height minus 100.
        pFogInfo.ptPos.y = Util.Rand(300, cMap.m_pMapInfo.nHeight - MAX_WEATHERINFO_COUNT);
    }

    public void WeatherInfo_SetPos(int nWeather, int nIndex)
    {
        if (nWeather == MAP_WEATHER_WATER) WaterInfo_SetPos(nIndex);
        else if (nWeather == MAP_WEATHER_RAIN) RainInfo_SetPos(nIndex);
        else if (nWeather == MAP_WEATHER_SNOW) SnowInfo_SetPos(nIndex);
        else if (nWeather == MAP_WEATHER_FIRE) FireInfo_SetPos(nIndex);
    }

    public void RainInfo_SetPos(int nIndex)
    {
        // The map is split into cells 6 tiles square, nXCount per row; index i goes to column i %
        // nXCount and row i / nXCount, with a random offset in the first 5 tiles of the cell. A
        // map 60 tiles wide gives nXCount 10, so index 23 goes to column 3, row 2. Maps narrower
        // than 6 tiles make nXCount 0 and the modulo throws DivideByZeroException.
        int nXCount = cMap.m_pMapInfo.nWidth / EG.TILE_WIDTH / 6;

        int x = nIndex % nXCount;
        int y = nIndex / nXCount;

        ptEffect.x = x * EG.TILE_WIDTH * 6 + Util.Rand(0, EG.TILE_WIDTH * 5);
        ptEffect.y = y * EG.TILE_HEIGHT * 6 + Util.Rand(0, EG.TILE_HEIGHT * 5);
        // Rain picks animation 0 or 1 and restarts the timer with a min–max countdown.
        Set_WeatherEffect(pWeatherSpr, 4, Util.Rand(0, 1), ptEffect, 0);

        WeatherInfo_Init(nIndex, false);
    }

    public void FogInfo_SetPos(int nIndex)
    {
        CFogInfo pFogInfo = m_pFogInfo[nIndex];

        // Fog bank i always owns effect slot i; normal fog picks a random animation, other fog
        // kinds use animation 0.
        if (nWeather == MAP_WEATHER_FOG) Set_FogEffect(pWeatherSpr, 4, Util.Rand(0, 1), pFogInfo.ptPos, 1, pFogInfo.nMoveX, 0, nIndex);
        else Set_FogEffect(pWeatherSpr, 4, 0, pFogInfo.ptPos, 1, pFogInfo.nMoveX, 0, nIndex);
    }

    public void SnowInfo_SetPos(int nIndex)
    {
        int nXCount = cMap.m_pMapInfo.nWidth / EG.TILE_WIDTH / 6;

        int x = nIndex % nXCount;
        int y = nIndex / nXCount;

        ptEffect.x = x * EG.TILE_WIDTH * 6 + Util.Rand(0, EG.TILE_WIDTH * 5);
        ptEffect.y = y * EG.TILE_HEIGHT * 6 + Util.Rand(0, EG.TILE_HEIGHT * 5);
        // Snow always uses animation 0.
        Set_WeatherEffect(pWeatherSpr, 4, 0, ptEffect, 0);

        WeatherInfo_Init(nIndex, false);
    }

    public void WaterInfo_SetPos(int nIndex)
    {
        int nXCount = cMap.m_pMapInfo.nWidth / EG.TILE_WIDTH / 6;

        int x = nIndex % nXCount;
        int y = nIndex / nXCount;

        ptEffect.x = x * EG.TILE_WIDTH * 6 + Util.Rand(0, EG.TILE_WIDTH * 5);
        ptEffect.y = y * EG.TILE_HEIGHT * 6 + Util.Rand(0, EG.TILE_HEIGHT * 5);
        // Water and fire choose among animations 0 to 2.
        Set_WeatherEffect(pWeatherSpr, 4, Util.Rand(0, 2), ptEffect, 0);

        WeatherInfo_Init(nIndex, false);
    }

    public void FireInfo_SetPos(int nIndex)
    {
        int nXCount = cMap.m_pMapInfo.nWidth / EG.TILE_WIDTH / 6;

        int x = nIndex % nXCount;
        int y = nIndex / nXCount;

        ptEffect.x = x * EG.TILE_WIDTH * 6 + Util.Rand(0, EG.TILE_WIDTH * 5);
        ptEffect.y = y * EG.TILE_HEIGHT * 6 + Util.Rand(0, EG.TILE_HEIGHT * 5);
        Set_WeatherEffect(pWeatherSpr, 4, Util.Rand(0, 2), ptEffect, 0);

        WeatherInfo_Init(nIndex, false);
    }

    public void Set_WeatherEffect(CSprite pSpr, int nLayer, int nAniNo, CPoint pt, int nRepeat)
    {
        // The spawn is skipped when the sprite has fewer than nAniNo + 1 animations, and it is
        // dropped if all 100 slots are busy.
        if (pSpr.nAni < nAniNo + 1) return;

        int nAniCnt = pSpr.pSprAni[nAniNo].nCnt;

        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i)
        {
            CEffect pSkill = m_pWeatherEffect[i];
            if (pSkill.bEffect) continue;

            pSkill.pSpr = pSpr;
            pSkill.nCode = 0;
            pSkill.nIndex = -1;
            pSkill.nLayer = nLayer;
            pSkill.nAniNo = nAniNo;
            pSkill.nAniCnt = nAniCnt;
            Util.FrameInfo_Init(pSkill.pFrameInfo);
            Util.SetPoint(pSkill.ptPos, pt.x, pt.y);
            Util.SetPoint(pSkill.ptMove, 0, 0);
            // Particles are spawned with nRepeat 0, so WeatherEffect_Proc frees them after one
            // pass through the animation.
            pSkill.nRepeat = nRepeat;
            pSkill.nStopFrame = -1;
            pSkill.bEffect = true;

            break;
        }
    }

    public void Set_FogEffect(CSprite pSpr, int nLayer, int nAniNo, CPoint pt, int nRepeat, int nMoveX, int nMoveY, int nIndex)
    {
        if (pSpr.nAni < nAniNo + 1) return;

        int nAniCnt = pSpr.pSprAni[nAniNo].nCnt;

        // The slot is overwritten whether or not it is active, which is how a respawned fog bank
        // replaces its old effect.
        CEffect pSkill = m_pWeatherEffect[nIndex];
        pSkill.pSpr = pSpr;
        pSkill.nCode = 0;
        pSkill.nIndex = -1;
        pSkill.nLayer = nLayer;
        pSkill.nAniNo = nAniNo;
        pSkill.nAniCnt = nAniCnt;
        Util.FrameInfo_Init(pSkill.pFrameInfo);
        Util.SetPoint(pSkill.ptPos, pt.x, pt.y);
        // The effect moves by itself each tick; since it starts at the bank's position and moves
        // by the same nMoveX as Fog_Proc, both stay in step.
        Util.SetPoint(pSkill.ptMove, nMoveX, nMoveY);
        // Fog uses nRepeat 1, so WeatherEffect_Proc never frees it; only a respawn or Weather_Init
        // replaces it.
        pSkill.nRepeat = nRepeat;
        pSkill.nStopFrame = -1;
        pSkill.bEffect = true;
    }

    public void Set_WeatherEffect_Reset(CEffect pEffect)
    {
        pEffect.pSpr = null;
        pEffect.nCode = 0;
        pEffect.nIndex = -1;
        pEffect.nLayer = 0;
        Util.SetPoint(pEffect.ptPos, 0, 0);
        Util.SetPoint(pEffect.ptMove, 0, 0);
        pEffect.nAniNo = 0;
        pEffect.nAniCnt = 0;
        Util.SetFrameInfo(pEffect.pFrameInfo, -1);
        pEffect.bEffect = false;
        pEffect.nRepeat = 0;
        pEffect.nStopFrame = -1;
    }

    //-----------------------------------------------------//

    public void Weather_Proc()
    {
        // Weather state is advanced first, then all live effects are moved and finished ones
        // freed.
        if (nWeather == MAP_WEATHER_FOG || 
			nWeather == MAP_WEATHER_POISONFOG) Fog_Proc();
        else if (nWeather != MAP_WEATHER_CLEAR) Weather_Proc(nWeather);

        WeatherEffect_Proc();
    }

    public void Weather_Proc(int nWeather)
    {
        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i)
        {
            CWeatherInfo pWeatherInfo = m_pWeatherInfo[i];

            // A timer that drops below 0 spawns an effect for its cell, and the spawn resets the
            // timer.
            if (--pWeatherInfo.nTime < 0) WeatherInfo_SetPos(nWeather, i);
        }
    }

    public void WeatherEffect_Proc()
    {
        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i)
        {
            CEffect pSkill = m_pWeatherEffect[i];
            if (!pSkill.bEffect) continue;

            pSkill.ptPos.x += pSkill.ptMove.x;
            pSkill.ptPos.y += pSkill.ptMove.y;
            // A one-shot effect is freed once its frame counter passes the last frame, nAniCnt -
            // 1.
            if (pSkill.nRepeat == 0 && pSkill.pFrameInfo.nAniFrame > pSkill.nAniCnt - 1) Set_WeatherEffect_Reset(pSkill);
        }
    }

    public void Fog_Proc()
    {
        for (int i = 0; i < MAX_FOGINFO_COUNT; ++i)
        {
            CFogInfo pFogInfo = m_pFogInfo[i];
            pFogInfo.ptPos.x += pFogInfo.nMoveX;

            // A bank more than 400 pixels past either map edge gets a new direction and position
            // and rewrites its effect slot.
            if (pFogInfo.ptPos.x < -400 || pFogInfo.ptPos.x > cMap.m_pMapInfo.nWidth + 400)
            {
                FogInfo_Init(i, false);
                FogInfo_SetPos(i);
            }
        }
    }

    public void Weather_Draw(CPoint ptScreenStart)
    {
        for (int i = 0; i < MAX_WEATHERINFO_COUNT; ++i)
        {
            CEffect pSkill = m_pWeatherEffect[i];

            // Only layer 4 is drawn, and every weather effect is created on layer 4.
            if (!pSkill.bEffect || pSkill.nLayer != 4) continue;

            int nPosX = pSkill.ptPos.x - ptScreenStart.x;
            int nPosY = pSkill.ptPos.y - ptScreenStart.y;

            cSprite.Sprite_drawAni(pSkill.pSpr, null, pSkill.nAniNo, pSkill.pFrameInfo, nPosX, nPosY, pSkill.nRepeat);
        }
    }
}
