/*
 * Keeps one shared CSprite per selection effect kind: eleven general kinds (0 to 10), six weather
 * kinds (11 to 16) and one slot per flying-dinosaur kind from 17 upward. Initialize sizes the slot
 * array from DataUtil.GetCount(2, 0) and loads sprite data for every slot. Textures are loaded
 * separately and on demand by the Set_Select*Image methods, which skip a slot whose texture is
 * already present. Map_SelectEffect_Load, Weather_SelectEffect_Load and Costume_SelectEffect_Load
 * decide which textures to load, and Map_SelectEffect_AllRelease frees the map and weather ones.
 * Initialize must run before any other member, because pEffectSpr stays null until it does.
 */
using UnityEngine;

//==================================
//=      셀렉트 이펙트 처리클래스            =
//==================================
public class SelectEffect
{
    //-- 이팩트 종류 --
    public const int SELECTSPRITE_KIND_PETCLASS_LEGEND = 0;
    /// <summary>
    /// Kinds 0 to 10 are used directly as indexes into pEffectSpriteId and pEffectImageId, so their
    /// order must match those two arrays entry for entry.
    /// </summary>
    public const int SELECTSPRITE_KIND_PETCLASS_GOD1 = 1;
    public const int SELECTSPRITE_KIND_PETCLASS_GOD2 = 2;
    public const int SELECTSPRITE_KIND_BOSSGATE = 3;
    public const int SELECTSPRITE_KIND_ANCIENT_BOSS = 4;
    public const int SELECTSPRITE_KIND_GUILD = 5;
    public const int SELECTSPRITE_KIND_GROW = 6;
    public const int SELECTSPRITE_KIND_FIREWORK = 7;
    public const int SELECTSPRITE_KIND_BOSS = 8;
    public const int SELECTSPRITE_KIND_TRAP = 9;
    public const int SELECTSPRITE_KIND_GUILDBUFF = 10;
    /// <summary>
    /// Weather kinds 11 to 16 index pWeatherSpriteId and pWeatherImageId after subtracting
    /// SELECTSPRITE_KIND_WEATHER_FOG; for example, rain is 13 - 11 = 2, which selects
    /// "msd_weather_rain".
    /// </summary>
    public const int SELECTSPRITE_KIND_WEATHER_FOG = 11;
    public const int SELECTSPRITE_KIND_WEATHER_WATER = 12;
    public const int SELECTSPRITE_KIND_WEATHER_RAIN = 13;
    public const int SELECTSPRITE_KIND_WEATHER_SNOW = 14;
    public const int SELECTSPRITE_KIND_WEATHER_FIRE = 15;
    public const int SELECTSPRITE_KIND_WEATHER_POISON = 16;

    //-- 날개창 공룡이펙트 추가 (120120) --
    public const int SELECTSPRITE_KIND_WING = 17;

    //-- 이펙트 에니번호 두더지게임 길드 --
    public const int GUILDEFFECT_ANINO_DONATE = 0;
    public const int GUILDEFFECT_ANINO_DANATE_RESULT = 1;

    public const int GUILDEFFECT_ANINO_MAKEREADY_PARTICLE_STAR = 3;
    public const int GUILDEFFECT_ANINO_MAKEREADY_PARTICLE_MOTION = 4;
    public const int GUILDEFFECT_ANINO_MAKEREADY_PARTICLE_HOLE = 5;

    public const int GUILDEFFECT_ANINO_MAKECOMPLETE_PARTICLE = 6;
    public const int GUILDEFFECT_ANINO_MAKECOMPLETE_WING = 7;

    //-- 보스 에니번호 --
    public const int BOSSEFFECT_ANINO_BOSS_DIE = 0;
    public const int BOSSEFFECT_ANINO_BOSS_DIE_LIGHT = 1;			// 변신중 - 광선
    public const int BOSSEFFECT_ANINO_BOSS_DIE_LINE = 2;

    public const int GATEEFFECT_ANINO_PORTAL_OPEN_READY = 1;		

    public const int GROWEFFECT_ANINO_SUCCESS = 0;		

    //==================================

    // 싱글턴 인스턴스
    private static SelectEffect _instance;	// 싱글턴
    // 주요 컴포넌트
    DataUtil cDataInfo;
    // 이팩트 스프라이트
    private static readonly string[] pEffectSpriteId =
    {
        "msd_petgradeeff5",
        "msd_petgradeeff6_0",
        "msd_petgradeeff6_1",
        "msd_pureeff",
        "msd_ancienteff",
        "msd_guildeff",
        "msd_composeeff",
        "msd_fireworkeff",
        "msd_bosseff",
        "msd_trapeff",
        "msd_guildbuffeff"
    };
    // 이팩트 이미지
    private static readonly string[] pEffectImageId =
    {
        "petgradeeff5",
        "petgradeeff6_0",
        "petgradeeff6_1",
        "pureeff",
        "ancienteff",
        "guildeff",
        "composeeff",
        "fireworkeff",
        "bosseff",
        "trapeff",
        "guildbuffeff"
    };
    /// <summary>
    /// Weather sprite names are ordered like kinds 11 to 16, so position 0 belongs to fog and
    /// position 5 to poison.
    /// </summary>
    private static readonly string[] pWeatherSpriteId =
    {
        "msd_weather_fog",
        "msd_weather_water",
        "msd_weather_rain",
        "msd_weather_snow",
        "msd_weather_fire",
        "msd_weather_poison"
    };
    private static readonly string[] pWeatherImageId =
    {
        "weather_fog",
        "weather_water",
        "weather_rain",
        "weather_snow",
        "weather_fire",
        "weather_poison"
    };

    /// <summary>
    /// One slot per kind; the length is 17 plus nWingDataCount, and the slot index is the same
    /// number as the effect kind.
    /// </summary>
    CSprite[] pEffectSpr;	//선택 스프라이트 번호
    /// <summary>
    /// Number of flying-dinosaur kinds, read once in Initialize; wing slots occupy indexes 17
    /// through 16 + nWingDataCount.
    /// </summary>
    int nWingDataCount;

    //==================================
    public SelectEffect()
    {
    }

    //==================================
    // 단일 객체를 가져온다.
    //==================================
    public static SelectEffect Instance
    {
        get
        {
        // Created on first access and shared afterwards; the constructor does nothing, so the
        // instance is unusable until Initialize runs.
        if (_instance == null) {
       		_instance = new SelectEffect();
       	}
            return _instance;

        }
    }
    //==================================

    public void Initialize()
    {
        // 비행공룡 종류만큼
        nWingDataCount = DataUtil.GetCount(2,0);		// 비행공룡종류
		// For example, if DataUtil.GetCount returns 4, there are 21 slots, and indexes 17 to 20
		// are the wing effects.
		int nWingSprCount = SELECTSPRITE_KIND_WING + nWingDataCount;	
		pEffectSpr = new CSprite[nWingSprCount];
        
        // Every slot gets a CSprite before any loading starts, so each later index into pEffectSpr
        // finds an object.
        for(int i=0; i<nWingSprCount; i++)		// 일단 비행공룡 종류만큼
        {
            // 이펙트 스프라이트 선언
            pEffectSpr[i] = new CSprite();
        }
        
        for(int i=0; i<nWingSprCount; i++)		// 일단 비행공룡 종류만큼
        {
			// Loads only the sprite definition for each slot; no texture is loaded here, which is
			// why the Set_Select*Image methods load textures later.
			Set_SelectSprite(i);
        }

    }
    //==================================
    public void Set_SelectSprite(int nIndex)
    {

        // 비행공룡 스프라이트 지연호출
        if (nIndex >= SELECTSPRITE_KIND_WING)
        {
            // 비행 스프라이트 로딩
            SpriteLoader.LoadSprite(pEffectSpr[nIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "msd_wingeff_" + string.Format("{0:D3}", (nIndex - SELECTSPRITE_KIND_WING)), null);
        }
        // 일반 이펙트 로딩
        else if (nIndex < SELECTSPRITE_KIND_WEATHER_FOG)
        {
            // Indexes 0 to 10 use the name at the same position. Indexes at or above
            // SELECTSPRITE_KIND_WING were handled above with a name built from the zero-padded
            // offset, so index 18 loads "msd_wingeff_001".
            SpriteLoader.LoadSprite(pEffectSpr[nIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), pEffectSpriteId[nIndex], null);
        }
        
        // 날씨 이펙트 로딩	
        else
        {
            // Indexes 11 to 16 remain here, and the offset turns them into positions 0 to 5 of the
            // weather table.
            SpriteLoader.LoadSprite(pEffectSpr[nIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), pWeatherSpriteId[nIndex - SELECTSPRITE_KIND_WEATHER_FOG], null);	//(날씨번호 - 11)
        }
        

    }
    //==================================
    public void Set_SelectImage(int nIndex)
    {
    	// Loads the texture of the slot's first image only when it is missing, so repeated calls
    	// for an already loaded kind do nothing.
    	CImage cImage = pEffectSpr[nIndex].pImg[0];

        if (cImage.texture == null)
        {
            // Reads the image name at the same index as the kind, so this method is meant for
            // kinds 0 to 10.
            TextureLoader.Load(cImage, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), pEffectImageId[nIndex]);
        }
        

    }

    //================================== 
    // Weather 로딩(날씨번호 인덱스로)
    public void Set_SelectWeatherImage(int nIndex)
    {
        // Takes the effect kind (11 to 16), not the weather number 1 to 6 that
        // Weather_SelectEffect_Load receives.
        CImage cImage = pEffectSpr[nIndex].pImg[0];

        if (cImage.texture == null)
        {
            // The same offset as the sprite table, so fog (11) loads "weather_fog".
            TextureLoader.Load(cImage, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), pWeatherImageId[nIndex - SELECTSPRITE_KIND_WEATHER_FOG]);
        }
        
    }
    //==================================

    // 120120 - 날개창 비행공룡 이펙트
    // nIndex : 비행공룡 종류 + SELECTSPRITE_KIND_WING
    public void Set_SelectWingImage(int nIndex)
    {
        // The caller passes SELECTSPRITE_KIND_WING plus the dinosaur kind, so kind 0 is index 17.
        CImage cImage = pEffectSpr[nIndex].pImg[0];

        if (cImage.texture == null)
        {
            // The three-digit offset pairs the texture with its sprite; index 17 loads
            // "wingeff_000" and index 20 loads "wingeff_003".
            TextureLoader.Load(cImage, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), "wingeff_" + string.Format("{0:D3}", (nIndex - SELECTSPRITE_KIND_WING)));
        }
        
    }

    public CSprite Get_SelectSprite(int nIndex)
    {
        // Returns the shared slot object itself. The index must be below 17 + nWingDataCount.
        return pEffectSpr[nIndex];
    }

    //==========================
    // 맵으로 이펙트 로드
    //==========================
    public void Map_SelectEffect_Load(int nMap)
    {
        // 이미지
        int nSelectType = DataUtil.GetInfo(8, 0, nMap, 2);		
            // 안시엔트 (Ancient) 몬스터셀렉트이펙트 담기
            if (nSelectType == 8)
            {
                // The value returned by DataUtil.GetInfo(8, 0, nMap, 2) selects the effect: 8
                // loads ancient boss, 9 loads boss, 10 loads boss gate and 6 loads guild. Any
                // other value loads nothing.
                Set_SelectImage(SELECTSPRITE_KIND_ANCIENT_BOSS);
                    
            }		
            // 보스 몬스터셀렉트이펙트 담기
            else if(nSelectType == 9) 
            {
                Set_SelectImage(SELECTSPRITE_KIND_BOSS);
                    
            }
            // 보스관문 몬스터셀렉트이펙트 담기
            else if (nSelectType == 10)
            {
                Set_SelectImage(SELECTSPRITE_KIND_BOSSGATE);
                    
            }
            // 길드 몬스터셀렉트이펙트 담기
            else if (nSelectType == 6)
            {
                Set_SelectImage(SELECTSPRITE_KIND_GUILD);
                
            }//end else
    }
    //==========================
    // 우주복 로딩
    //==========================
    public void Costume_SelectEffect_Load()
    {
        // Loads every wing texture; for example, with 4 kinds it covers indexes 17, 18, 19 and 20.
        for (int i = 0; i < nWingDataCount; i++)
        {
            Set_SelectWingImage(SELECTSPRITE_KIND_WING + i);		
        }
    }
    //==========================
    // 날씨로 이펙트 로드
    //==========================
    public void Weather_SelectEffect_Load(int nWeather)//날씨 번호
    {
    	// Weather numbers 1 to 6 map to kinds 11 to 16; any other number, including 0, loads
    	// nothing.
    	switch (nWeather)
    	{
	    	case 1: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_FOG); break;
	    	case 2: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_WATER); break;
	    	case 3: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_RAIN); break;
	    	case 4: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_SNOW); break;
	    	case 5: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_FIRE); break;
	    	case 6: Set_SelectWeatherImage(SELECTSPRITE_KIND_WEATHER_POISON); break;
    	}
    }
    //==========================
    // 맵으로 이펙트 해제
    //==========================
    public void Map_SelectEffect_AllRelease()
    {
        // Releases the boss gate, ancient boss, guild, boss and trap textures. The pet class,
        // grow, firework, guild buff and wing textures stay loaded.
        SelectImage_Release(SELECTSPRITE_KIND_BOSSGATE);
        SelectImage_Release(SELECTSPRITE_KIND_ANCIENT_BOSS);
        SelectImage_Release(SELECTSPRITE_KIND_GUILD);
        SelectImage_Release(SELECTSPRITE_KIND_BOSS);
        SelectImage_Release(SELECTSPRITE_KIND_TRAP);

        // Every weather texture is released whichever one was loaded, so a map change clears them
        // all.
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_FOG);
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_WATER);
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_RAIN);
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_SNOW);
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_FIRE);
        SelectImage_Release(SELECTSPRITE_KIND_WEATHER_POISON);
    }//==========================
    /// <summary>
    /// Frees the texture of a single general or weather slot, or of every wing slot, depending on
    /// the index.
    /// </summary>
    public void SelectImage_Release(int nIndex)
    {
        // 비행세팅 체크 + 이미지 누수방지
        if (nIndex >= SELECTSPRITE_KIND_WING)
        {
            // At or above SELECTSPRITE_KIND_WING it frees nWingDataCount consecutive slots
            // starting at nIndex, so passing SELECTSPRITE_KIND_WING itself frees all wing textures
            // (17 to 20 for 4 kinds).
            for (int i = 0; i < nWingDataCount; i++)
            {
                TextureLoader.Release(pEffectSpr[nIndex + i].pImg[0]);
            }
        }// 일반 종류용
        else
        {
            // Below 17, only the first image of that one slot is released.
            TextureLoader.Release(pEffectSpr[nIndex].pImg[0]);
        }
        
    }

    //==================================
}
