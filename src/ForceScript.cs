public class ForceScript
{
	/// <summary>
	/// Playback modes: PLAY lets OnProcess keep decoding records within one frame, STOP ends that
	/// frame's decoding until a timer, touch or talk skip sets PLAY again, and NONE is the value
	/// Initialize sets before any script opens.
	/// </summary>
	public const int SCRIPT_MODE_NONE = 0;
	public const int SCRIPT_MODE_PLAY = 1;
	public const int SCRIPT_MODE_STOP = 2;

	/// <summary>
	/// Length of a fade in frames: a fade-in counts nFadeFrame down from 25 and a fade-out counts
	/// it up to 25, and that count is what FadeModule receives as its alpha value.
	/// </summary>
	public const int SCRIPT_FADEFRAME = 25;

	/// <summary>
	/// Selects the asset family in Script_Load: MAP reads scp_m_ files and NPC reads scp_n_ files;
	/// any other value leaves pData null, so the scan finds nothing.
	/// </summary>
	public const int SCRIPT_TYPE_NONE = 0;
	public const int SCRIPT_TYPE_MAP = 1;
	public const int SCRIPT_TYPE_NPC = 2;

	/// <summary>
	/// Values stored per quest in m_nScriptState and compared with EVENT_START operands. START is
	/// what Script_StateInit sets; END_READY makes Script_Event_Start advance the quest;
	/// END_NETWORK is what that event then queues, and during the scan it turns on talk capture;
	/// END makes Script_Start ignore the block.
	/// </summary>
	public const int SCRIPT_STATE_START = 0;
	public const int SCRIPT_STATE_END_READY = 5;
	public const int SCRIPT_STATE_END_NETWORK = 10;
	public const int SCRIPT_STATE_END = 100;
	
	/// <summary>
	/// Opcodes, each the first 4-byte int of a record; OnProcess dispatches on them and
	/// Script_OpenCheck uses them to walk the data.
	/// </summary>
	public const int SCRIPT_NONE = -1;
	public const int SCRIPT_START = 0;
	public const int SCRIPT_END = 1;
	public const int SCRIPT_EVENT_START = 2;
	public const int SCRIPT_EVEVT_END = 3;
	public const int SCRIPT_EVEVT_STATE = 4;
	public const int SCRIPT_CHECK = 5;
	public const int SCRIPT_COMPLETE = 6;
	public const int SCRIPT_LOADMAP = 7;
	public const int SCRIPT_MOVEMAP = 8;
	public const int SCRIPT_LOAD_OBJECT = 9;
	public const int SCRIPT_LOAD_SPECIAL = 10;
	public const int SCRIPT_LOAD_EFFECT	= 11;
	public const int SCRIPT_DRAW_EFFECT	= 12;
	public const int SCRIPT_DRAW_EFFECT2 = 13;
	public const int SCRIPT_DEL_EFFECT	= 14;
	public const int SCRIPT_DEL_OBJECT	= 15;
	public const int SCRIPT_SKILL_OBJECT = 16;
	public const int SCRIPT_ACTION_OBJECT = 17;
	public const int SCRIPT_MOVE_OBJECT	= 18;
	public const int SCRIPT_TURN_OBJECT	= 19;
	public const int SCRIPT_TELEPORT	= 20;
	public const int SCRIPT_TALK = 21;
	public const int SCRIPT_DELAY		= 22;
	public const int SCRIPT_NOTICE		= 23;
	public const int SCRIPT_VIB			= 24;
	public const int SCRIPT_SOUND_START	= 25;
	public const int SCRIPT_SOUND_STOP	= 26;
	public const int SCRIPT_GIVE_EXP = 27;
	public const int SCRIPT_GIVE_GOLD	= 28;
	public const int SCRIPT_GIVE_ITEM = 29;
	public const int SCRIPT_DEL_ITEM = 30;
	public const int SCRIPT_GOGAME		= 31;
	public const int SCRIPT_FADEIN		= 32;
	public const int SCRIPT_FADEOUT		= 33;
	public const int SCRIPT_EMOTICON	= 34;
	public const int SCRIPT_WARP		= 35;
	public const int SCRIPT_LIGHT_EFFECT = 36;
	public const int SCRIPT_DARK_START	= 37;
	public const int SCRIPT_DARK_END	= 38;
	public const int SCRIPT_TOUCH		= 39;
	public const int SCRIPT_DISPLAYOPEN	= 40;
	public const int SCRIPT_DISPLAYCHANGE = 41;
	public const int SCRIPT_DISPLAYCLOSE = 42;
	public const int SCRIPT_LONGTOUCH	= 43;
	public const int SCRIPT_MOVETOUCH	= 44;
	public const int SCRIPT_SKIPBREAKSTART = 45;
	public const int SCRIPT_SKIPBREAKEND = 46;
	public const int SCRIPT_DISPLAYEFFECT = 47;
	public const int SCRIPT_GETDROP		= 48;
	public const int SCRIPT_SETDROP		= 49;
	public const int SCRIPT_DEL_EMOTICON = 50;
	public const int SCRIPT_MODE_CHANGE = 51;
	
	/// <summary>
	/// Operand counts, in 4-byte ints, that follow each opcode. Script_OpenCheck skips records by
	/// count times 4, so a count has to agree with what the matching handler reads or the scan
	/// loses alignment. TALK and NOTICE carry a length int and that many text bytes beyond their
	/// count, and DRAW_EFFECT2 reuses the DRAW_EFFECT count of 8.
	/// </summary>
	public const int  SCRIPT_START_SIZE			= 1;
	public const int  SCRIPT_END_SIZE				= 1;
	public const int  SCRIPT_EVENT_START_SIZE		= 1;
	public const int  SCRIPT_EVEVT_END_SIZE		= 1;
	public const int  SCRIPT_EVEVT_STATE_SIZE		= 1;
	public const int  SCRIPT_CHECK_SIZE			= 3;
	public const int SCRIPT_COMPLETE_SIZE		= 1;
	public const int  SCRIPT_LOADMAP_SIZE			= 4;
	public const int  SCRIPT_MOVEMAP_SIZE			= 3;
	public const int  SCRIPT_LOAD_OBJECT_SIZE		= 6;
	public const int  SCRIPT_LOAD_SPECIAL_SIZE	= 7;
	public const int  SCRIPT_LOAD_EFFECT_SIZE		= 2;
	public const int  SCRIPT_DRAW_EFFECT_SIZE		= 8;
	public const int  SCRIPT_DEL_EFFECT_SIZE		= 2;
	public const int  SCRIPT_DEL_OBJECT_SIZE		= 2;
	public const int  SCRIPT_SKILL_OBJECT_SIZE	= 5;
	public const int  SCRIPT_ACTION_OBJECT_SIZE	= 6;
	public const int  SCRIPT_MOVE_OBJECT_SIZE		= 6;
	public const int  SCRIPT_TURN_OBJECT_SIZE		= 3;
	public const int  SCRIPT_TELEPORT_SIZE		= 4;
	public const int  SCRIPT_TALK_SIZE			= 3;
	public const int  SCRIPT_DELAY_SIZE			= 1;
	public const int  SCRIPT_NOTICE_SIZE			= 1;
	public const int  SCRIPT_VIB_SIZE				= 1;
	public const int  SCRIPT_SOUND_START_SIZE		= 3;
	public const int  SCRIPT_SOUND_STOP_SIZE		= 0;
	public const int  SCRIPT_GIVE_EXP_SIZE		= 1;
	public const int  SCRIPT_GIVE_GOLD_SIZE		= 2;
	public const int  SCRIPT_GIVE_ITEM_SIZE		= 3;
	public const int  SCRIPT_DEL_ITEM_SIZE		= 3;
	public const int  SCRIPT_GOGAME_SIZE			= 1;
	public const int  SCRIPT_FADEIN_SIZE			= 1;
	public const int  SCRIPT_FADEOUT_SIZE			= 1;
	public const int  SCRIPT_EMOTICON_SIZE		= 4;
	public const int  SCRIPT_WARP_SIZE			= 4;
	public const int  SCRIPT_LIGHT_EFFECT_SIZE	= 1;
	public const int  SCRIPT_DARK_START_SIZE		= 1;
	public const int  SCRIPT_DARK_END_SIZE		= 1;
	public const int SCRIPT_TOUCH_SIZE			= 4;
	public const int SCRIPT_DISPLAYOPEN_SIZE		= 1;
	public const int SCRIPT_DISPLAYCHANGE_SIZE	= 1;
	public const int SCRIPT_DISPLAYCLOSE_SIZE		= 1;
	public const int SCRIPT_LONGTOUCH_SIZE		= 4;
	public const int SCRIPT_MOVETOUCH_SIZE		= 5;
	public const int SCRIPT_SKIPBREAKSTART_SIZE = 1;
	public const int SCRIPT_SKIPBREAKEND_SIZE	= 1;
	public const int SCRIPT_DISPLAYEFFECT_SIZE	= 4;
	public const int SCRIPT_GETDROP_SIZE			= 1;
	public const int SCRIPT_SETDROP_SIZE			= 2;
	public const int SCRIPT_DEL_EMOTICON_SIZE		= 2;
	public const int SCRIPT_MODE_CHANGE_SIZE		= 1;

	/// <summary>
	/// nDisplayKind value meaning no display is open, in which case Script_Display_Draw draws
	/// nothing.
	/// </summary>
	public const int SCRIPT_DISPLAYKIND_NONE		= -1;
	public const int MAP_LOAD = 8;
	public const int MAP_MOVE = 9;
	/// <summary>
	/// Parallel name tables for category 24 script effects: the type part of the effect code
	/// selects the same index in both, the first giving the sprite asset and the second the image
	/// inside it.
	/// </summary>
	private static readonly string[] pEffect_SpriteId = new string[] { "msd_guildeff"		, "msd_bosseff"	,"msd_pureeff"	, "msd_scripteff"	, "msd_revivaleff" };
	private static readonly string[] pEffect_ImageId = new string[] { "guildeff"			, "bosseff"		,"pureeff"		, "scripteff"		, "revivaleff"		};
	/// <summary>
	/// Script progress of each main quest, indexed by Util.GetNo of the quest code. It is sized in
	/// Initialize, zeroed by Script_StateInit, and changed only when an event ends with a pending
	/// nChangeState.
	/// </summary>
	public int[] m_nScriptState;
	/// <summary>
	/// Operand of the last GOGAME record, read by GoGame: 0 puts the hero back where the script
	/// found him, while any other value leaves him where the script put him and records that spot
	/// as the exit point.
	/// </summary>
	public int m_nGoGame;

	private static ForceScript _instance;
	/// <summary>
	/// Created on first access. Initialize still has to run before any script is opened, since it
	/// fills the manager references and sizes the per-kind arrays.
	/// </summary>
	public static ForceScript Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ForceScript();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Manager references cached by Initialize; none of them is set before that call.
	/// </summary>
	private ForceSprite cSprite;
	private GameUI cGameUI;
	private Util cUtil;
	private Map cMap;
	private Graphics cGraphics;
	private Hero cHero;
	private Monster cMonster;
	private Npc cNpc;
	private MapObject cMapObject;
	private DropItem cDropItem;
	private AutoMove cAutoMove;
	private QuestManager cQuestManager;
	private PetManager cPetManager;
	private GameInfoManager cGameInfoManager;
	private Distance cDistance;
	private DungeonBossManager _cDungeonBossManager;
	private SoundManager cSound;
	private CSBInfo sb;

	/// <summary>
	/// Playback state of the loaded script, shared by all handlers and procs: data bytes, read
	/// cursor nOffset[0], mode, current state, fade, delay, sound queue and camera scroll values.
	/// </summary>
	public CScript m_pScript				= new CScript();
	/// <summary>
	/// Current speech line and its reveal offsets, filled by Script_Talk, Script_SetFace and
	/// SetTalkStr_Check.
	/// </summary>
	public CTalk m_pTalk					= new CTalk();
	/// <summary>
	/// Face sprite of the current speaker, released and reloaded for each line.
	/// </summary>
	public CSprite m_pFaceSpr				= new CSprite();
	private CFrameInfo pTalkFrameInfo		= new CFrameInfo();

	/// <summary>
	/// Scratch for the record being decoded: [0] holds the opcode and [1] onward its operands in
	/// file order. Handlers copy [0] into nCurState, and the handlers that read no operands rely on
	/// [0] still holding the opcode that OnProcess read.
	/// </summary>
	private int[] nScpData					= new int[10];
	private int nTempKey;
	/// <summary>
	/// State to store into m_nScriptState when the current event ends; -1, set at open, means leave
	/// it unchanged.
	/// </summary>
	private int nChangeState;
	/// <summary>
	/// True while inside a START block whose code equals the current main quest code.
	/// </summary>
	private bool bScript;
	/// <summary>
	/// True between a matching EVENT_START and its EVENT_END. Most handlers still read their
	/// operands while it is false but skip their effect, which keeps the cursor on record
	/// boundaries.
	/// </summary>
	private bool bEvent;
	/// <summary>
	/// Mirror of the skip button visibility last passed to TalkModule.SetSkipUI; it is assigned
	/// inside the call arguments.
	/// </summary>
	private bool bScriptSkip;

	/// <summary>
	/// Set during the scan by an EVENT_START carrying END_NETWORK inside a matching block, so that
	/// later TALK text is captured into pNpcTalk.
	/// </summary>
	private bool bQuestTalk;
	/// <summary>
	/// Screen-space rectangle that a touch has to land in to resume a SCRIPT_TOUCH wait; set by the
	/// touch records and zeroed once used.
	/// </summary>
	private CRect rtTouch					= new CRect();
	/// <summary>
	/// One-element holders that pass the next free slot, which is the manager's current object
	/// count, to the script object loaders.
	/// </summary>
	private int[] nObjIndex					= new int[1];
	private int[] nMonIndex					= new int[1];
	private int[] nNpcIndex					= new int[1];
	/// <summary>
	/// Effect sprites per source: hero effects by effect number, NPC and monster effects in load
	/// order, and script effects by table index.
	/// </summary>
	private CSprite[] pHeroEffectSpr		= new CSprite[15];
	private CSprite[] pNpcEffectSpr			= new CSprite[30];
	private CSprite[] pMonEffectSpr			= new CSprite[10];
	private CSprite[] pScriptEffectSpr		= new CSprite[4];
	/// <summary>
	/// Next free slot in the NPC and monster effect arrays; they grow with each new kind and return
	/// to 0 only in ScriptEffect_Release.
	/// </summary>
	private int nNpcEffectCount;
	private int nMonEffectCount;
	/// <summary>
	/// Maps from effect number or kind to the slot holding its sprite; -1 means not loaded, which
	/// is the value ScriptEffect_Release restores.
	/// </summary>
	private int[] nHeroEffectLoad			= new int[15];
	private int[] nNpcEffectLoad;
	private int[] nMonEffectLoad;
	private int[] nScriptEffectLoad			= new int[4];
	/// <summary>
	/// Scratch position converted from tile operands for move, teleport and touch records.
	/// </summary>
	private CPoint ptCurPos					= new CPoint();
	/// <summary>
	/// Position found by the last DRAW_EFFECT. It is kept between records, so an effect whose
	/// target is not found, and every DISPLAYEFFECT, reuse the previous position.
	/// </summary>
	private CPoint ptEffect					= new CPoint();
	/// <summary>
	/// Display kind opened by DISPLAYOPEN; while it differs from NONE, OnDraw also draws effect
	/// layer 6.
	/// </summary>
	private int nDisplayKind;

	/// <summary>
	/// Byte buffers that receive talk and notice text before it is turned into a string.
	/// </summary>
	private byte[] pTalk					= new byte[1024];
	private byte[] pNotice					= new byte[1024];
	/// <summary>
	/// Frame counter for the touch wait that follows a forced move; it counts only once it is
	/// positive, and playback resumes after it passes 20.
	/// </summary>
	private int nTouchTime;
	/// <summary>
	/// Direction operand of the last MOVETOUCH record.
	/// </summary>
	private int nTouchDir;
	private CPoint ptTouchStart				= new CPoint();
	private bool bTouchStart;
	/// <summary>
	/// Quest talk text captured during the scan; Script_OpenCheck(int, int, bool) hands it to the
	/// NPC manager when no event opens for an NPC script.
	/// </summary>
	private string pNpcTalk;
	
	/// <summary>
	/// Reused builder for expanding talk markup, cleared at the start of each SetTalkStr_Check.
	/// </summary>
	private System.Text.StringBuilder pTextBuilder	= new System.Text.StringBuilder(500);

	// 생성자
	public ForceScript()
	{
		// Creates every effect sprite holder up front, so ScriptEffect_Release and the loaders can
		// use any slot. The first two bounds reuse opcode constants whose values, 15 and 30, equal
		// those array lengths.
		for (int i = 0; i < ForceScript.SCRIPT_DEL_OBJECT; i++)
		{
			pHeroEffectSpr[i]	= new CSprite();
		}
		for (int i = 0; i < ForceScript.SCRIPT_DEL_ITEM; i++)
		{
			pNpcEffectSpr[i]	= new CSprite();
		}
		for (int i = 0; i < 10; i++)
		{
			pMonEffectSpr[i]	= new CSprite();
		}
		for (int i = 0; i < 4; i++)
		{
			pScriptEffectSpr[i] = new CSprite();
		}
	}

	/// <summary>
	/// Caches the manager singletons and sizes the per-kind arrays from the data table counts. It
	/// has to run before Script_OpenInit, whose ScriptEffect_Release fills those arrays, and before
	/// any handler touches a manager.
	/// </summary>
	public void Initialize()
	{
		cSprite				= ForceSprite.Instance;
		cGameUI				= GameUI.Instance;
		cUtil				= Util.Instance;
		cMap				= Map.Instance;
		cGraphics			= Graphics.Instance;
		cHero				= Hero.Instance;
		cMonster			= Monster.Instance;
		cNpc				= Npc.Instance;
		cMapObject			= MapObject.Instance;
		cDropItem			= DropItem.Instance;
		cAutoMove			= AutoMove.Instance;
		cQuestManager		= QuestManager.Instance;
		cPetManager			= PetManager.Instance;
		cGameInfoManager	= GameInfoManager.Instance;
		cDistance			= Distance.Instance;
		_cDungeonBossManager = DungeonBossManager.Instance;
		cSound				= Singleton<SoundManager>.Instance;

		sb					= CSBInfo.Instance;

		m_pScript.nMode		= ForceScript.SCRIPT_MODE_NONE;
		// Resets the frame info used to animate the talk line.
		Util.FrameInfo_Init(pTalkFrameInfo);

		m_nScriptState		= new int[DataUtil.DATA_MAINQUEST_KIND_COUNT];
		nNpcEffectLoad		= new int[DataUtil.DATA_NPC_KIND_COUNT];
		nMonEffectLoad		= new int[DataUtil.DATA_MONSTER_KIND_COUNT];
	}

	/// <summary>
	/// Sets every quest back to SCRIPT_STATE_START (0), so each quest's scripts match again from
	/// their first event.
	/// </summary>
	public void Script_StateInit()
	{
		Util.Memset(m_nScriptState, 0);
	}

	/// <summary>
	/// Releases the effect textures in every slot and marks every slot unloaded; hero slots release
	/// two images and the others one. It runs at each open and in GoGame, so loaded effects do not
	/// carry over from one playback to the next.
	/// </summary>
	public void ScriptEffect_Release()
	{
		for (int i = 0; i < ForceScript.SCRIPT_DEL_OBJECT; i++)
		{
			TextureLoader.Release(pHeroEffectSpr[i].pImg[0]);
			TextureLoader.Release(pHeroEffectSpr[i].pImg[1]);
		}
		for (int i = 0; i < ForceScript.SCRIPT_DEL_ITEM; i++)
		{
			TextureLoader.Release(pNpcEffectSpr[i].pImg[0]);
		}
		for (int i = 0; i < 10; i++)
		{
			TextureLoader.Release(pMonEffectSpr[i].pImg[0]);
		}
		for (int i = 0; i < 4; i++)
		{
			TextureLoader.Release(pScriptEffectSpr[i].pImg[0]);
		}
		// Counts restart at 0 so later loads refill the arrays from the first slot.
		nNpcEffectCount	= 0;
		nMonEffectCount	= 0;
		Util.Memset(nHeroEffectLoad, -1);
		Util.Memset(nNpcEffectLoad, -1);
		Util.Memset(nMonEffectLoad, -1);
		Util.Memset(nScriptEffectLoad, -1);
	}

	/// <summary>
	/// Prepares playback after the scan found an event. It saves the hero's position and angle so
	/// GoGame can restore them, resets the per-play flags, rewinds the cursor to the start of the
	/// data, and starts in PLAY with the fade at its end-of-fade-out value.
	/// </summary>
	public void Script_OpenInit()
	{
		CHeroObj pHero = cHero.m_pHero;
		Singleton<SceneController>.Instance.ChangeScene("script_scene");
		cHero.Hero_SetBeforePos(pHero.ptHero.x, pHero.ptHero.y, pHero.nAngle);
		m_nGoGame				= 0;
		bScript					= false;	// 스크립트
		bEvent					= false;	// 이벤트 중
		bQuestTalk				= false;	// 퀘스트 여부
		// -1 means no state change is pending for this event.
		nChangeState			= -1;
		nDisplayKind			= ForceScript.SCRIPT_DISPLAYKIND_NONE;
		nTouchTime				= 0;		// 강제이동 이후 대기 시간
		bTouchStart				= false;	// 인터페이스 터치 시작
		Util.SetPoint(ptTouchStart, 0, 0);	// 터치 시작 지점 초기화

		m_pScript.nOffset[0]	= 0;
		m_pScript.nMode			= ForceScript.SCRIPT_MODE_PLAY;
		// SCRIPT_NONE keeps the talk, touch and fade procs idle until a handler sets a state.
		m_pScript.nCurState		= ForceScript.SCRIPT_NONE;
		// 25 is the value a fade-out ends on, so the screen starts darkened until a FADEIN record
		// counts it down.
		m_pScript.nFadeFrame	= ForceScript.SCRIPT_FADEFRAME;
		m_pScript.bSkip			= false;
		m_pScript.bMapMove		= false;

		ScriptEffect_Release();

		GameGlobal.m_bDisplayPause = false;
		System.GC.Collect();
	}

	/// <summary>
	/// Returns 0 when no event of the script matches the current quest state, 1 when one matches
	/// and bEmpty allowed opening it (playback has then been initialized), and 2 when one matches
	/// but bEmpty was false, so the caller learns an event is waiting without starting it.
	/// </summary>
	public int Script_OpenCheck(int nType, int nNo, bool bEmpty)
	{
		// Cleared before the scan, because the scan sets them as it walks the data.
		bScript					= false;	// 스크립트
		bEvent					= false;	// 이벤트 중
		bQuestTalk				= false;	// 퀘스트 여부

		Script_Load(nType, nNo);	// 파일에서 스크립트 불러오기

		if (Script_OpenCheck())
		{
			if (bEmpty)
			{
				this.Script_OpenInit();
				return 1;
			}
			else
			{
				return 2;
			}
		}
		else
		{
			// Only NPC scripts pass on the captured quest talk; whether pNpcTalk still holds text
			// depends on how the scan ended.
			if (nType == ForceScript.SCRIPT_TYPE_NPC)
			{
				cNpc.m_pNpcTalk	= pNpcTalk;
			}

			return 0;
		}
	}

	/// <summary>
	/// Loads the raw script bytes for a map or NPC into m_pScript.pData. GetNo drops the type part
	/// of the number, so a number whose GetNo is 7 loads scp_m_007 or scp_n_007.
	/// </summary>
	public void Script_Load(int nType, int nNo)
	{
		nNo						= Util.GetNo(nNo);
		UnityEngine.TextAsset script		= null;
		switch (nType)
		{
		case ForceScript.SCRIPT_TYPE_MAP:
			{
				script			= AssetBundles.AssetBundleManager.LoadAssetSync<UnityEngine.TextAsset>(AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.SCRIPT), string.Format("scp_m_{0:D3}", nNo));
			}
			break;
		case ForceScript.SCRIPT_TYPE_NPC:
			{
				script = AssetBundles.AssetBundleManager.LoadAssetSync<UnityEngine.TextAsset>(AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.SCRIPT), string.Format("scp_n_{0:D3}", nNo));
			}
			break;
		}
		// Cleared first, so a missing asset or an unknown type leaves no data from the previous
		// script, and the scan then returns false at once.
		m_pScript.pData			= null;
		if (script != null)
		{
			m_pScript.pData = script.bytes;
		}
	}

	/// <summary>
	/// Walks the whole script without running it, to find whether an event should open now. START
	/// sets bScript when its code equals the current main quest and END clears it. EVENT_START
	/// returns true when, inside such a block, its operand equals this quest's m_nScriptState,
	/// unless the quest's level from the data table exceeds the player's level. Other known records
	/// are skipped by their size constant, and TALK and NOTICE also skip their text.
	/// </summary>
	public bool Script_OpenCheck()
	{
		int nCode				= cQuestManager.m_pCurMainQuest.nCode;
		int nNo					= Util.GetNo(nCode);
		// Level read from the quest data, compared with the player's level when an event matches.
		int nLv					= DataUtil.GetInfo(nCode, 0);
		int nMyLv				= GameGlobal.m_pSlotInfo.prLevel.GetValue();
		m_pScript.nOffset[0]	= 0;
		int nTempCount			= 0;

		for (;;)
		{
			// Running off the end without a match clears pNpcTalk and reports no event, so only
			// the early false return from the level check leaves captured talk text in place.
			if (m_pScript.pData == null ||
				m_pScript.nOffset[0] >= m_pScript.pData.Length)
			{
				this.pNpcTalk = string.Empty;
				return false;
			}
			// Each read returns the next 4-byte int and moves the cursor past it.
			nScpData[0]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
			nTempCount			+= 1;
			switch (nScpData[0])
			{
			case ForceScript.SCRIPT_START:
				{
					// 스크립트의 코드 값과 퀘스트 코드 값을 비교
					nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
					if (nCode == nScpData[1])
					{
						bScript			= true;
					}
				}
				break;
			case ForceScript.SCRIPT_END:
				{
					// 스크립트 종료
					nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
					bScript				= false;
				}
				break;
			case ForceScript.SCRIPT_EVENT_START:
				{
					// 이벤트 시작 여부를 확인
					nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
					// END_NETWORK is tested before the state match, so a quest stored at
					// END_NETWORK never opens an event here; it only turns on capture of the talk
					// text that follows.
					if (bScript && nScpData[1] == ForceScript.SCRIPT_STATE_END_NETWORK)
					{
						// 퀘스트 스크립트
						this.bQuestTalk	= true;
					}
					else if (bScript && m_nScriptState[nNo] == nScpData[1])
					{
						// Example: a quest at level 20 with a player at level 18 returns false
						// even though the state matches.
						if (nLv > nMyLv)
						{
							return false;
						}
						this.pNpcTalk	= string.Empty;
						return true;
					}
				}
				break;
			case ForceScript.SCRIPT_EVEVT_END:
				{
					// 이벤트 종료 데이터 크기만큼 지나감
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_EVEVT_END_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_EVEVT_STATE:
				{
					// 이벤트 상태 변경 데이터 크기만큼 지나감
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_EVEVT_STATE_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_CHECK:
				{
					// 조건 체크 이벤트 데이터 크기만큼 지나감
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_CHECK_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_COMPLETE:
				{
					// 지금부터는 조건을 만족 시키면 이벤트 완료
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_COMPLETE_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LOADMAP:
				{
					// 맵 불러오기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LOADMAP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_MOVEMAP:
				{
					// 맵 이동
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_MOVEMAP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LOAD_OBJECT:
				{
					// 오브젝트 불러오기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LOAD_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LOAD_SPECIAL:
				{
					// 오브젝트 특수 상태로 불러오기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LOAD_SPECIAL_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LOAD_EFFECT:
				{
					// 이펙트 불러오기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LOAD_EFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DRAW_EFFECT:
				{
					// 이펙트 출력하기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DRAW_EFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DRAW_EFFECT2:
				{
					// 이펙트 출력2
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DRAW_EFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DEL_EFFECT:
				{
					// 이펙트 지우기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DEL_EFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DEL_OBJECT:
				{
					// 오브젝트 지우기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DEL_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SKILL_OBJECT:
				{
					// 오브젝트 스킬 공격
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SKILL_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_ACTION_OBJECT:
				{
					// 오브젝트 액션.
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_ACTION_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_MOVE_OBJECT:
				{
					// 오브젝트 이동.
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_MOVE_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_TURN_OBJECT:
				{
					// 오브젝트 방향 전환
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_TURN_OBJECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_TELEPORT:
				{
					// 오브젝트 텔레포트
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_TELEPORT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_TALK:
				{
					// 오브젝트 말하기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_TALK_SIZE * 4;
					// TALK records hold three operands, then a byte length, then the text; the
					// length is read even when the text is not kept, so the cursor lands on the
					// next record.
					int nSize				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
					if (bQuestTalk == true)
					{
						Util.ArrayCopy(m_pScript.pData, m_pScript.nOffset[0], pTalk, nSize);
						this.pNpcTalk		= Lean.LeanLocalization.GetText(ByteUtil.ToUTFString(pTalk), true);
					}
					m_pScript.nOffset[0]	+= nSize;
				}
				break;
			case ForceScript.SCRIPT_DELAY:
				{
					// 대기
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DELAY_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_NOTICE:
				{
					// NOTICE has one operand before its byte length, skipped here as 4 bytes.
					m_pScript.nOffset[0]	+= 4;
					int nSize				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
					m_pScript.nOffset[0]	+= nSize;
				}
				break;
			case ForceScript.SCRIPT_VIB:
				{
					// 진동
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_VIB_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SOUND_START:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SOUND_START_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SOUND_STOP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SOUND_STOP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_GIVE_EXP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GIVE_EXP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_GIVE_GOLD:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GIVE_GOLD_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_GIVE_ITEM:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GIVE_ITEM_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DEL_ITEM:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DEL_ITEM_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_GOGAME:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GOGAME_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_FADEIN:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_FADEIN_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_FADEOUT:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_FADEOUT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_EMOTICON:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_EMOTICON_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_WARP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_WARP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LIGHT_EFFECT:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LIGHT_EFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DARK_START:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DARK_START_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DARK_END:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DARK_END_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_TOUCH:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_TOUCH_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DISPLAYOPEN:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DISPLAYOPEN_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DISPLAYCHANGE:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DISPLAYCHANGE_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DISPLAYCLOSE:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DISPLAYCLOSE_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_LONGTOUCH:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LONGTOUCH_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_MOVETOUCH:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_MOVETOUCH_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SKIPBREAKSTART:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SKIPBREAKSTART_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SKIPBREAKEND:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SKIPBREAKEND_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DISPLAYEFFECT:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DISPLAYEFFECT_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_GETDROP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GETDROP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_SETDROP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SETDROP_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_DEL_EMOTICON:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DEL_EMOTICON_SIZE * 4;
				}
				break;
			case ForceScript.SCRIPT_MODE_CHANGE:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_MODE_CHANGE_SIZE * 4;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Ends playback and returns to the field. Script effects are released, then live flags are
	/// rebuilt so scripted objects are hidden and the field's own objects shown again. After that
	/// the camera, quest markers, scene and map settings are refreshed for the current map.
	/// </summary>
	public void GoGame()
	{
		CHeroObj pHero				= cHero.m_pHero;
		// Read from the current map's data; a positive value makes the hero be set up again at his
		// final position after the scene change.
		int nPetkind				= DataUtil.GetInfo(8, 0, cMap.m_nCurMap, 16);

		this.ScriptEffect_Release();

		// GOGAME operand 0 puts the hero back where Script_OpenInit saved him, standing at the
		// saved angle, and hides every scripted object.
		if (m_nGoGame == 0)
		{
			cHero.Hero_SetPos(pHero.ptBefore.x, pHero.ptBefore.y);
			cHero.Hero_SetState(0, pHero.nBeforeAngle);
			// 몬스터
			int nMaxCount				= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon			= cMonster.m_pMon[i];
				// Scripted monsters are hidden; others come back alive without a death motion,
				// except those whose nAtt is 50, whose live flag is left alone.
				if (pMon.pScpObj.bScript == true)
				{
					pMon.bLive			= false;
				}
				else if (pMon.nAtt != 50)
				{
					pMon.bLive			= true;
					pMon.bDieMotion		= false;
				}
			}
			// NPC
			nMaxCount					= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc			= cNpc.m_pNpc[i];
				if (pNpc.pScpObj.bScript == true)
				{
					pNpc.bLive			= false;
				}
				else
				{
					pNpc.bLive			= true;
				}
			}
			//보물상자 및 폭탄상자
			nMaxCount					= cMapObject.m_nMapObjCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMapObj pObj			= cMapObject.m_pMapObj[i];
				if (pObj.pScpObj.bScript == true)
				{
					pObj.bLive			= false;
				}
				else
				{
					pObj.bLive			= true;
				}
			}
		}
		else
		{
			// 몬스터
			int nMaxCount				= cMonster.m_nMonCount;
			// A non-zero GOGAME leaves scripted objects in whatever live state the script left
			// them, shows only the field's own objects again, and keeps the hero at the script's
			// end position.
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon			= cMonster.m_pMon[i];
				if (pMon.pScpObj.bScript == false && pMon.nAtt != 50)
				{
					pMon.bLive			= true;
					pMon.bDieMotion		= false;
				}
			}
			// NPC
			nMaxCount					= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc			= cNpc.m_pNpc[i];
				if (!pNpc.pScpObj.bScript)
				{
					pNpc.bLive			= true;
				}
			}
			nMaxCount					= cMapObject.m_nMapObjCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMapObj pObj			= cMapObject.m_pMapObj[i];
				if (pObj.pScpObj.bScript == false)
				{
					pObj.bLive			= true;
				}
			}
			// The hero's current map, position and angle become the slot's next map and exit point
			// before auto-move is updated.
			GameGlobal.m_pSlotInfo.nNextMap		= cMap.m_nCurMap;
			Util.SetPoint(GameGlobal.m_pSlotInfo.ptOutPos, pHero.ptHero);
			GameGlobal.m_pSlotInfo.nOutAngle	= pHero.nAngle;
			cAutoMove.SetAutoMove_MoveMap(false, false);
		}
		cMap.Map_ScrollTarget(pHero.ptHero);

		cNpc.Npc_QuestState_Check();
		cMonster.Monster_QuestState_Check();

		Singleton<SceneController>.Instance.ChangeScene("game_scene");

		// Sets up the next quest only when GetQuestComplete reports 1.
		if (cQuestManager.GetQuestComplete() == 1)
		{
			cQuestManager.SetupNextQuestInfo();
		}

		if (nPetkind > 0)
		{
			cHero.Hero_Setting(pHero.ptHero.x, pHero.ptHero.y);
		}

		cMap.LoadMap_Setting(cMap.m_nCurMap);
		cMap.CheckTown(false);
	}

	/// <summary>
	/// Called with a screen touch point. It resumes playback only while the state is SCRIPT_TOUCH
	/// and the point lies inside rtTouch, then zeroes the rectangle so the same area cannot resume
	/// a later wait; LONGTOUCH and MOVETOUCH waits are not resumed here.
	/// </summary>
	public void ScriptTouchCheck(CPoint ptPos)
	{
		if (m_pScript.nCurState == SCRIPT_TOUCH && Util.Check_PtInRect(ptPos, rtTouch) == true)
		{
			m_pScript.nMode		= ForceScript.SCRIPT_MODE_PLAY;
			Util.SetRect(rtTouch, 0, 0, 0, 0);
		}
	}

	public void OnProcess()
	{
		// The timers run before the decode loop, so a wait that ends in this frame lets decoding
		// continue in the same frame.
		HeroAbilityManager.Instance.CostumeChange();
		Script_LongTouch_Proc();
		Script_SndDelay_Proc();
		Script_Delay_Proc();
		Script_Talk_Proc();
		Script_Fade_Proc();
		// Decodes as many records as possible in this frame. A handler that needs time (talk,
		// delay, fade, touch, DISPLAYEFFECT) sets STOP, and a record a handler ignores simply
		// falls through to the next one. An opcode with no case here consumes only its own int.
		while (m_pScript.nMode != ForceScript.SCRIPT_MODE_STOP)
		{
			// Running out of data ends playback the same way a closing EVENT_END does; pData is
			// expected to be loaded by an opened script.
			if (m_pScript.nOffset[0] >= m_pScript.pData.Length)
			{
				// 게임으로 돌아가기
				GoGame();
				return;
			}

			nScpData[0]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

			switch (nScpData[0])
			{
			case ForceScript.SCRIPT_START:
				{
					this.Script_Start();
				}
				break;
			case ForceScript.SCRIPT_END:
				{
					this.Script_End();
				}
				break;
			case ForceScript.SCRIPT_EVENT_START:
				{
					this.Script_Event_Start();
				}
				break;
			case ForceScript.SCRIPT_EVEVT_END:
				{
					// 이벤트 종료
					if (this.Script_Event_End())
					{
						this.GoGame();
						return;
					}
				}
				break;
			case ForceScript.SCRIPT_EVEVT_STATE:
				{
					// 이벤트 상태 변경
					this.Script_Event_State();
				}
				break;
			case ForceScript.SCRIPT_CHECK:
				{
					// 조건 체크 이벤트
					this.Script_Check();
				}
				break;
			case ForceScript.SCRIPT_COMPLETE:
				{
					//지금부터는 조건을 만족 시키면 이벤트 완료
					this.Script_Complete();
				}
				break;
			case ForceScript.SCRIPT_LOADMAP:
				{
					// 맵 불러오기
					this.Script_LoadMap();
				}
				break;
			case ForceScript.SCRIPT_MOVEMAP:
				{
					//맵 이동
					this.Script_MoveMap();
				}
				break;
			case ForceScript.SCRIPT_LOAD_OBJECT:
				{
					// 오브젝트 불러오기
					this.Script_LoadObj();
				}
				break;
			case ForceScript.SCRIPT_LOAD_SPECIAL:
				{
					// 오브젝트 특수 상태로 불러오기
					this.Script_LoadSpecial();
				}
				break;
			case ForceScript.SCRIPT_LOAD_EFFECT:
				{
					// 이펙트 불러오기
					this.Script_LoadEffect();
				}
				break;
			case ForceScript.SCRIPT_DRAW_EFFECT:
				{
					// 이펙트 출력하기
					this.Script_DrawEffect();
				}
				break;
			case ForceScript.SCRIPT_DRAW_EFFECT2:
				{
					// 이펙트 출력2
					this.Script_DrawEffect2();
				}
				break;
			case ForceScript.SCRIPT_DEL_EFFECT:
				{
					// 이펙트 지우기
					this.Script_DelEffect();
				}
				break;
			case ForceScript.SCRIPT_DEL_OBJECT:
				{
					// 오브젝트 지우기
					this.Script_DelObj();
				}
				break;
			case ForceScript.SCRIPT_SKILL_OBJECT:
				{
					// 오브젝트 스킬 공격
					this.Script_SkillObj();
				}
				break;
			case ForceScript.SCRIPT_ACTION_OBJECT:
				{
					// 오브젝트 액션.
					this.Script_ActObj();
				}
				break;
			case ForceScript.SCRIPT_MOVE_OBJECT:
				{
					// 오브젝트 이동.
					this.Script_MoveObj();
				}
				break;
			case ForceScript.SCRIPT_TURN_OBJECT:
				{
					// 오브젝트 방향 전환
					this.Script_TurnObj();
				}
				break;
			case ForceScript.SCRIPT_TELEPORT:
				{
					// 오브젝트 텔레포트
					this.Script_TeleportObj();
				}
				break;
			case ForceScript.SCRIPT_TALK:
				{
					// 오브젝트 말하기
					this.Script_Talk();
				}
				break;
			case ForceScript.SCRIPT_DELAY:
				{
					// 대기
					this.Script_Delay();
				}
				break;
			case ForceScript.SCRIPT_NOTICE:
				{
					this.Script_Notice();
				}
				break;
			case ForceScript.SCRIPT_VIB:
				{
					// 진동
					this.Script_Vib();
				}
				break;
			case ForceScript.SCRIPT_SOUND_START:
				{
					Script_SoundStart();
				}
				break;
			case ForceScript.SCRIPT_SOUND_STOP:
				{
					Script_SoundStop();
				}
				break;
			case ForceScript.SCRIPT_GIVE_EXP:
				{
					this.Script_GiveExp();
				}
				break;
			case ForceScript.SCRIPT_GIVE_GOLD:
				{
					this.Script_GiveGold();
				}
				break;
			case ForceScript.SCRIPT_GIVE_ITEM:
				{
					this.Script_GiveItem();
				}
				break;
			case ForceScript.SCRIPT_DEL_ITEM:
				{
					this.Script_DelItem();
				}
				break;
			case ForceScript.SCRIPT_GOGAME:
				{
					// 게임으로
					this.Script_GoGame();
				}
				break;
			case ForceScript.SCRIPT_FADEIN:
				{
					// 화면 밝게
					this.Script_FadeIn(nScpData[0]);
				}
				break;
			case ForceScript.SCRIPT_FADEOUT:
				{
					// 화면 어둡게
					this.Script_FadeOut(nScpData[0]);
				}
				break;
			case ForceScript.SCRIPT_EMOTICON:
				{
					// 이모티콘
					this.Script_Emoticon();
				}
				break;
			case ForceScript.SCRIPT_WARP:
				{
					// 워프
					this.Script_WarpObj();
				}
				break;

			case ForceScript.SCRIPT_LIGHT_EFFECT:
				{
					// 빛 이펙트
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_LIGHT_EFFECT_SIZE * 4;
					this.Script_SpecialEffect();
				}
				break;
			case ForceScript.SCRIPT_DARK_START:
				{
					// 어두움
					this.Script_DarkStart();
				}
				break;
			case ForceScript.SCRIPT_DARK_END:
				{
					// 어두움 정지
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_DARK_END_SIZE * 4;
					this.Script_DarkEnd();
				}
				break;
			case ForceScript.SCRIPT_TOUCH:
				{
					// 터치로 스트립트 진행.
					this.Script_Touch();
				}
				break;
			case ForceScript.SCRIPT_DISPLAYOPEN:
				{
					//위젯 오픈
					this.Script_DisplayOpen();
				}
				break;
			case ForceScript.SCRIPT_DISPLAYCHANGE:
				{
					// 위젯창 변경
					this.Script_DisplayChange();
				}
				break;
			case ForceScript.SCRIPT_DISPLAYCLOSE:
				{
					this.Script_DisplayClose();
				}
				break;
			case ForceScript.SCRIPT_LONGTOUCH:
				{
					this.Script_LongTouch();
				}
				break;
			case ForceScript.SCRIPT_MOVETOUCH:
				{
					this.Script_MoveTouch();
				}
				break;
			case ForceScript.SCRIPT_SKIPBREAKSTART:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SKIPBREAKSTART_SIZE * 4;
					this.Script_SkipBreakStart();
				}
				break;
			case ForceScript.SCRIPT_SKIPBREAKEND:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_SKIPBREAKEND_SIZE * 4;
					this.Script_SkipBreakEnd();
				}
				break;
			case ForceScript.SCRIPT_DISPLAYEFFECT:
				{
					// 위젯 이펙트
					this.Script_DisplayEffect();
				}
				break;
			case ForceScript.SCRIPT_GETDROP:
				{
					m_pScript.nOffset[0]	+= ForceScript.SCRIPT_GETDROP_SIZE * 4;
					this.Script_GetDrop();
				}
				break;
			case ForceScript.SCRIPT_SETDROP:
				{
					this.Script_SetDrop();
				}
				break;
			case ForceScript.SCRIPT_DEL_EMOTICON:
				{
					this.Script_DelEmoticon();
				}
				break;
			case ForceScript.SCRIPT_MODE_CHANGE:
				{
					this.Script_ModeChange();
				}
				break;
			}
		}
		// These procs run every frame, including frames where decoding stopped, so movement,
		// skills, scroll and effects keep animating during waits.
		this.Script_ObjMove_Proc();
		this.Script_ObjSkill_Proc();
		this.Script_MapMove_Proc();
		this.Script_Effect_Proc();
		cMap.MapShake_Proc();
		// Once a LOADMAP has set nMapNo, each frame requests that map's music from the data table.
		if (m_pScript.nMapNo >= 0)
		{
			int nMusicNo	= DataUtil.GetInfo(8, 0, m_pScript.nMapNo, 5);
			cSound.Bgm_Play(nMusicNo);
		}
	}

	/// <summary>
	/// Enters a block when its code is the current main quest's and the quest has not reached
	/// SCRIPT_STATE_END. Otherwise bScript keeps its previous value, so an unmatched START does not
	/// close an open block.
	/// </summary>
	public void Script_Start()
	{
		int nCode			= cQuestManager.m_pCurMainQuest.nCode;
		int nNo				= Util.GetNo(nCode);

		nScpData[1] = ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (nCode != nScpData[1] || this.m_nScriptState[nNo] == ForceScript.SCRIPT_STATE_END)
		{
			return;
		}
		bScript						= true;
		m_pScript.nCurState			= nScpData[0];
	}

	public void Script_End()
	{
		// Read even outside a block, to keep the cursor aligned.
		nScpData[1]					= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (!bScript)
		{
			return;
		}
		bScript						= false;
		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Opens the event only inside a matching block and when the quest's state equals the operand.
	/// At END_READY the quest also moves on: auto-move is reset, END_NETWORK is queued for the
	/// event's end, and the quest manager receives state 4.
	/// </summary>
	public void Script_Event_Start()
	{
		CQuestInfo pQuest			= cQuestManager.m_pCurMainQuest;
		int nNo						= Util.GetNo(pQuest.nCode);

		nScpData[1]					= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (!bScript || this.m_nScriptState[nNo] != nScpData[1])
		{
			return;
		}
		if (this.m_nScriptState[nNo] == ForceScript.SCRIPT_STATE_END_READY)
		{
			cAutoMove.AutoMove_Info_Init(false);
			this.nChangeState		= ForceScript.SCRIPT_STATE_END_NETWORK;
			cQuestManager.Set_QuestState(pQuest, 4);
		}
		bEvent						= true;
		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Closes the event and stores a pending nChangeState of 0 or more as the quest's state. It
	/// returns true only when an event was open, which makes OnProcess call GoGame, so one open
	/// plays at most one event. Example: an EVENT_STATE of 5 in this event lets the next open match
	/// an EVENT_START of 5 and take the END_READY path.
	/// </summary>
	public bool Script_Event_End()
	{
		nScpData[1]					= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (!bScript || !bEvent)
		{
			return false;
		}
		CQuestInfo pQuest			= cQuestManager.m_pCurMainQuest;
		int nNo						= Util.GetNo(pQuest.nCode);
		if (nChangeState >= ForceScript.SCRIPT_STATE_START)
		{
			this.m_nScriptState[nNo]	= nChangeState;
		}
		bEvent						= false;
		m_pScript.nCurState			= nScpData[0];
		return true;
	}

	/// <summary>
	/// Queues the state to store at EVENT_END and is ignored outside an event; the last EVENT_STATE
	/// read in the event wins.
	/// </summary>
	public void Script_Event_State()
	{
		nScpData[1]					= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (!bEvent)
		{
			return;
		}
		this.nChangeState			= nScpData[1];
		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Lets other code change the pending state. While it equals END_NETWORK a running fade-in
	/// holds at its frame and playback stays stopped, so changing it here is what releases such a
	/// wait.
	/// </summary>
	public void SetChangeState(int changeState)
	{
		nChangeState = changeState;
	}

	public int GetChangeState()
	{
		return nChangeState;
	}

	/// <summary>
	/// CHECK and COMPLETE only record their state; their operands are read but not used further in
	/// this class, and both are ignored while skipping.
	/// </summary>
	public void Script_Check()
	{
		nScpData[1]		= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]		= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]		= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}
		m_pScript.nCurState	= nScpData[0];
	}

	public void Script_Complete()
	{
		nScpData[1]		= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}
		m_pScript.nCurState	= nScpData[0];
	}

	/// <summary>
	/// Loads a map for the scene and places the camera at the tile given by operands 3 and 4.
	/// Operand 1 without its type part is the map number, which also selects the music OnProcess
	/// plays.
	/// </summary>
	public void Script_LoadMap()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		// 타입을 제외한 맵 번호값
		int nNo				= Util.GetNo(nScpData[1]);
		m_pScript.nMapNo	= nNo;
		Util.SetPointTile(m_pScript.ptMap, nScpData[3], nScpData[4]);
		cMap.ScriptMap_Load(nNo, nScpData[2], m_pScript.ptMap);
		m_pScript.nCurState	= nScpData[0];
	}

	/// <summary>
	/// Starts a camera scroll toward a tile at the speed in operand 1. When skipping, or when the
	/// camera is already there, it jumps and scrolls at once and nCurState is not changed.
	/// </summary>
	public void Script_MoveMap()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		m_pScript.nMapMoveSpeed		= nScpData[1];
		Util.SetPointTile(m_pScript.ptMapTarget, nScpData[2], nScpData[3]);
		if (m_pScript.bSkip || (m_pScript.ptMap.x == m_pScript.ptMapTarget.x && m_pScript.ptMap.y == m_pScript.ptMapTarget.y))
		{
			Util.SetPoint(m_pScript.ptMap, m_pScript.ptMapTarget);
			m_pScript.bMapMove			= false;
			cMap.Map_Scroll();
		}
		else
		{
			m_pScript.bMapMove			= true;
			m_pScript.nCurState			= nScpData[0];
		}
	}

	/// <summary>
	/// Adds a scripted object from the code in operand 1. Category 6 with type 1 loads a monster,
	/// type 4 an NPC, and type 9 sets up the hero from operands 4 to 6; category 15 loads a map
	/// object. Any other code loads nothing but still records the state.
	/// </summary>
	public void Script_LoadObj()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nCategory		= Util.GetCategory(nScpData[1]);
		// All three holders are zeroed, then the one in use gets the manager's current count as
		// the slot for the new object.
		Util.Memset(nObjIndex, 0);
		Util.Memset(nMonIndex, 0);
		Util.Memset(nNpcIndex, 0);
		if (nCategory == 6)
		{
			int nType		= Util.GetType(nScpData[1]);
			if (nType == 1)
			{
				nMonIndex[0]	= cMonster.m_nMonCount;
				cMonster.ScriptMonster_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nMonIndex);
			}
			else if (nType == 4)
			{
				nNpcIndex[0]	= cNpc.m_nNpcCount;
				cNpc.ScriptNpc_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nNpcIndex);
			}
			else if (nType == 9)
			{
				cHero.ScriptHero_Setting(nScpData[4], nScpData[5], nScpData[6]);
			}
		}
		else if (nCategory == 15)
		{
			nObjIndex[0]		= cMapObject.m_nMapObjCount;
			cMapObject.ScriptMapObject_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nObjIndex);
		}
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Same as Script_LoadObj with a seventh operand, which only the map object loader receives.
	/// </summary>
	public void Script_LoadSpecial()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[7]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nCategory		= Util.GetCategory(nScpData[1]);
		Util.Memset(nObjIndex, 0);
		Util.Memset(nMonIndex, 0);
		Util.Memset(nNpcIndex, 0);
		if (nCategory == 6)
		{
			int nType		= Util.GetType(nScpData[1]);
			if (nType == 1)
			{
				nMonIndex[0]	= cMonster.m_nMonCount;
				cMonster.ScriptMonster_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nMonIndex);
			}
			else if (nType == 4)
			{
				nNpcIndex[0]	= cNpc.m_nNpcCount;
				cNpc.ScriptNpc_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nNpcIndex);
			}
			else if (nType == 9)
			{
				cHero.ScriptHero_Setting(nScpData[4], nScpData[5], nScpData[6]);
			}
		}
		else if (nCategory == 15)
		{
			nObjIndex[0]		= cMapObject.m_nMapObjCount;
			cMapObject.ScriptMapObject_Load(nScpData[1], nScpData[2], nScpData[3], nScpData[4], nScpData[5], nScpData[6], nObjIndex, nScpData[7]);
		}
		m_pScript.nCurState		= nScpData[0];
	}
		  
	/// <summary>
	/// Loads an effect sprite once per kind so that DRAW_EFFECT can find it. Monster and NPC
	/// effects take the next free slot in load order and record it in their map; hero effects use
	/// the effect number as the slot; category 24 uses the type part as both table index and slot.
	/// A kind that is already loaded is left as it is.
	/// </summary>
	public void Script_LoadEffect()
	{
		nScpData[1]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nCategory	= Util.GetCategory(nScpData[1]);
		if (nCategory == 6)
		{
			int nType	= Util.GetType(nScpData[1]);
			int nNo		= Util.GetNo(nScpData[1]);
			if (nType == 1)
			{
				if (nMonEffectLoad[nNo] < 0)
				{
					// Example: monster number 12 loads sprite msd_zn_012 with image zn_012 into
					// the next free slot.
					SpriteLoader.LoadSprite(pMonEffectSpr[this.nMonEffectCount], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.MONSTER), string.Format("msd_zn_{0:D3}", nNo), string.Format("zn_{0:D3}", nNo));
					nMonEffectLoad[nNo] = nMonEffectCount++;
				}
			}
			else if (nType == 0)
			{
				if (nHeroEffectLoad[nNo] < 0)
				{
					// The loader receives the effect number plus one, while the slot is the number
					// itself.
					CharacterLoader.Effect(pHeroEffectSpr[nNo], (nNo + 1));
					nHeroEffectLoad[nNo]	= nNo;
				}
			}
			else if (nType == 4)
			{
				// NPC effects load only for numbers below 100, the same bound GetNpcEffectSpr
				// checks.
				if (nNo < ForceScript.SCRIPT_STATE_END && nNpcEffectLoad[nNo] < 0)
				{
					SpriteLoader.LoadSprite(pNpcEffectSpr[this.nNpcEffectCount], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.NPC), string.Format("msd_nn_{0:D3}", nNo), string.Format("nn_{0:D3}", nNo));
					nNpcEffectLoad[nNo] = nNpcEffectCount++;
				}
			}
		}
		else if (nCategory == 24)
		{
			int nIndex					= Util.GetType(nScpData[1]);
			if (nScriptEffectLoad[nIndex] < 0)
			{
				SpriteLoader.LoadSprite(pScriptEffectSpr[nIndex], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.EFFECT), this.ScriptEffect_SpriteId(nIndex), this.ScriptEffect_ImageId(nIndex));
				nScriptEffectLoad[nIndex]	= nIndex;
			}
		}
		m_pScript.nCurState		= nScpData[0];
	}

	public string ScriptEffect_SpriteId(int nIndex)
	{
		return pEffect_SpriteId[nIndex];
	}
	
	public string ScriptEffect_ImageId(int nIndex)
	{
		return pEffect_ImageId[nIndex];
	}
	
	/// <summary>
	/// Returns null for a hero effect number that has not been loaded.
	/// </summary>
	public CSprite GetCharEffectSpr(int nNo)
	{
		CSprite cSpr		= null;
		if (nHeroEffectLoad[nNo] >= 0)
		{
			cSpr			= pHeroEffectSpr[nHeroEffectLoad[nNo]];
		}
		return cSpr;
	}

	/// <summary>
	/// 101 selects the shared common sprite; numbers below 100 return their loaded slot or null;
	/// any other number returns null.
	/// </summary>
	public CSprite GetNpcEffectSpr(int nNo)
	{
		CSprite cSpr	= null;
		if (nNo == 101)
		{
			cSpr		= GameGlobal.m_pCommonSpr;
		}
		else if (nNo < ForceScript.SCRIPT_STATE_END)
		{
			if (nNpcEffectLoad[nNo] < 0)
			{
				return null;
			}
			cSpr		= pNpcEffectSpr[nNpcEffectLoad[nNo]];
		}
		return cSpr;
	}

	/// <summary>
	/// Starts an effect on the map at a scripted object's position. Operand 1 picks the sprite,
	/// operands 4 and 5 pick the target by code and script index, operand 6 picks the option, and
	/// operands 2, 3, 7 and 8 go to Set_ScriptEffect unchanged.
	/// </summary>
	public void Script_DrawEffect()
	{
		nScpData[1]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[7]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[8]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		int nOption, nCategory, nType, nNo;

		nCategory	= Util.GetCategory(nScpData[1]);
		nType		= Util.GetType(nScpData[1]);
		nNo			= Util.GetNo(nScpData[1]);

		CHeroObj pHero			= cHero.m_pHero;
		CSprite pEffectSpr		= null;

		if (nCategory == 6)
		{
			if (nType == 1)
			{
				pEffectSpr		= this.pMonEffectSpr[nMonEffectLoad[nNo]];
			}
			else if (nType == 0)
			{
				pEffectSpr		= this.GetCharEffectSpr(nNo);
			}
			else if (nType == 4)
			{
				pEffectSpr		= this.GetNpcEffectSpr(nNo);
			}
		}
		else if (nCategory == 24)
		{
			pEffectSpr		= this.pScriptEffectSpr[nType];
		}

		// Only live, scripted objects with a matching code and script index are targets; if none
		// matches, ptEffect keeps the previous record's position.
		nCategory		= Util.GetCategory(nScpData[4]);
		nNo				= Util.GetNo(nScpData[4]);

		if (nCategory == 6)
		{
			nType					= Util.GetType(nScpData[4]);
			if (nType == 1)
			{
				int nMaxCount		= cMonster.m_nMonCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CMonObj pMon	= cMonster.m_pMon[i];
					if (pMon.bLive && pMon.nCode == nScpData[4] &&
						pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[5])
					{
						Util.SetPoint(this.ptEffect, pMon.ptMon);
						break;
					}
				}
			}
			else if (nType == 4)
			{
				int nMaxCount		= cNpc.m_nNpcCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CNpcObj pNpc	= cNpc.m_pNpc[i];
					if (pNpc.bLive && pNpc.nCode == nScpData[4] &&
						pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[5])
					{
						Util.SetPoint(this.ptEffect, pNpc.ptNpc);
						break;
					}
				}
			}
			else if (nType == 9)
			{
				if (pHero.bLive && pHero.pScpObj.bScript)
				{
					Util.SetPoint(this.ptEffect, pHero.ptHero);
				}
			}
		}
		else if (nCategory == 15)
		{
			int nMaxCount			= cMapObject.m_nMapObjCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMapObj pMapObj		= cMapObject.m_pMapObj[i];
				if (pMapObj.bLive && pMapObj.nCode == nScpData[4] &&
						pMapObj.pScpObj.bScript && pMapObj.pScpObj.nIndex == nScpData[5])
				{
					Util.SetPoint(this.ptEffect, pMapObj.ptObj);
					break;
				}
			}
		}

		// Operand 6 maps to the effect option: 0 gives 2, 1 gives 3, and anything else gives 4.
		if (nScpData[6] == 0)
		{
			nOption		= 2;
		}
		else if (nScpData[6] == 1)
		{
			nOption		= 3;
		}
		else
		{
			nOption		= 4;
		}
		cMap.Set_ScriptEffect(pEffectSpr, nScpData[1], nScpData[2], nOption, nScpData[3], this.ptEffect, nScpData[7], nScpData[8]);
		m_pScript.nCurState	= nScpData[0];
	}

	/// <summary>
	/// Like Script_DrawEffect, but the position comes from tile operands 4 and 5 instead of from an
	/// object.
	/// </summary>
	public void Script_DrawEffect2()
	{
		nScpData[1]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[7]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[8]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		int nOption, nCategory, nType, nNo;

		nCategory	= Util.GetCategory(nScpData[1]);
		nType		= Util.GetType(nScpData[1]);
		nNo			= Util.GetNo(nScpData[1]);

		CSprite pEffectSpr		= null;

		if (nCategory == 6)
		{
			if (nType == 1)
			{
				pEffectSpr		= this.pMonEffectSpr[nMonEffectLoad[nNo]];
			}
			else if (nType == 0)
			{
				pEffectSpr		= this.GetCharEffectSpr(nNo);
			}
			else if (nType == 4)
			{
				pEffectSpr		= this.GetNpcEffectSpr(nNo);
			}
		}
		else if (nCategory == 24)
		{
			pEffectSpr		= this.pScriptEffectSpr[nType];
		}
		
		Util.SetPointTile(this.ptEffect, nScpData[4], nScpData[5]);
		if (nScpData[6] == 0)
		{
			nOption		= 2;
		}
		else if (nScpData[6] == 1)
		{
			nOption		= 3;
		}
		else
		{
			nOption		= 4;
		}
		this.cMap.Set_ScriptEffect(pEffectSpr, nScpData[1], nScpData[2], nOption, nScpData[3], this.ptEffect, nScpData[7], nScpData[8]);
		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Shows a common sprite effect with option 6 at the last ptEffect, then stops for input; 6 is
	/// also the layer Script_Display_Draw draws while a display is open. Operand 4 picks the wait:
	/// 0 a touch, 1 a long touch, anything else a move touch. rtTouch is not set here.
	/// </summary>
	public void Script_DisplayEffect()
	{
		nScpData[1]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]	= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		cMap.Set_ScriptEffect(GameGlobal.m_pCommonSpr, nScpData[1], nScpData[2], 6, nScpData[3], this.ptEffect, 1, -1);
		m_pScript.nMode		= ForceScript.SCRIPT_MODE_STOP;
		if (nScpData[4] == 0)
		{
			m_pScript.nCurState	= ForceScript.SCRIPT_TOUCH;
		}
		else if (nScpData[4] == 1)
		{
			m_pScript.nCurState = ForceScript.SCRIPT_LONGTOUCH;
		}
		else
		{
			m_pScript.nCurState	= ForceScript.SCRIPT_MOVETOUCH;
		}
	}

	/// <summary>
	/// Resets every active effect among the 150 map effect slots whose code and index match; unlike
	/// object deletion, it does not stop at the first match.
	/// </summary>
	public void Script_DelEffect()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		for (int i = 0; i < 150; i++)
		{
			CEffect pEffect	= cMap.m_pEffect[i];
			if (pEffect.bEffect && pEffect.nCode == nScpData[1] && pEffect.nIndex == nScpData[2])
			{
				cMap.Set_Effect_Reset(pEffect);
			}
		}
		
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Hides the first live scripted object that matches code and index, and a monster also lowers
	/// the map's alive count. The hero is hidden only if he is scripted.
	/// </summary>
	public void Script_DelObj()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nCategory		= Util.GetCategory(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		if (nCategory == 6)
		{
			int nType					= Util.GetType(nScpData[1]);
			if (nType == 1)
			{
				int nMaxCount			= cMonster.m_nMonCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CMonObj pMon		= cMonster.m_pMon[i];
					if (pMon.bLive && pMon.nCode == nScpData[1] && 
						pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
					{
						pMon.bLive		= false;
						cMap.m_nAliveMon--;
						break;
					}
				}
			}
			else if (nType == 4)
			{
				int nMaxCount			= cNpc.m_nNpcCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CNpcObj pNpc		= cNpc.m_pNpc[i];
					if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
						pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
					{
						pNpc.bLive		= false;
						break;
					}
				}
			}
			else if (nType == 9)
			{
				if (pHero.bLive && pHero.pScpObj.bScript)
				{
					pHero.bLive		= false;
				}
			}
		}
		else if (nCategory == 15)
		{
			int nMaxCount			= cMapObject.m_nMapObjCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMapObj pMapObj		= cMapObject.m_pMapObj[i];
				if (pMapObj.bLive && pMapObj.nCode == nScpData[1] && 
					pMapObj.pScpObj.bScript && pMapObj.pScpObj.nIndex == nScpData[2])
				{
					pMapObj.bLive	= false;
					break;
				}
			}
		}
		m_pScript.nCurState	= nScpData[0];
	}

	/// <summary>
	/// Makes the scripted hero act out a skill. Operands 1 and 2 are read but do not choose the
	/// actor; operand 3 plus direction operand 4 gives the animation, and operand 5 gives the
	/// skill.
	/// </summary>
	public void Script_SkillObj()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		CHeroObj pHero			= cHero.m_pHero;
		if (pHero.bLive && pHero.pScpObj.bScript)
		{
			pHero.nAniNo					= nScpData[3] + nScpData[4];
			pHero.nAngle					= Util.Get_DirToAngle(nScpData[4]);
			pHero.pScpObj.nStandAniNo		= nScpData[4];
			Util.FrameInfo_Init(pHero.pFrameInfo);
			pHero.pAttackInfo.nSkillNo		= Util.GetNo(nScpData[5]);
			// Skill number 0 means a dash: state 7 with the dash aimed opposite the facing, so an
			// angle of 90 dashes toward 270.
			if (pHero.pAttackInfo.nSkillNo == 0)
			{
				pHero.pAttackInfo.nSkillNo		= -1;
				cHero.Hero_SetState(7, pHero.nAngle);
				Util.SetDashPos(pHero.pDashInfo, pHero.ptHero, (pHero.nAngle + 180) % 360);
			}
			else
			{
				// Shifts the skill by 12 for each group of three classes: classes 1 to 3 add 0 and
				// classes 4 to 6 add 12.
				int nChnagerType				= (GameGlobal.m_pSlotInfo.nClass - 1) / 3;
				pHero.pAttackInfo.nSkillNo		= Util.GetNo(nScpData[5] + 12 * nChnagerType);
				cHero.Hero_SetState(5, pHero.nAngle);
				pHero.pScpObj.nRepeat			= 0;
				pHero.pScpObj.nStopFrame		= -1;
			}
		}
		m_pScript.nCurState				= nScpData[0];
	}

	/// <summary>
	/// Plays an animation on a scripted monster, NPC or hero. The animation is operand 3 plus
	/// direction operand 4, with repeat and stop frame from operands 5 and 6, and the direction is
	/// kept as the stand animation. Only the type part of the code is checked, not the category.
	/// </summary>
	public void Script_ActObj()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		int nType			= Util.GetType(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		if (nType == 1)
		{
			int nMaxCount			= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon		= cMonster.m_pMon[i];
				if (pMon.bLive && pMon.nCode == nScpData[1] && 
					pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
				{
					pMon.nAniNo				= nScpData[3] + nScpData[4];
					pMon.nAngle				= Util.Get_DirToAngle(nScpData[4]);
					pMon.pScpObj.nRepeat	= nScpData[5];
					pMon.pScpObj.nStopFrame	= nScpData[6];
					pMon.pScpObj.nStandAniNo= nScpData[4];
					Util.FrameInfo_Init(pMon.pFrameInfo);
					pMon.pScpObj.bMove		= false;
					pMon.pScpObj.bAct		= true;

					break;
				}
			}
		}
		else if (nType == 4)
		{
			int nMaxCount			= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc		= cNpc.m_pNpc[i];
				if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
					pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
				{
					pNpc.nAniNo				= nScpData[3] + nScpData[4];
					pNpc.nAngle				= Util.Get_DirToAngle(nScpData[4]);
					pNpc.pScpObj.nRepeat	= nScpData[5];
					pNpc.pScpObj.nStopFrame	= nScpData[6];
					pNpc.pScpObj.nStandAniNo= nScpData[4];
					Util.FrameInfo_Init(pNpc.pFrameInfo);
					pNpc.pScpObj.bMove		= false;
					pNpc.pScpObj.bAct		= true;
					break;
				}
			}
		}
		else if (nType == 9)
		{
			if (pHero.bLive && pHero.pScpObj.bScript)
			{
				pHero.nAniNo				= nScpData[3] + nScpData[4];
				pHero.nAngle				= Util.Get_DirToAngle(nScpData[4]);
				pHero.pScpObj.nRepeat		= nScpData[5];
				pHero.pScpObj.nStopFrame	= nScpData[6];
				pHero.pScpObj.nStandAniNo	= nScpData[4];
				Util.FrameInfo_Init(pHero.pFrameInfo);
				pHero.pScpObj.bMove			= false;
				pHero.pScpObj.bAct			= true;
			}
		}
		m_pScript.nCurState					= nScpData[0];
	}

	/// <summary>
	/// Sends a scripted object walking to a tile, to end facing operand 5. The speed is (operand 6
	/// + 1) &lt;&lt; 3, so 0 gives 8, 1 gives 16 and 3 gives 32; Script_ObjMove_Proc moves it each
	/// frame, and while skipping it is placed at the target at once.
	/// </summary>
	public void Script_MoveObj()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[6]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nType			= Util.GetType(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		Util.SetPointTile(this.ptCurPos, nScpData[3], nScpData[4]);
		if (nType == 1)
		{
			int nMaxCount			= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon		= cMonster.m_pMon[i];
				if (pMon.bLive && pMon.nCode == nScpData[1] && 
					pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
				{
					if (m_pScript.bSkip)
					{
						cMonster.Monster_SetState(pMon, 0, Util.Get_DirToAngle(nScpData[5]));
						cMonster.Monster_SetPos(pMon, this.ptCurPos.x, this.ptCurPos.y);
					}
					else
					{
						pMon.pScpObj.bAct				= false;
						pMon.pScpObj.bMove				= true;
						pMon.pScpObj.nMoveSpeed			= (nScpData[6] + 1) << 3;
						pMon.pScpObj.nMoveDir			= nScpData[5];
						Util.SetPoint(pMon.pScpObj.ptMove, this.ptCurPos);
						cMonster.Monster_SetState(pMon, 1, pMon.nAngle);
						cMap.PathSearch(pMon.pFindPath, pMon.ptMon, pMon.pScpObj.ptMove);
					}
					break;
				}
			}
		}
		else if (nType == 4)
		{
			int nMaxCount			= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc		= cNpc.m_pNpc[i];
				if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
					pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
				{
					if (m_pScript.bSkip)
					{
						cNpc.Npc_SetState(pNpc, 0, Util.Get_DirToAngle(nScpData[5]));
						cNpc.Npc_SetPos(pNpc, this.ptCurPos.x, this.ptCurPos.y);
					}
					else
					{
						pNpc.pScpObj.bAct				= false;
						pNpc.pScpObj.bMove				= true;
						pNpc.pScpObj.nMoveSpeed			= (nScpData[6] + 1) << 3;
						pNpc.pScpObj.nMoveDir			= nScpData[5];
						Util.SetPoint(pNpc.pScpObj.ptMove, this.ptCurPos);
						cNpc.Npc_SetState(pNpc, 1, pNpc.nAngle);
						cMap.PathSearch(pNpc.pFindPath, pNpc.ptNpc, pNpc.pScpObj.ptMove);
					}
					break;
				}
			}
		}
		else if (nType == 9)
		{
			if (pHero.bLive && pHero.pScpObj.bScript)
			{
				if (m_pScript.bSkip)
				{
					cHero.Hero_SetState(0, Util.Get_DirToAngle(nScpData[5]));
					cHero.Hero_SetPos(this.ptCurPos.x, this.ptCurPos.y);
				}
				else
				{
					pHero.pScpObj.bAct				= false;
					pHero.pScpObj.bMove				= true;
					pHero.pScpObj.nMoveSpeed		= (nScpData[6] + 1) << 3;
					pHero.pScpObj.nMoveDir			= nScpData[5];
					Util.SetPoint(pHero.pScpObj.ptMove, this.ptCurPos);
					cHero.Hero_SetState(1, pHero.nAngle);
					cMap.PathSearch(pHero.pFindPath, pHero.ptHero, pHero.pScpObj.ptMove);
				}
			}
		}
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Changes facing inside the current group of four animations. For example, animation 13 turned
	/// to direction 2 becomes 13 - 1 + 2 = 14.
	/// </summary>
	public void Script_TurnObj()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nType			= Util.GetType(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		if (nType == 1)
		{
			int nMaxCount			= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon		= cMonster.m_pMon[i];
				if (pMon.bLive && pMon.nCode == nScpData[1] && 
					pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
				{
					pMon.nAniNo		= pMon.nAniNo - (pMon.nAniNo % 4) + nScpData[3];
					pMon.nAngle		= Util.Get_DirToAngle(nScpData[3]);
					break;
				}
			}
		}
		else if (nType == 4)
		{
			int nMaxCount			= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc		= cNpc.m_pNpc[i];
				if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
					pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
				{
					pNpc.nAniNo		= pNpc.nAniNo - (pNpc.nAniNo % 4) + nScpData[3];
					pNpc.nAngle		= Util.Get_DirToAngle(nScpData[3]);
					break;
				}
			}
		}
		else if (nType == 9)
		{
			if (pHero.bLive && pHero.pScpObj.bScript)
			{
				pHero.nAniNo		= pHero.nAniNo - (pHero.nAniNo % 4) + nScpData[3];
				pHero.nAngle		= Util.Get_DirToAngle(nScpData[3]);
			}
		}
		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Places a scripted object at a tile at once, with map objects getting their position set
	/// directly; WARP records are handled by this same method.
	/// </summary>
	public void Script_TeleportObj()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		int nCategory			= Util.GetCategory(nScpData[1]);
		CHeroObj pHero			= cHero.m_pHero;
		Util.SetPointTile(this.ptCurPos, nScpData[3], nScpData[4]);
		if (nCategory == 6)
		{
			int nType			= Util.GetType(nScpData[1]);
			if (nType == 1)
			{
				int nMaxCount			= cMonster.m_nMonCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CMonObj pMon		= cMonster.m_pMon[i];
					if (pMon.bLive && pMon.nCode == nScpData[1] && 
						pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
					{
						this.cMonster.Monster_SetPos(pMon, this.ptCurPos.x, this.ptCurPos.y);
						break;
					}
				}
			}
			else if (nType == 4)
			{
				int nMaxCount			= cNpc.m_nNpcCount;
				for (int i = 0; i < nMaxCount; i++)
				{
					CNpcObj pNpc		= cNpc.m_pNpc[i];
					if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
						pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
					{
						cNpc.Npc_SetPos(pNpc, this.ptCurPos.x, this.ptCurPos.y);
						break;
					}
				}
			}
			else if (nType == 9)
			{
				if (pHero.bLive && pHero.pScpObj.bScript)
				{
					this.cHero.Hero_SetPos(this.ptCurPos.x, this.ptCurPos.y);
				}
			}
		}
		else if (nCategory == 15)
		{
			int nMaxCount			= cMapObject.m_nMapObjCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMapObj pMapObj		= cMapObject.m_pMapObj[i];
				if (pMapObj.bLive && pMapObj.nCode == nScpData[1] && 
					pMapObj.pScpObj.bScript && pMapObj.pScpObj.nIndex == nScpData[2])
				{
					Util.SetPoint(pMapObj.ptObj, this.ptCurPos);
					break;
				}
			}
		}
		m_pScript.nCurState					= nScpData[0];
	}

	/// <summary>
	/// Shows a speech line and stops until the player skips it. Operands 1 to 3 choose the speaker,
	/// face kind and face position, and operand 4 is the text length in bytes; when skipping or
	/// outside an event, the text is passed over so the cursor stays aligned.
	/// </summary>
	public void Script_Talk()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			m_pScript.nOffset[0]	+= nScpData[4];
			return;
		}

		Script_SetFace(nScpData[1], nScpData[2], nScpData[3]);

		// Zeroed so bytes from a longer previous line do not follow the new text.
		Util.Memset(pTalk, 0);
		Util.ArrayCopy(m_pScript.pData, m_pScript.nOffset[0], pTalk, nScpData[4]);
		m_pScript.nOffset[0]	+= nScpData[4];

		this.m_pTalk.pTalk		= Lean.LeanLocalization.GetText(ByteUtil.ToUTFString(pTalk), true);
		this.m_pTalk.nCurOffset	= 0;
		this.m_pTalk.nStartOffset = 0;
		// -1 makes SetTalkStr_Check start expanding at 0; after it, nDrawOffset is the expanded
		// length and the reveal starts from the beginning.
		this.m_pTalk.nDrawOffset= -1;
		m_pScript.bTalk			= true;
		m_pScript.nMode			= ForceScript.SCRIPT_MODE_STOP;
		this.SetTalkStr_Check(m_pTalk);

		m_pScript.nCurState		= nScpData[0];

		Util.FrameInfo_Init(this.pTalkFrameInfo);

		TalkModule talkModule = TalkModule.Instance;
		if (talkModule != null)
		{
			talkModule.SetTalkUI(true, string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Loads the speaker's face: NPC and monster codes take a resource id from their data, and the
	/// hero takes one from the class table. The previous face is released first, and with no id the
	/// face kind becomes -1, which stops Script_TalkDraw from drawing a face.
	/// </summary>
	public void Script_SetFace(int nCode, int nFaceKind, int nFacePos)
	{
		int nType			= Util.GetType(nCode);
		int nResId			= -1;
		if (nType == 4)
		{
			nResId			= DataUtil.GetInfo(nCode, 6);
		}
		else if (nType == 1)
		{
			nResId			= DataUtil.GetInfo(nCode, 44);
		}
		else if (nType == 9)
		{
			nResId			= DataUtil.GetInfo(6, 0, GameGlobal.m_pSlotInfo.nClass - 1, 6);
		}

		TextureLoader.Release(this.m_pFaceSpr.pImg[0]);
		if (nResId > 0)
		{
			nResId					= Util.GetNo(nResId);
			SpriteLoader.LoadFace(m_pFaceSpr, nResId);
		}
		else
		{
			nFaceKind				= -1;
		}

		this.m_pTalk.nCode			= nCode;
		this.m_pTalk.nFaceKind		= nFaceKind;
		this.m_pTalk.nFacePos		= nFacePos;

		Util.FrameInfo_Init(this.m_pTalk.pFrameInfo);
	}

	/// <summary>
	/// Stops for operand 1 frames, which Script_Delay_Proc counts down. Example: 30 resumes
	/// decoding within the 30th following frame.
	/// </summary>
	public void Script_Delay()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		m_pScript.bDelay	= true;
		m_pScript.nDelay	= nScpData[1];
		m_pScript.nMode		= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState = nScpData[0];
	}

	/// <summary>
	/// Shows the localized text as a toast without stopping playback; the text is passed over when
	/// skipping.
	/// </summary>
	public void Script_Notice()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			m_pScript.nOffset[0]	+= nScpData[2];
			return;
		}

		Util.Memset(pNotice, 0);
		Util.ArrayCopy(m_pScript.pData, m_pScript.nOffset[0], pNotice, nScpData[2]);
		m_pScript.nOffset[0]	+= nScpData[2];
		string notice					= Lean.LeanLocalization.GetText(ByteUtil.ToUTFString(pNotice), true);
		Singleton<ToastManager>.Instance.ShowMessage(notice);

		m_pScript.nCurState		= nScpData[0];
	}

	public void Script_Vib()
	{
		nScpData[1]						= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		// Vibrates the device and shakes the map, passing 12, the value of SCRIPT_DRAW_EFFECT, and
		// 60.
		cSound.SetVibrate();
		cMap.SetMapShake(ForceScript.SCRIPT_DRAW_EFFECT, 60);
		m_pScript.nCurState				= nScpData[0];
	}

	/// <summary>
	/// An operand 1 of 0 plays music operand 2 at once; any other value queues sound operand 2 to
	/// play after operand 3 frames. The queue is a ring of 5 slots, so a sixth queued sound reuses
	/// slot 0 and replaces it if it is still pending.
	/// </summary>
	public void Script_SoundStart()
	{
		nScpData[1]						= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]						= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]						= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		if (nScpData[1] == 0)
		{
			cSound.Bgm_Play(nScpData[2]);
		}
		else
		{
			m_pScript.bSndDelay[m_pScript.nSndIndex]	= true;
			m_pScript.nSndNo[m_pScript.nSndIndex]		= nScpData[2];
			m_pScript.nSndDelay[m_pScript.nSndIndex]	= nScpData[3];
			if (++m_pScript.nSndIndex >= 5)
			{
				m_pScript.nSndIndex						= 0;
			}
		}
		m_pScript.nCurState				= nScpData[0];
	}

	/// <summary>
	/// Has no operands, so nothing is read before the event check.
	/// </summary>
	public void Script_SoundStop()
	{
		if (!bEvent)
		{
			return;
		}

		cSound.Sound_Stop();
		m_pScript.nCurState				= nScpData[0];
	}

	public void Script_GiveExp()
	{
	}

	/// <summary>
	/// Operands are read so the cursor stays aligned, and only the state is recorded; GIVE_ITEM and
	/// DEL_ITEM behave the same way.
	/// </summary>
	public void Script_GiveGold()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		m_pScript.nCurState			= nScpData[0];
	}

	public void Script_GiveItem()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		m_pScript.nCurState			= nScpData[0];
	}

	public void Script_DelItem()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		m_pScript.nCurState			= nScpData[0];
	}

	/// <summary>
	/// Stores the operand for GoGame, which decides at the end of playback where the hero stays.
	/// </summary>
	public void Script_GoGame()
	{
		nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		this.m_nGoGame	= nScpData[1];
		m_pScript.nCurState	= nScpData[0];
	}

	/// <summary>
	/// With the FADEIN opcode as the argument, it reads the fade type from the data; any other
	/// argument is used as the fade type itself and is accepted outside an event. Script_Fade_Proc
	/// then counts nFadeFrame down from 25 while playback is stopped.
	/// </summary>
	public void Script_FadeIn(int nType)
	{
		if (nType == ForceScript.SCRIPT_FADEIN)
		{
			nScpData[1]			= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

			if (!bEvent)
			{
				return;
			}
		}
		else
		{
			nScpData[1]			= nType;
		}
		m_pScript.nFadeType			= nScpData[1];
		m_pScript.nFadeFrame		= ForceScript.SCRIPT_FADEFRAME;
		m_pScript.nMode				= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState			= ForceScript.SCRIPT_FADEIN;
	}

	/// <summary>
	/// Counts nFadeFrame up from 0. A fade-out also ends skip mode: pending moves and camera scroll
	/// jump to their targets before bSkip is cleared.
	/// </summary>
	public void Script_FadeOut(int nType)
	{
		if (nType == ForceScript.SCRIPT_FADEOUT)
		{
			nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

			if (!bEvent)
			{
				return;
			}
		}
		else
		{
			nScpData[1]				= nType;
		}
		m_pScript.nFadeType			= nScpData[1];
		m_pScript.nFadeFrame		= 0;
		m_pScript.nMode				= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState			= ForceScript.SCRIPT_FADEOUT;
		if (m_pScript.bSkip)
		{
			this.Script_ObjMove_Proc();
			this.Script_MapMove_Proc();
			m_pScript.bSkip			= false;
		}
	}

	/// <summary>
	/// Starts an emoticon with fresh frame info; Set_DelEmoticon clears one by setting animation -1
	/// and frame -1.
	/// </summary>
	public void Set_Emoticon(CEmoticon pEmoticon, int nAni, int nRepeat)
	{
		pEmoticon.nAni						= nAni;
		pEmoticon.nRepeat					= nRepeat;
		Util.FrameInfo_Init(pEmoticon.pFrameInfo);
	}

	public void Set_DelEmoticon(CEmoticon pEmoticon)
	{
		pEmoticon.nAni						= -1;
		pEmoticon.nRepeat					= 0;
		Util.SetFrameInfo(pEmoticon.pFrameInfo, -1);
	}

	/// <summary>
	/// Shows an emoticon over a scripted object; the hero gets it without the live and scripted
	/// checks used for monsters and NPCs.
	/// </summary>
	public void Script_Emoticon()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		int nType			= Util.GetType(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		if (nType == 1)
		{
			int nMaxCount			= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon		= cMonster.m_pMon[i];
				if (pMon.bLive && pMon.nCode == nScpData[1] && 
					pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
				{
					Set_Emoticon(pMon.pEmoticon, nScpData[3], nScpData[4]);
					break;
				}
			}
		}
		else if (nType == 4)
		{
			int nMaxCount			= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc		= cNpc.m_pNpc[i];
				if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
					pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
				{
					Set_Emoticon(pNpc.pEmoticon, nScpData[3], nScpData[4]);
					break;
				}
			}
		}
		else if (nType == 9)
		{
			Set_Emoticon(pHero.pEmoticon, nScpData[3], nScpData[4]);
		}
		m_pScript.nCurState					= nScpData[0];
	}

	public void Script_WarpObj()
	{
		this.Script_TeleportObj();
	}

	/// <summary>
	/// Marks an object as warping for 8 frames.
	/// </summary>
	public void Set_WarpObj(CScriptObj pObj, CPoint ptPos)
	{
		pObj.bWarp						= true;
		pObj.nWarpFrame					= 8;
	}
	
	/// <summary>
	/// Records the state only; OnProcess has already skipped its operand.
	/// </summary>
	public void Script_SpecialEffect()
	{
		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		m_pScript.nCurState				= nScpData[0];
	}

	/// <summary>
	/// Darkens the map with operand 1; Script_DarkEnd passes -1 to clear it.
	/// </summary>
	public void Script_DarkStart()
	{
		nScpData[1]						= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		cMap.Set_MapDark(nScpData[1]);
		m_pScript.nCurState				= nScpData[0];
	}

	public void Script_DarkEnd()
	{
		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		cMap.Set_MapDark(-1);
		m_pScript.nCurState				= nScpData[0];
	}

	/// <summary>
	/// Stops until a touch lands in a rectangle around a tile, moved into screen space by
	/// subtracting the screen start. Example: point (500, 300), screen start (100, 50) and half
	/// sizes 40 and 30 give left 360, right 440, top 220, bottom 280. The rectangle is fixed when
	/// the record runs, so later camera moves do not shift it.
	/// </summary>
	public void Script_Touch()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		Util.SetPointTile(ptCurPos, nScpData[1], nScpData[2]);
		rtTouch.left			= ptCurPos.x - cMap.ptScreenStart.x - nScpData[3];
		rtTouch.right			= ptCurPos.x - cMap.ptScreenStart.x + nScpData[3];
		rtTouch.top				= ptCurPos.y - cMap.ptScreenStart.y - nScpData[4];
		rtTouch.bottom			= ptCurPos.y - cMap.ptScreenStart.y + nScpData[4];
		m_pScript.nMode			= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Opens display kind operand 1, which makes OnDraw draw layer 6 effects. It is ignored while
	/// skipping, whereas Script_DisplayClose checks only bEvent, so a display still closes during a
	/// skip.
	/// </summary>
	public void Script_DisplayOpen()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		nDisplayKind			= nScpData[1];
		m_pScript.nCurState		= nScpData[0];
	}

	public void Script_DisplayChange()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		//	위젯창 변경
		m_pScript.nCurState		= nScpData[0];
	}

	public void Script_DisplayClose()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		nDisplayKind			= ForceScript.SCRIPT_DISPLAYKIND_NONE;
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Sets the same rectangle as Script_Touch and stops. ScriptTouchCheck does not resume this
	/// state; Script_LongTouch_Proc does once nTouchTime counts past 20.
	/// </summary>
	public void Script_LongTouch()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		Util.SetPointTile(ptCurPos, nScpData[1], nScpData[2]);
		rtTouch.left			= ptCurPos.x - cMap.ptScreenStart.x - nScpData[3];
		rtTouch.right			= ptCurPos.x - cMap.ptScreenStart.x + nScpData[3];
		rtTouch.top				= ptCurPos.y - cMap.ptScreenStart.y - nScpData[4];
		rtTouch.bottom			= ptCurPos.y - cMap.ptScreenStart.y + nScpData[4];
		m_pScript.nMode			= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Same rectangle and wait as Script_LongTouch, also storing the direction from operand 5.
	/// </summary>
	public void Script_MoveTouch()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[3]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[4]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[5]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent || m_pScript.bSkip)
		{
			return;
		}

		Util.SetPointTile(ptCurPos, nScpData[1], nScpData[2]);
		rtTouch.left			= ptCurPos.x - cMap.ptScreenStart.x - nScpData[3];
		rtTouch.right			= ptCurPos.x - cMap.ptScreenStart.x + nScpData[3];
		rtTouch.top				= ptCurPos.y - cMap.ptScreenStart.y - nScpData[4];
		rtTouch.bottom			= ptCurPos.y - cMap.ptScreenStart.y + nScpData[4];
		nTouchDir				= nScpData[5];
		m_pScript.nMode			= ForceScript.SCRIPT_MODE_STOP;
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// Ends skip mode at this point: moves and camera scroll jump to their targets and the skip
	/// button is hidden, so the records that follow play normally. Script_SkipBreakEnd shows the
	/// button again.
	/// </summary>
	public void Script_SkipBreakStart()
	{
		if (!bEvent)
		{
			return;
		}

		if (m_pScript.bSkip)
		{
			this.Script_ObjMove_Proc();
			this.Script_MapMove_Proc();
			m_pScript.bSkip							= false;
		}

		TalkModule talkModule = TalkModule.Instance;
		talkModule.SetSkipUI(bScriptSkip = false);
		m_pScript.nCurState							= nScpData[0];
	}
	public void Script_SkipBreakEnd()
	{
		if (!bEvent)
		{
			return;
		}

		TalkModule talkModule = TalkModule.Instance;
		talkModule.SetSkipUI(bScriptSkip = true);
		m_pScript.nCurState							= nScpData[0];
	}

	public void Script_GetDrop()
	{
		if (!bEvent)
		{
			return;
		}

		m_pScript.nCurState							= nScpData[0];
	}

	public void Script_SetDrop()
	{
		nScpData[1]									= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]									= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		m_pScript.nCurState							= nScpData[0];
	}

	public void Script_DelEmoticon()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		nScpData[2]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);
		if (!bEvent)
		{
			return;
		}

		int nType			= Util.GetType(nScpData[1]);
		CHeroObj pHero		= cHero.m_pHero;
		if (nType == 1)
		{
			int nMaxCount			= cMonster.m_nMonCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CMonObj pMon		= cMonster.m_pMon[i];
				if (pMon.bLive && pMon.nCode == nScpData[1] && 
					pMon.pScpObj.bScript && pMon.pScpObj.nIndex == nScpData[2])
				{
					Set_DelEmoticon(pMon.pEmoticon);
					break;
				}
			}
		}
		else if (nType == 4)
		{
			int nMaxCount			= cNpc.m_nNpcCount;
			for (int i = 0; i < nMaxCount; i++)
			{
				CNpcObj pNpc		= cNpc.m_pNpc[i];
				if (pNpc.bLive && pNpc.nCode == nScpData[1] && 
					pNpc.pScpObj.bScript && pNpc.pScpObj.nIndex == nScpData[2])
				{
					Set_DelEmoticon(pNpc.pEmoticon);
					break;
				}
			}
		}
		else if (nType == 9)
		{
			Set_DelEmoticon(pHero.pEmoticon);
		}
		m_pScript.nCurState					= nScpData[0];
	}

	public void Script_ModeChange()
	{
		nScpData[1]				= ByteUtil.ToInt(m_pScript.pData, m_pScript.nOffset);

		if (!bEvent)
		{
			return;
		}

		// Passes operand 1 to the game info manager as the transform mode.
		cGameInfoManager.SetTransformMode(nScpData[1]);
		m_pScript.nCurState		= nScpData[0];
	}

	/// <summary>
	/// While skipping, it clears any delay and sets PLAY every frame, which also releases other
	/// stops, such as a fade-in wait. Otherwise it counts the delay down by one per frame.
	/// </summary>
	public void Script_Delay_Proc()
	{
		if (m_pScript.bSkip)
		{
			m_pScript.nDelay	= 0;
			m_pScript.bDelay	= false;
			m_pScript.nMode		= ForceScript.SCRIPT_MODE_PLAY;
			return;
		}

		if (!m_pScript.bDelay)
		{
			return;
		}

		// Example: an nDelay of 1 resumes in the first frame after the record.
		if (--(m_pScript.nDelay) <= 0)
		{
			m_pScript.nDelay	= 0;
			m_pScript.bDelay	= false;
			m_pScript.nMode		= ForceScript.SCRIPT_MODE_PLAY;
		}
	}

	/// <summary>
	/// Resumes playback and clears rtTouch on the 21st counted frame, after nTouchTime has been
	/// made positive.
	/// </summary>
	public void Script_LongTouch_Proc()
	{
		// 강제 이동 이후 터치 대기
		if (nTouchTime > 0)
		{
			if (++nTouchTime > 20)
			{
				nTouchTime				= 0;
				m_pScript.nMode			= ForceScript.SCRIPT_MODE_PLAY;
				Util.SetRect(rtTouch, 0, 0, 0, 0);
			}
		}
	}

	/// <summary>
	/// Each queued sound counts down one per frame and plays once it reaches 0 or below; countdowns
	/// pause during skip mode instead of firing.
	/// </summary>
	public void Script_SndDelay_Proc()
	{
		if (m_pScript.bSkip)
		{
			return;
		}

		for (int i = 0; i < 5; i++)
		{
			if (!m_pScript.bSndDelay[i])
			{
				continue;
			}
			if (--(m_pScript.nSndDelay[i]) <= 0)
			{
				m_pScript.nSndDelay[i]		= 0;
				m_pScript.bSndDelay[i]		= false;
				cSound.Sound_Play(m_pScript.nSndNo[i], false);
			}
		}
	}

	/// <summary>
	/// Reveals talk text only while a TALK record is the current state.
	/// </summary>
	public void Script_Talk_Proc()
	{
		if (m_pScript.nCurState != ForceScript.SCRIPT_TALK)
		{
			return;
		}
		this.Talk_Proc();
	}

	/// <summary>
	/// Advances every live object that has a pending scripted move. In skip mode, each one is
	/// placed at its target facing its final direction and its move flag is cleared.
	/// </summary>
	public void Script_ObjMove_Proc()
	{
		CHeroObj pHero		= cHero.m_pHero;
		int nMaxCount		= cMonster.m_nMonCount;
		if (pHero.bLive && pHero.pScpObj.bMove)
		{
			if (m_pScript.bSkip)
			{
				this.cHero.Hero_SetState(0, Util.Get_DirToAngle(pHero.pScpObj.nMoveDir));
				Util.SetPoint(pHero.ptHero, pHero.pScpObj.ptMove);
				pHero.pScpObj.bMove			= false;
			}
			else
			{
				this.cHero.ScriptHero_Move(pHero.pScpObj.nMoveSpeed, pHero.pScpObj.nMoveDir);
			}
		}
		for (int i = 0; i < nMaxCount; i++)
		{
			CMonObj pMon	= cMonster.m_pMon[i];
			if (!pMon.bLive || !pMon.pScpObj.bMove)
			{
				continue;
			}
			if (m_pScript.bSkip)
			{
				cMonster.Monster_SetState(pMon, 0, Util.Get_DirToAngle(pMon.pScpObj.nMoveDir));
				Util.SetPoint(pMon.ptMon, pMon.pScpObj.ptMove);
				pMon.pScpObj.bMove		= false;
			}
			else
			{
				cMonster.ScriptMonster_Move(pMon, pMon.pScpObj.nMoveSpeed, pMon.pScpObj.nMoveDir);
			}
		}
		nMaxCount	= cNpc.m_nNpcCount;
		for (int i = 0; i < nMaxCount; i++)
		{
			CNpcObj pNpc	= cNpc.m_pNpc[i];
			if (!pNpc.bLive || !pNpc.pScpObj.bMove)
			{
				continue;
			}
			if (m_pScript.bSkip)
			{
				cNpc.Npc_SetState(pNpc, 0, Util.Get_DirToAngle(pNpc.pScpObj.nMoveDir));
				Util.SetPoint(pNpc.ptNpc, pNpc.pScpObj.ptMove);
				pNpc.pScpObj.bMove		= false;
			}
			else
			{
				cNpc.ScriptNpc_Move(pNpc, pNpc.pScpObj.nMoveSpeed, pNpc.pScpObj.nMoveDir);
			}
		}
	}

	/// <summary>
	/// Drives the hero's scripted dash (action 7) and skill (action 5), then updates distances.
	/// When the skill animation passes its last frame, the hero returns to the stand animation
	/// stored by the record and to state 0.
	/// </summary>
	public void Script_ObjSkill_Proc()
	{
		CHeroObj pHero	= cHero.m_pHero;

		if (!pHero.bLive)
		{
			return ;
		}

		Util.DashEffect_Proc(pHero.pDashInfo);

		if (pHero.nAction == 7)
		{
			cHero.ScriptDashDelay_Proc();
			cHero.HeroMove_Proc();
		}
		else if (pHero.nAction == 5)
		{
			// Example: with an 8-frame animation, the skill ends once nAniFrame reaches 8.
			if (pHero.pFrameInfo.nAniFrame > (pHero.pSpr.pSprAni[pHero.nAniNo].nCnt - 1))
			{
				pHero.nAniNo				= pHero.pScpObj.nStandAniNo;
				Util.SetFrameInfo(pHero.pFrameInfo, 0);
				pHero.pScpObj.nRepeat		= 1;
				pHero.pScpObj.nStopFrame	= -1;
				cHero.Hero_SetState(0, pHero.nAngle);
			}
			cHero.Hero_SkillTarget_Proc();
		}
		cDistance.Distance_Proc();
	}

	/// <summary>
	/// Moves the camera one step of nMapMoveSpeed toward the target; a step that would overshoot on
	/// either axis lands exactly on the target and ends the scroll. Example: a target 20 units away
	/// along one axis at speed 8 leaves 12, then 4, then snaps on the third frame.
	/// </summary>
	public void Script_MapMove_Proc()
	{
		if (!m_pScript.bMapMove)
		{
			return;
		}
		if (m_pScript.bSkip)
		{
			Util.SetPoint(m_pScript.ptMap, m_pScript.ptMapTarget);
			m_pScript.bMapMove	= false;
			cMap.Map_Scroll();
			return;
		}
		int nAngle				= Util.Get_CalcuAngle(m_pScript.ptMap, m_pScript.ptMapTarget, 180);
		double dSin				= Util.Get_MathSin(nAngle);
		double dCos				= -Util.Get_MathCos(nAngle);
		int nMoveX				= Util.ROUND_OFF(dSin * m_pScript.nMapMoveSpeed);
		int nMoveY				= Util.ROUND_OFF(dCos * m_pScript.nMapMoveSpeed);
		int nAbsX				= Util.ABS(m_pScript.ptMap.x - m_pScript.ptMapTarget.x);
		int nAbsY				= Util.ABS(m_pScript.ptMap.y - m_pScript.ptMapTarget.y);
		if (Util.ABS(nMoveX) > nAbsX || Util.ABS(nMoveY) > nAbsY)
		{
			Util.SetPoint(m_pScript.ptMap, m_pScript.ptMapTarget);
			m_pScript.bMapMove	= false;
		}
		else
		{
			m_pScript.ptMap.x	+= nMoveX;
			m_pScript.ptMap.y	+= nMoveY;
		}
	}

	/// <summary>
	/// Advances the repeat rules of the 150 map effect slots. nRepeat 0 plays once and frees the
	/// slot after the last frame, or after nStopFrame when one is set; 1 loops; 2 holds on the last
	/// frame, or on nStopFrame when set. Example: 6 frames, nRepeat 0 and no stop frame reset the
	/// slot when the frame reaches 6.
	/// </summary>
	public void Script_Effect_Proc()
	{
		for (int i = 0; i < 150; i++)
		{
			CEffect pEffect		= cMap.m_pEffect[i];
			if (!pEffect.bEffect)
			{
				continue;
			}
			if (pEffect.nRepeat == 0)
			{
				if (pEffect.nStopFrame == -1)
				{
					if (pEffect.pFrameInfo.nAniFrame > (pEffect.nAniCnt - 1))
					{
						cMap.Set_Effect_Reset(pEffect);
					}
				}
				else
				{
					if (pEffect.pFrameInfo.nAniFrame > pEffect.nStopFrame)
					{
						cMap.Set_Effect_Reset(pEffect);
					}
				}
			}
			else if (pEffect.nRepeat == 1)
			{
				if (pEffect.pFrameInfo.nAniFrame > (pEffect.nAniCnt - 1))
				{
					Util.FrameInfo_Init(pEffect.pFrameInfo);
				}
			}
			else if (pEffect.nRepeat == 2)
			{
				if (pEffect.nStopFrame == -1)
				{
					if (pEffect.pFrameInfo.nAniFrame > (pEffect.nAniCnt - 1))
					{
						Util.SetFrameInfo(pEffect.pFrameInfo, (pEffect.nAniCnt - 1));
					}
				}
				else
				{
					Util.SetFrameInfo(pEffect.pFrameInfo, pEffect.nStopFrame);
				}
			}
		}
	}

	/// <summary>
	/// Reveals one more character each frame and sends the visible part to the talk UI, naming the
	/// player for hero lines and the speaker from the data for others. Example: expanded text "Hi"
	/// has nDrawOffset 2, so frame 1 shows "H", frame 2 shows "Hi", and frame 3 clamps at 2 and
	/// sends nothing.
	/// </summary>
	public void Talk_Proc()
	{
		if (++(this.m_pTalk.nCurOffset) > this.m_pTalk.nDrawOffset)
		{
			this.m_pTalk.nCurOffset = this.m_pTalk.nDrawOffset;
		}
		else
		{
			string talk					= this.SetTalkStr(this.m_pTalk);
			TalkModule talkModule = TalkModule.Instance;
			if (talkModule != null)
			{
				int nType				= Util.GetType(this.m_pTalk.nCode);
				if (nType == 9)
				{
					talkModule.SetTalkUI(true, GameGlobal.m_pSlotInfo.pName, talk);
				}
				else
				{
					talkModule.SetTalkUI(true, DataUtil.GetText(this.m_pTalk.nCode, 0, true), talk);
				}
			}
		}
	}
	
	/// <summary>
	/// The first call during a reveal sets the cursor one before the end, so the next Talk_Proc
	/// shows the whole line. Once the line is fully shown, SetTalkStr_Check finds nothing after it
	/// and playback resumes.
	/// </summary>
	public void TalkSkip()
	{
		if (m_pScript.nCurState != ForceScript.SCRIPT_TALK)
		{
			return;
		}
		if (this.m_pTalk.nCurOffset < this.m_pTalk.nDrawOffset)
		{
			this.m_pTalk.nCurOffset = this.m_pTalk.nDrawOffset - 1;
		}
		else if (!this.SetTalkStr_Check(this.m_pTalk))
		{
			m_pScript.nMode			= ForceScript.SCRIPT_MODE_PLAY;
		}
	}

	/// <summary>
	/// Expands the text from the offset after nDrawOffset: '/' and '|' become a line break and '$'
	/// the player's name. The string is replaced by the expanded part and nDrawOffset is set to its
	/// length, so "a/b" becomes "a\r\nb" with nDrawOffset 4. It returns false when nothing is left,
	/// which is how a second call on the same line reports the line finished.
	/// </summary>
	public bool SetTalkStr_Check(CTalk pTalk)
	{
		string talk					= pTalk.pTalk;
		int nCount					= talk.Length;
		pTextBuilder.Remove(0, pTextBuilder.Length);
		pTalk.nStartOffset			= ++(pTalk.nDrawOffset);

		if (pTalk.nStartOffset >= nCount)
		{
			return false;
		}

		for (int i = pTalk.nStartOffset; i < nCount; i++)
		{
			string talk2			= talk.Substring(i, 1);
			if ("/".Equals(talk2) || "|".Equals(talk2))
			{
				pTextBuilder.Append("\r\n");
			}
			else if ("$".Equals(talk2))
			{
				pTextBuilder.Append(GameGlobal.m_pSlotInfo.pName);
			}
			else
			{
				pTextBuilder.Append(talk2);
			}
		}
		pTalk.pTalk				= pTextBuilder.ToString();
		pTalk.nDrawOffset		= pTalk.pTalk.Length;

		return true;
	}

	/// <summary>
	/// Returns the revealed part, from nStartOffset up to nCurOffset; offsets 0 and 3 give the
	/// first three characters.
	/// </summary>
	public string SetTalkStr(CTalk pTalk)
	{
		string talk					= pTalk.pTalk;
		int nDrawOffset				= pTalk.nCurOffset;
		int nStartOffset			= pTalk.nStartOffset;

		if (nDrawOffset == nStartOffset)
		{
			nStartOffset			= 0;
			nDrawOffset				= nDrawOffset - 1;
		}
		return talk.Substring(nStartOffset, nDrawOffset - nStartOffset);
	}

	/// <summary>
	/// Turns on skip mode: handlers then jump moves and scrolls to their ends and drop talk, delays
	/// and effects, until a FADEOUT or SKIPBREAKSTART turns it off.
	/// </summary>
	public void ScriptSkip()
	{
		m_pScript.bSkip			= true;
		return;
	}

	/// <summary>
	/// Example: a fade-in from 25 reaches 0 after 25 frames and resumes on the 26th while showing
	/// the skip button; a fade-out from 0 resumes when the count passes 25 and hides the button.
	/// </summary>
	public void Script_Fade_Proc()
	{
		if (m_pScript.nCurState == ForceScript.SCRIPT_FADEIN)
		{
			// While END_NETWORK is pending, the fade-in frame stays where it is and playback stays
			// stopped.
			if (nChangeState != ForceScript.SCRIPT_STATE_END_NETWORK)
			{
				if (--(m_pScript.nFadeFrame) < 0)
				{
					m_pScript.nFadeFrame	= 0;
					m_pScript.nMode			= ForceScript.SCRIPT_MODE_PLAY;
					TalkModule talkModule = TalkModule.Instance;
					talkModule.SetSkipUI(bScriptSkip = true);
				}
			}
			FadeModule.Instance.SetFadeAlpha(m_pScript.nFadeFrame);
		}
		else if (m_pScript.nCurState == ForceScript.SCRIPT_FADEOUT)
		{
			if (++(m_pScript.nFadeFrame) > ForceScript.SCRIPT_FADEFRAME)
			{
				m_pScript.nFadeFrame	= ForceScript.SCRIPT_FADEFRAME;
				m_pScript.nMode			= ForceScript.SCRIPT_MODE_PLAY;
				TalkModule talkModule	= TalkModule.Instance;
				talkModule.SetSkipUI(bScriptSkip = false);
			}
			FadeModule.Instance.SetFadeAlpha(m_pScript.nFadeFrame);
		}
	}

	/// <summary>
	/// Draws the map first, then display effects, then the speaker's face on top.
	/// </summary>
	public void OnDraw()
	{
		cMap.Map_Draw();
		this.Script_Display_Draw();
		this.Script_TalkDraw(m_pScript.nCurState);
	}

	/// <summary>
	/// Hides the talk UI outside a TALK state; otherwise it draws the face. Example: face kind 1 at
	/// position 1 uses animation (1 &lt;&lt; 1) + 1 + 2 = 5 drawn at x 1100, and position 0 draws
	/// at x 0.
	/// </summary>
	public void Script_TalkDraw(int nState)
	{
		if (nState != ForceScript.SCRIPT_TALK)
		{
			TalkModule talkModule = TalkModule.Instance;
			if (talkModule != null)
			{
				talkModule.SetTalkUI(false, null, null);
			}
			return;
		}
		int nAniNo				= (m_pTalk.nFaceKind << 1) + m_pTalk.nFacePos + 2;
		int nPosX				= m_pTalk.nFacePos * 1100;
		int nPosY				= 660;
		if (m_pTalk.nFaceKind >= 0)
		{
			int nZoom			= 137;
			cGraphics.Set_ZoomEffect(200, nPosX, nPosY, 0, nZoom, nZoom, 100);
			cSprite.Sprite_drawAni(m_pFaceSpr, null, nAniNo, m_pTalk.pFrameInfo, nPosX, nPosY, 1);
			cGraphics.ZoomEffect_Init();
		}
	}
	
	/// <summary>
	/// Draws effect layer 6 only while DISPLAYOPEN has set a display kind.
	/// </summary>
	public void Script_Display_Draw()
	{
		if (nDisplayKind == ForceScript.SCRIPT_DISPLAYKIND_NONE)
		{
			return;
		}
		cMap.Effect_Draw(6);
	}
}
