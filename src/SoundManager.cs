/*
 * Plays background music and sound effects from a pool of clips loaded by number, and drives the
 * device vibration. Awake adds a listener and two AudioSources, one looping for music and one for
 * effects. LoadSound must fill the pool before Sound_Play can find any clip. OnProcess is expected
 * once per tick: it counts down the effect delay and the vibration cooldown that Sound_Play and
 * SetVibrate set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager> {
    public const int MAX_SOUND_COUNT            = 122;
    public const int MAX_SOUNDPOOL_COUNT        = 5;

    public const int BGM_SOUND_NONE             = 0;
    public const int BGM_SOUND_TITLE            = 14;

    public const int SOUND_NONE                 = -1;
    public const int SOUND_BOOK_SCROLL          = 0;

    public const int SOUND_HERO_ATTACK          = 1;
    public const int SOUND_MONSTER_SHOT         = 11;

    public const int SOUND_HERO_SHOT            = 21;
    public const int SOUND_SKILL_DASH           = 31;
    public const int SOUND_SKILL_ACTIVE         = 32;

    public const int SOUND_SKILL_HEAL           = 58;
    public const int SOUND_HERO_DIE             = 92;

    public const int SOUND_HERO_REVIVE          = 93;
    public const int SOUND_HERO_LEVELUP         = 94;

    public const int SOUND_USE_POTION           = 95;
    public const int SOUND_ITEM_EQUIP           = 96;

    public const int SOUND_MENU_CLICK           = 97;
    public const int SOUND_POPUP_OPEN           = 98;
    public const int SOUND_MENU_CLOSE           = 99;

    public const int SOUND_BOSSGATE_OPEN        = 100;
    public const int SOUND_TAMING               = 101;
    public const int SOUND_GIVE_RESULT          = 102;
    public const int SOUND_WARP                 = 103;

    public const int SOUND_ITEM_GROW_NORMAL     = 104;
    public const int SOUND_MAGIC_STONE          = 105;
    public const int SOUND_MAGIC_EQUIP          = 106;

    public const int SOUND_ITEM_COMPOSE         = 107;
    public const int SOUND_ITEM_BUY             = 108;
    public const int SOUND_ITEM_SELL            = 109;

    public const int SOUND_PET_ENCHANT_SUCCESS  = 110;
    public const int SOUND_PET_ENCHANT_FAIL     = 111;

    public const int SOUND_BABY_CRY             = 112;
    public const int SOUND_VIBRATION            = 113;

    public const int SOUND_DESTRUCTION          = 114;
    public const int SOUND_QUEST_REG            = 115;
    public const int SOUND_CONGRATULATION       = 116;
    public const int SOUND_PVP_WIN              = 117;
    public const int SOUND_PVP_LOSE             = 118;

    public const int SOUND_EXPLOSION            = 119;
    public const int SOUND_TREASURE             = 120;
    public const int SOUND_ITEM_GROW_LAST       = 121;

    private AudioSource BgmSound;
    private AudioSource FxSound;
    /// <summary>
    /// Clips keyed by sound number; numbers whose resource is missing have no entry.
    /// </summary>
    private Dictionary<int, AudioClip>	pSoundPool = new Dictionary<int,AudioClip>();

    private int			nCurBgmSnd;
    private int			nLoading;
    /// <summary>
    /// Ticks left before another delayed effect may play; it drops below zero when idle.
    /// </summary>
    private int			nSound;
    private int			nCurVibTime;

    private Map			cMap;
    private CSBInfo		sb;
    public SoundManager()
    {
    }

    void Awake()
	{
        cMap		 = Map.Instance;
        sb			 = CSBInfo.Instance;
		nCurBgmSnd	 = 0;
		nCurVibTime	 = 0;
		_SoundLoadInit();
	}

	private void _SoundLoadInit()
    {
        gameObject.AddComponent<AudioListener>();
        BgmSound	 = gameObject.AddComponent<AudioSource>();
        BgmSound.loop= true;
        FxSound		 = gameObject.AddComponent<AudioSource>();
        nLoading	 = 0;
    }
	
	/// <summary>
	/// Coroutine that yields once per clip so a loading screen can poll GetSoundLoad, which climbs
	/// to 122. Number 7 loads "res/sound/snd_007", and missing clips are still counted.
	/// </summary>
	public IEnumerator LoadSound() 
	{
        nLoading = 0;
        pSoundPool.Clear();
        for( int i = 0; i < MAX_SOUND_COUNT; i++ )
        {
            AudioClip clip	 = Resources.Load<AudioClip>(string.Format("res/sound/snd_{0:D3}", i));
            if( null != clip )
                pSoundPool.Add(i, clip);
            nLoading++;
            yield return GameGlobal.EndFrame;
        }
	}

    public int GetSoundLoad()
    {
        return nLoading;
    }
	
	public void OnProcess()
	{
        nSound--;
        nCurVibTime--;
    }
	
	public void Bgm_Play(int nBgm)
	{
        if (null == BgmSound)
            return;

        // Option value 1 means music is off; asking for the track already playing does nothing, so
        // it is not restarted.
        if (OptionManager.GetOption( OptionManager.OPTION_BGM_SOUND ) == 1 || nBgm == nCurBgmSnd )
			return;

		Sound_Stop();

        // Only the title track comes from Resources; every other track is loaded from the sound
        // asset bundle.
        if (nBgm == BGM_SOUND_TITLE)
            BgmSound.clip	= Resources.Load<AudioClip>(string.Format("res/sound/bgm_{0:D3}", nBgm)); 
        else
            SoundLoader.Load(BgmSound, AssetBundles.Bundles.Name (AssetBundles.Bundles.TYPE.SOUND), string.Format ("bgm_{0:D3}", nBgm));
        BgmSound.Play();
		
		// Recorded after playing; Sound_Stop resets it to 0 so the same track can start again.
		nCurBgmSnd	= nBgm;
	}
	
	public void Bgm_Play()
	{
		if( cMap.m_nCurMap >= 0 )
		{
			// Column 5 of the current map's record gives its track; a negative map index plays
			// nothing.
			int nBgm	= DataUtil.GetInfo( (int)DataUtil.DataKind.DATA_MAP, 0, cMap.m_nCurMap, 5 );
			
			Bgm_Play(nBgm );
		}
	}

    public void Sound_Play(int nSnd, bool bDelay)
	{
		// Delayed requests are dropped while the counter is above zero; undelayed ones ignore it
		// but still reset it.
		if( OptionManager.GetOption( OptionManager.OPTION_EFFECT_SOUND ) == 1 || (bDelay == true && nSound > 0) )
			return;
		
        AudioClip sound = null;
        pSoundPool.TryGetValue(nSnd, out sound);
		if( sound == null )
			return;

        FxSound.PlayOneShot(sound);
		
		// A delayed play blocks further delayed plays until OnProcess has run three times (3, 2,
		// 1, 0).
		if( bDelay == true )
			nSound = 3;
		else
			nSound = 1;
	}
	
	public void Sound_Pause()
	{
        BgmSound.Pause();
	}
	
	public void Sound_Resume()
	{
        BgmSound.Play();
	}
	
	public void Sound_Stop()
	{
        BgmSound.Stop();
		nCurBgmSnd	= 0;
	}
	
	public void SetVibrate()
	{
		// Vibration is skipped when turned off in options or while the 30-tick cooldown set below
		// is still running.
		if( OptionManager.GetOption( OptionManager.OPTION_VIBRATION ) == 1 || nCurVibTime > 0 )
			return;
		
		nCurVibTime	= 30;
		Handheld.Vibrate();
	}

}
