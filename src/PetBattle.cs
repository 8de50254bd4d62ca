/*
 * Runs an automatic turn-based battle between two teams of up to eight pets each, held in one
 * sixteen-slot array where slots 0–7 are one side and slots 8–15 the other. Setup is Initialize,
 * then BattlePet_Release (the only code that fills the load caches with -1), Pet_SortInit,
 * Pet_Load and Pet_SetPos_Init or PetBattlePos_Setting. After setup, Object_Proc is called each
 * frame: it counts down the battle timer, picks the next attacker when the shared nSpeedFrame
 * delay runs out, and moves each live pet through approaching, attacking and returning home.
 * Targets go into the shared nTargetArray, which Target_Proc later reads. The draw methods render
 * pets, shadows, bars and link lines from the same per-pet state.
 */
using UnityEngine;

public class PetBattle {
	/// <summary>
	/// Created on first read of Instance and reused after that.
	/// </summary>
	private static PetBattle _instance;
	private Map cMap;
	private Util cUtil;
	private Monster cMonster;
	private PetManager cPetManager;
	private ForceSprite cSprite;
	private Graphics cGraphics;
	private GameUI cGameUI;
	private PetBattleManager cPetBattleManager;
	private PetSkillManager cPetSkillManager;
	private PetSkillEffect cPetSkillEffect;
	private Appoint cAppoint;
	/// <summary>
	/// Next free index in pPetSpr and pPetEffectSpr. It only grows during loading and is reset to 0
	/// by BattlePet_Release.
	/// </summary>
	private int nPetSprCount;
	private int nPetImgCount;
	/// <summary>
	/// nSprLoad maps spr.nMonNo to the pool index of its sprite and effect sprite. nImgLoad is
	/// keyed by spr.nSprNo and holds an index into pPetImg. -1 marks an entry as not loaded.
	/// </summary>
	private int[] nSprLoad;
	private int[] nImgLoad;
	/// <summary>
	/// Side whose turn it is: 0 scans slots 0–7 for an attacker, 1 scans slots 8–15. It is flipped
	/// with ^= 1 after each action or each side that has no one left to act.
	/// </summary>
	private int nAttackOrder;
	/// <summary>
	/// Round counter. A pet may act only while its nCurTurn equals this value, and Pet_Return bumps
	/// nCurTurn, so each pet acts once per round.
	/// </summary>
	private int nBattleTurn;
	/// <summary>
	/// Counts how many times in a row no attacker was found. Two misses mean neither side has
	/// anyone left this round.
	/// </summary>
	private int nTurnOver;
	/// <summary>
	/// Frames left before Object_Proc calls SetAttackerOrder again. It stays at 0 while a pet is
	/// acting, because only Set_BattleStart_Init, BattleTurnOver_Check and Pet_Return set it again.
	/// </summary>
	private int nSpeedFrame;
	/// <summary>
	/// Slot of the pet that last started a skill, or -1. Its anger is emptied just before the next
	/// attacker is picked.
	/// </summary>
	private int nBeforeSkillPet;
	/// <summary>
	/// Slots below 8 face angle 90 and stand left of the battle centre. Slots 8 and up face 270 and
	/// mirror them to the right.
	/// </summary>
	public CBattlePetObj[] m_pBattlePet = new CBattlePetObj[16];
	public CSprite m_pPetBattleSpr = new CSprite();
	private CSprite[] pPetSpr = new CSprite[16];
	private CSprite[] pPetEffectSpr = new CSprite[16];
	private CImage[] pPetImg = new CImage[16];
	/// <summary>
	/// Scratch value shared by Target_Proc and both Set_Appoint overloads. Each use resets it
	/// first.
	/// </summary>
	private CActionValue pActionValue = new CActionValue();
	/// <summary>
	/// Formation offsets for the eight slots of a side, relative to the battle centre. The second
	/// side negates X to mirror the first.
	/// </summary>
	private int[] nPetPosX = new int[] { -120, -210, -210, -300, -300, -390, -390, -480 };
	private int[] nPetPosY = new int[] { 0, -65, 65, -130, 130, -65, 65, 0 };
	/// <summary>
	/// Pairs of preferred opponent slots, indexed by (attacker slot % 8) * 2. -1 skips that entry.
	/// For example, attacker slot 3 reads entries 6 and 7, which give slot 3 and -1, so it aims at
	/// the opposing slot 3 first.
	/// </summary>
	private int[] nBattleOrder = new int[] { 0, 7, 1, 5, 2, 6, 3, -1, 4, -1, 1, 5, 2, 6, 0, 7 };
	/// <summary>
	/// For a target slot (mod 8), the same-side slot that SetTargetIndex_Width adds as a second
	/// target; -1 means none. For example, slot 2 pairs with slot 6, and slot 3 has no partner.
	/// </summary>
	private int[] nWidthOrder = new int[] { 7, 5, 6, -1, -1, 1, 2, 0 };
	/// <summary>
	/// Same idea for SetTargetIndex_Height. For example, slot 1 pairs with 2 and slot 4 with 3,
	/// while slots 0 and 7 have no partner.
	/// </summary>
	private int[] nHeightOrder = new int[] { -1, 2, 1, 4, 3, 6, 5, -1 };
	/// <summary>
	/// Targets of the current attack: index 0 is the main target, the following indices hold extra
	/// targets, and -1 marks unused entries. SetTargetIndex fills it, and Target_Proc hands it to
	/// the skill effects.
	/// </summary>
	private int[] nTargetArray = new int[8];
	/// <summary>
	/// Scratch list of candidate slots for SetTargetIndex_Random.
	/// </summary>
	private int[] nTempTargetArray = new int[8];
	
	/// <summary>
	/// Allocates every pet object and pool entry up front, so no slot is ever null and loading only
	/// fills existing objects.
	/// </summary>
	public PetBattle() {
		for ( int i = 0; i < 16; i++ ) {
			m_pBattlePet[i] = new CBattlePetObj();
		}
		for ( int i = 0; i < 16; i++ ) {
			pPetSpr[i] = new CSprite();
		}
		for ( int i = 0; i < 16; i++ ) {
			pPetEffectSpr[i] = new CSprite();
		}
		for ( int i = 0; i < 16; i++ ) {
			pPetImg[i] = new CImage();
		}
	}
	
	public static PetBattle Instance {
		get {
			if ( _instance == null ) {
				_instance = new PetBattle();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Must run before any other method, since every later call goes through these cached
	/// singletons. The load caches are created zero-filled here and are only set to -1 by
	/// BattlePet_Release.
	/// </summary>
	public void Initialize() {
		cMap = Map.Instance;
		cUtil = Util.Instance;
		cMonster = Monster.Instance;
		cPetManager = PetManager.Instance;
		cSprite = ForceSprite.Instance;
		cGraphics = Graphics.Instance;
		cGameUI = GameUI.Instance;
		cPetBattleManager = PetBattleManager.Instance;
		cPetSkillManager = PetSkillManager.Instance;
		cPetSkillEffect = PetSkillEffect.Instance;
		cAppoint = Appoint.Instance;
		nSprLoad = new int[DataUtil.DATA_MONSTER_KIND_COUNT];
		nImgLoad = new int[DataUtil.DATA_MONSTER_KIND_COUNT];
	}
	
	/// <summary>
	/// Registers the sixteen pets in the map's sort table at entries 161–176, takes every pet out
	/// of play, and clears all thirty buff slots of each pet. It then resets the turn state.
	/// </summary>
	public void Pet_SortInit() {
		int offset = 161;
		for ( int i = 0; i < 16; i++ ) {
			cMap.Set_ObjectSort_Info( cMap.m_pSort[offset + i], 5, 0, i );
			m_pBattlePet[i].bLive = false;
			for ( int j = 0; j < 30; j++ ) {
				cPetSkillManager.PetBuffInfo_Init( m_pBattlePet[i].pBuff[j] );
			}
		}

		Set_BattleStart_Init();
	}

	public void Pet_Load() {
		for ( int i = 0; i < 16; i++ ) {
			CBattlePetObj pet = m_pBattlePet[i];
			// A zero code marks an empty slot. The pet gets no sprite and never becomes live.
			if ( pet.nCode == 0 ) {
				continue;
			}
			int monRank = DataUtil.GetInfo( pet.nCode, 1 );
			// Pets whose data rank is 1 or 2 also load the boss skill effect for their element.
			if ( monRank == 1 || monRank == 2 ) {
				cPetSkillEffect.BossPetSkillEffect_Load( pet.pPetInfo.nElement );
			}
			Pet_Sprite_Load( pet, i );
		}

		// UI sprite used by PetHP_Draw, Shadow_Draw and PetLink_Draw.
		SpriteLoader.LoadSprite( m_pPetBattleSpr,
			AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.EFFECT ), 
			"msd_petbattle",
			"petbattle" );
	}
	
	/// <summary>
	/// Starts the 5400-frame battle timer, which Object_Proc decrements once per call, and places
	/// both formations. For example, with ptPos (1000, 500), slot 1 lands at (790, 435) and slot 9
	/// at (1210, 435).
	/// </summary>
	public void Pet_SetPos_Init(CPoint ptPos) {
		cPetBattleManager.m_nPetBattleRemain = 5400;
		cPetBattleManager.m_nPetBattleState = 0;

		for ( int i = 0; i < 16; i++ ) {
			CBattlePetObj pPet = m_pBattlePet[i];
			if ( i < 8 ) {
				Pet_SetPos( pPet, ptPos.x + nPetPosX[i], ptPos.y + nPetPosY[i] );
			}
			else {
				Pet_SetPos( pPet, ptPos.x - nPetPosX[i - 8], ptPos.y + nPetPosY[i - 8] );
			}
			// ptStart is the home point that Pet_Return walks back to and that HP bars and link
			// lines are drawn at.
			Util.SetPoint( pPet.ptStart, pPet.ptPet );
			
			// Only occupied slots change state, because Pet_SetState reaches Pet_SetAngle, which
			// reads the sprite that Pet_Sprite_Load assigned.
			if ( pPet.nCode != 0 ) {
				Pet_SetState( pPet, 0 );
			}
		}
	}
	
	/// <summary>
	/// Loads assets once per monster. The first pet of a monster takes the next pool slot for its
	/// sprite ("msd_z_" plus the sprite number zero-padded to three digits, so 7 gives "msd_z_007")
	/// and for its effect sprite. Later pets of the same monster share those objects. It then sets
	/// up the pet and registers it for map sorting.
	/// </summary>
	public void Pet_Sprite_Load( CBattlePetObj pPet, int nIndex ) {
		int nMonCode = DataUtil.GetInfo( pPet.nCode, 0 );
		CMonSprInfo spr = Monster.GetMonsterSpriteNo( nMonCode );
		if ( nSprLoad[spr.nMonNo] == -1 ) {
			SpriteLoader.LoadSprite(
				pPetSpr[nPetSprCount],
				AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.MONSTER ),
				string.Format( "msd_z_{0:D3}", spr.nSprNo ) );
			pPet.pSpr = pPetSpr[nPetSprCount];
			// The image cache is keyed by nSprNo, but the file name comes from nImgNo.
			if ( nImgLoad[spr.nSprNo] == -1 ) {
				TextureLoader.Load(
					pPetImg[nPetImgCount],
					AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.MONSTER ),
					string.Format( "z_{0:D3}", spr.nImgNo ) );
				pPet.pSpr.pImg[0] = pPetImg[nPetImgCount];
				nImgLoad[spr.nSprNo] = nPetImgCount++;
			}
			else {
				pPet.pSpr.pImg[0] = pPetImg[nImgLoad[spr.nSprNo]];
			}
			// The counter is advanced only after the image step, so the effect sprite loaded next
			// goes into the same pool index as the sprite.
			nSprLoad[spr.nMonNo] = nPetSprCount++;
			
			SpriteLoader.LoadSprite( pPetEffectSpr[nSprLoad[spr.nMonNo]],
				AssetBundles.Bundles.Name( AssetBundles.Bundles.TYPE.MONSTER ),
				string.Format( "msd_zn_{0:D3}", spr.nImgNo ),
				string.Format( "zn_{0:D3}", spr.nImgNo ) );
		}
		else {
			pPet.pSpr = pPetSpr[nSprLoad[spr.nMonNo]];
			pPet.pSpr.pImg[0] = pPetImg[nImgLoad[spr.nSprNo]];
		}
		pPet.pEffectSpr = pPetEffectSpr[nSprLoad[spr.nMonNo]];
		Pet_Setting( pPet, nIndex );
		cMap.Set_ObjectSort_Info( 5, 0, nIndex, pPet.ptPet );
	}

	/// <summary>
	/// Resets a pet for a new battle. The zoom comes from data column 9, and 0 means 100 percent:
	/// for example, a 120-wide sprite at zoom 150 gives nWidth 180. HP starts at the pet's total
	/// from Get_PetInfo_Total, and anger starts at 60, below the 100 a skill needs.
	/// </summary>
	public void Pet_Setting( CBattlePetObj pPet, int nIndex ) {
		int zoom = DataUtil.GetInfo( pPet.nCode, 9 );
		if ( zoom == 0 ) {
			zoom = 100;
		}
		pPet.nWidth = Util.GetObjectWidth( pPet.pSpr, 0 ) * zoom / 100;
		pPet.nHeight = Util.GetObjectHeight( pPet.pSpr, 0 ) * zoom / 100;
		pPet.bLive = true;
		if ( nIndex < 8 ) {
			pPet.nAngle = 90;
		}
		else {
			pPet.nAngle = 270;
		}
		pPet.nShotFrame = -1;
		pPet.nCurHP = cPetManager.Get_PetInfo_Total( pPet.pPetInfo, 7 );
		pPet.nCurAngry = 60;
		// Matches nBattleTurn after Set_BattleStart_Init, so the pet may act in the first round.
		pPet.nCurTurn = 0;
		Pet_SetState( pPet, 0 );
		pPet.nUpperZ = 0;
		ActionList_Init( pPet );
		Util.AttackInfo_Init( pPet.pAttackInfo );
	}

	/// <summary>
	/// Places the hero 300 left and the opposing battle character 300 right of the centre, facing
	/// each other, then lays out both pet formations around the same point.
	/// </summary>
	public void PetBattlePos_Setting( CBattleObj pBattle , CPoint ptPos ) {
		Hero hero = Hero.Instance;
		BattleChar battlechar = BattleChar.Instance;
		hero.Hero_SetPos( ptPos.x - 300, ptPos.y );
		hero.Hero_SetState( 0, 90 );
		battlechar.Battle_SetPos( pBattle, ptPos.x + 300, ptPos.y );
		battlechar.Battle_SetState( pBattle, 0, 270 );
		Pet_SetPos_Init( ptPos );
	}

	/// <summary>
	/// Frees every pooled pet image, every effect-sprite image and the UI sprite image. It then
	/// rewinds the pool counters and fills both caches with -1, so the next Pet_Sprite_Load treats
	/// every monster as unloaded.
	/// </summary>
	public void BattlePet_Release() {
		for ( int i = 0; i < 16; i++ ) {
			TextureLoader.Release( pPetImg[i] );
			TextureLoader.Release( pPetEffectSpr[i].pImg[0] );
		}
		TextureLoader.Release( m_pPetBattleSpr.pImg[0] );
		nPetSprCount = 0;
		nPetImgCount = 0;
		Util.Memset( nSprLoad, -1 );
		Util.Memset( nImgLoad, -1 );
	}

	/// <summary>
	/// With bMove, the lift in nUpperZ is subtracted, so the buff icons drawn at this height follow
	/// a pet that blow movement has raised.
	/// </summary>
	public int Get_Pet_Height( CBattlePetObj pPet, bool bMove ) {
		int height = pPet.nHeight;
		if ( bMove ) {
			height -= pPet.nUpperZ;
		}
		return height;
	}

	/// <summary>
	/// The first attacker is picked 30 frames after this call.
	/// </summary>
	public void Set_BattleStart_Init() {
		nAttackOrder = 0;
		nBattleTurn = 0;
		nTurnOver = 0;
		nSpeedFrame = 30;
		SetBeforeSkillPet( -1 );
		cPetBattleManager.RefreshBattlePetPos();
		cPetBattleManager.CalculateEnemyBattlePetLink( false );
	}

	/// <summary>
	/// Called when the side in nAttackOrder had no one left to act. For example, if side 0 is done
	/// the first miss flips play to side 1; if side 1 is also done the second miss starts a new
	/// round with side 0. A delay of 1 makes the next frame try again at once.
	/// </summary>
	public void BattleTurnOver_Check() {
		if ( ( ++nTurnOver ) >= 2 ) {
			nAttackOrder = 0;
			nTurnOver = 0;
			nBattleTurn++;
		}
		nSpeedFrame = 1;
	}

	public int GetBattleTurn() {
		return nBattleTurn;
	}

	/// <summary>
	/// Chooses and starts the next action. The target is looked up before the attacker is checked,
	/// which is harmless because GetTargetIndex returns -1 for a missing attacker. If an attacker
	/// exists but finds no target, the other side is wiped out and the battle ends.
	/// </summary>
	public void SetAttackerOrder() {
		int nAttackerIndex = GetAttackerIndex();
		int nTargetIndex = GetTargetIndex( nAttackerIndex );
		if ( nAttackerIndex < 0 ) {
			nAttackOrder ^= 1;
			BattleTurnOver_Check();
		}
		else {
			nTurnOver = 0;
			if ( nTargetIndex < 0 ) {
				// Result 1 is sent when slots 0–7 run out of targets while attacking, which is the
				// same value Object_Proc sends when slots 0–7 lead on HP.
				if ( nAttackOrder == 0 ) {
					cPetBattleManager.PetBattle_Result( 1 );
				}
				else {
					cPetBattleManager.PetBattle_Result( 0 );
				}
			}
			else {
				CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
				CBattlePetObj pTarget = m_pBattlePet[nTargetIndex];
				pAttacker.nTargetIndex = nTargetIndex;
				pAttacker.nMoveAngle = Util.Get_CalcuAngle( pAttacker.ptPet, pTarget.ptPet, pAttacker.nAngle );

				// Buffs tick only here, so a pet's buff turns pass only when that pet is picked to
				// act.
				PetSkillBuff_Proc( pAttacker );
				// Buff 15 or 20 makes the pet give up its action. It walks straight home with
				// delay 1, and Pet_Return still uses up its turn. This return skips
				// SetTargetIndex.
				if ( pAttacker.pBuff[15].nTurn > 0 || pAttacker.pBuff[20].nTurn > 0 ) {
					pAttacker.nSpeedFrame = 1;
					pAttacker.nMoveAngle = Util.Get_CalcuAngle( pAttacker.ptPet, pAttacker.ptStart, pAttacker.nAngle );
					Pet_SetState( pAttacker, 2 );
					return;
				}
				else if ( pAttacker.nCurAngry < 100 ) {
					pAttacker.pAttackInfo.nSkillNo = -1;
					Pet_SetState( pAttacker, 1 );
				}
				else {
					// Buff 16 forces a normal attack even when anger is full.
					if ( pAttacker.pBuff[16].nTurn > 0 ) {
						pAttacker.pAttackInfo.nSkillNo = -1;
						Pet_SetState( pAttacker, 1 );
					}
					else {
						// The first skill number of the pet's data column 10 is used, and the pet
						// is remembered so its anger empties once its action is over.
						int[] nSkillInfo = DataUtil.GetInfoArray( pAttacker.nCode, 10, 3 );
						pAttacker.pAttackInfo.nSkillNo = nSkillInfo[0];
						SetBeforeSkillPet( nAttackerIndex );
						// Only slots 0–7 play the 25-frame CutSeen state before moving; slots 8–15
						// start moving at once.
						if ( nAttackOrder == 0 ) {
							Pet_SetState( pAttacker, 3 );
							cPetSkillEffect.SetCutSeenStart( pAttacker );
						}
						else {
							Pet_SetState( pAttacker, 1 );
						}
					}
				}
				SetTargetIndex( nAttackerIndex, nTargetIndex );
			}
		}
	}

	/// <summary>
	/// Returns the lowest slot on the acting side that is live, not in action 3, and has not yet
	/// acted this round; otherwise -1.
	/// </summary>
	public int GetAttackerIndex() {
		int nStartIndex, nEndIndex;
		if ( nAttackOrder == 0 ) {
			nStartIndex = 0;
			nEndIndex = 8;
		}
		else {
			nStartIndex = 8;
			nEndIndex = 16;
		}
		for ( int i = nStartIndex; i < nEndIndex; i++ ) {
			CBattlePetObj pPet = m_pBattlePet[i];
			if ( !pPet.bLive || pPet.nAction == 3 ) {
				continue;
			}
			if ( pPet.nCurTurn != nBattleTurn ) {
				continue;
			}
			return i;
		}
		return -1;
	}

	/// <summary>
	/// A normal attack (anger below 100) or a skill whose data column 1 is 0 aims at the opposing
	/// side. Any other skill returns the attacker's own slot as the anchor, so the SetTargetIndex
	/// helpers work on the attacker's own side, but only while the opposing side still has a pet in
	/// play.
	/// </summary>
	public int GetTargetIndex( int nAttackerIndex ) {
		if ( nAttackerIndex < 0 ) {
			return -1;
		}
		
		int rank;
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		if ( pAttacker.nCurAngry < 100 ) {
			rank = 0;
		}
		else {
			int[] nSkill = DataUtil.GetInfoArray( pAttacker.nCode, 10, 3 );
			rank = DataUtil.GetInfo( nSkill[0], 1 );
		}
		
		int nTargetIndex;
		if ( rank == 0 ) {
			int nStartTarget, nEndTarget, nPlusIndex;
			if ( nAttackerIndex < 8 ) {
				nStartTarget = 8;
				nEndTarget = 16;
				nPlusIndex = 8;
			}
			else {
				nStartTarget = 0;
				nEndTarget = 8;
				nPlusIndex = 0;
			}
			nTargetIndex = GetTargetIndex( nAttackerIndex, nStartTarget, nEndTarget, nPlusIndex );
		}
		else {
			if ( GetEnemyAlive_Check() < 0 ) {
				return -1;
			}
			nTargetIndex = nAttackerIndex;
		}
		return nTargetIndex;
	}
	
	/// <summary>
	/// % binds tighter than &lt;&lt;, so the pair index is (slot % 8) * 2. For example, attacker 10
	/// gives 4, which reads entries 2 and 6 and tries slots 2 and then 6 on side 0. If both are out
	/// of play, the first live slot in the range is used.
	/// </summary>
	public int GetTargetIndex( int nAttackerIndex, int nStartTarget, int nEndTarget, int nPlusIndex ) {
		int nOrderIndex = nAttackerIndex % 8 << 1;
		int nTargetIndex = -1;
		for ( int i = 0; i < 2; i++ ) {
			int nBattleIndex = nBattleOrder[nOrderIndex + i];
			if ( nBattleIndex < 0 ) {
				continue;
			}
			nBattleIndex += nPlusIndex;
			CBattlePetObj pTarget = m_pBattlePet[nBattleIndex];
			if ( !pTarget.bLive || pTarget.nAction == 3 ) {
				continue;
			}
			nTargetIndex = nBattleIndex;
			break;
		}
		if ( nTargetIndex < 0 ) {
			for ( int i = nStartTarget; i < nEndTarget; i++ ) {
				CBattlePetObj pTarget = m_pBattlePet[i];
				if ( !pTarget.bLive || pTarget.nAction == 3 ) {
					continue;
				}
				return i;
			}
		}
		return nTargetIndex;
	}

	/// <summary>
	/// Returns the first slot in play on the side opposite nAttackOrder, or -1 when that side has
	/// no pets left in play.
	/// </summary>
	public int GetEnemyAlive_Check() {
		int nStartTarget, nEndTarget;
		if ( nAttackOrder == 0 ) {
			nStartTarget = 8;
			nEndTarget = 16;
		}
		else {
			nStartTarget = 0;
			nEndTarget = 8;
		}
		for ( int i = nStartTarget; i < nEndTarget; i++ ) {
			CBattlePetObj pTarget = m_pBattlePet[i];
			if ( !pTarget.bLive || pTarget.nAction == 3 ) {
				continue;
			}
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Clears the target list and sets the main target. A normal attack stops there. For a skill,
	/// data column 2 chooses the spread: below 10 it is a count of random extras, 10 means linked
	/// pets, 20 and 30 mean fixed partners, 40 or 50 means lowest HP, and any other value means the
	/// whole side.
	/// </summary>
	public void SetTargetIndex( int nAttackerIndex, int nTargetIndex ) {
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		int nSkillNo = pAttacker.pAttackInfo.nSkillNo;
		Util.Memset( nTargetArray, -1 );
		nTargetArray[0] = nTargetIndex;
		if ( nSkillNo == -1 ) {
			return;
		}
		int nSkillRank = DataUtil.GetInfo( nSkillNo, 2 );
		if ( nSkillRank < 10 ) {
			int nSkillKind = DataUtil.GetInfo( nSkillNo, 1 );
			// Skills whose column 1 is 3 get the full count, taken from pets out of play. Others
			// get the count minus one, taken from live pets besides the main target. For example,
			// rank 3 gives the main target plus up to two extras.
			if ( nSkillKind == 3 ) {
				SetTargetIndex_Random( nTargetIndex, nSkillRank, false );
			}
			else {
				SetTargetIndex_Random( nTargetIndex, nSkillRank - 1, true );
			}
		}
		else if ( nSkillRank == 10 ) {
			SetTargetIndex_LinkTeam( nTargetIndex );
		}
		else if ( nSkillRank == 20 ) {
			SetTargetIndex_Width( nTargetIndex );
		}
		else if ( nSkillRank == 30 ) {
			SetTargetIndex_Height( nTargetIndex );
		}
		else if ( nSkillRank == 40 || nSkillRank == 50 ) {
			SetTargetIndex_LowHP( nTargetIndex );
		}
		else {
			SetTargetIndex_All( nTargetIndex );
		}
	}
	
	/// <summary>
	/// Picks targets from the side of nTargetIndex. With bLive, live pets other than the main
	/// target are written from index 1. Without it, occupied slots that are not live or are in
	/// action 3 are written from index 0, which replaces the main target. If there are no
	/// candidates the list is left unchanged.
	/// </summary>
	public void SetTargetIndex_Random( int nTargetIndex, int nTargetCount, bool bLive ) {
		int nAlive = 0;
		int nOffset = 0;
		if ( nTargetCount < 1 ) {
			return;
		}
		if ( bLive ) {
			int nOrderIndex = nTargetIndex / 8;
			int nStart = nOrderIndex * 8;
			int nEnd = ( nOrderIndex + 1 ) * 8;
			Util.Memset( nTempTargetArray, -1 );
			for ( int i = nStart; i < nEnd; i++ ) {
				CBattlePetObj pTarget = m_pBattlePet[i];
				if ( nTargetIndex == i || !pTarget.bLive || pTarget.nAction == 3 ) {
					continue;
				}
				nTempTargetArray[nAlive++] = i;
			}
			nOffset = 1;
		}
		else {
			int nOrderIndex = nTargetIndex / 8;
			int nStart = nOrderIndex * 8;
			int nEnd = ( nOrderIndex + 1 ) * 8;
			Util.Memset( nTempTargetArray, -1 );
			for ( int i = nStart; i < nEnd; i++ ) {
				CBattlePetObj pTarget = m_pBattlePet[i];
				if ( !pTarget.bLive || pTarget.nAction == 3 ) {
					if ( pTarget.nCode != 0 ) {
						nTempTargetArray[nAlive++] = i;
					}
				}
			}
		}
		if ( nAlive == 0 ) {
			return;
		}
		// When there are enough candidates, all of them are copied in slot order. Otherwise
		// Get_NotDuplicateValue returns nTargetCount positions in 0..nAlive-1 that select from the
		// candidates.
		if ( nTargetCount >= nAlive ) {
			Util.ArrayCopy( nTempTargetArray, 0, nTargetArray, nOffset, nAlive );
		}
		else {
			int[] nNotDuplicate = Util.Get_NotDuplicateValue( nAlive, nTargetCount );
			for ( int i = 0; i < nTargetCount; i++ ) {
				nTargetArray[i + nOffset] = nTempTargetArray[nNotDuplicate[i]];
			}
		}
	}

	/// <summary>
	/// The link lookup and the filling of the list are left to the battle manager.
	/// </summary>
	public void SetTargetIndex_LinkTeam( int nTargetIndex ) {
		CBattlePetObj pTarget = m_pBattlePet[nTargetIndex];
		cPetBattleManager.SetLinkPetArray( pTarget, nTargetArray, 1 );
	}

	/// <summary>
	/// Adds one partner from nWidthOrder at index 1, only if it is in play. For example, target 9
	/// is on side 1, and entry 1 gives 5, so slot 13 is added.
	/// </summary>
	public void SetTargetIndex_Width( int nTargetIndex ) {
		int nOrderIndex = nTargetIndex / 8;
		int nPosIndex = nWidthOrder[nTargetIndex % 8];
		if ( nPosIndex < 0 ) {
			return;
		}
		int i = nOrderIndex * 8 + nPosIndex;
		CBattlePetObj pTarget = m_pBattlePet[i];
		if ( !pTarget.bLive || pTarget.nAction == 3 ) {
			return;
		}
		nTargetArray[1] = i;
	}

	/// <summary>
	/// Adds the partner from nHeightOrder the same way. For example, target 12 maps through entry 4
	/// to 3, so slot 11 is added.
	/// </summary>
	public void SetTargetIndex_Height( int nTargetIndex ) {
		int nOrderIndex = nTargetIndex / 8;
		int nPosIndex = nHeightOrder[nTargetIndex % 8];
		if ( nPosIndex < 0 ) {
			return;
		}
		int i = nOrderIndex * 8 + nPosIndex;
		CBattlePetObj pTarget = m_pBattlePet[i];
		if ( !pTarget.bLive || pTarget.nAction == 3 ) {
			return;
		}
		nTargetArray[1] = i;
	}

	/// <summary>
	/// Replaces the main target with the pet in play that has the lowest current HP on the same
	/// side. The strict comparison keeps the lower slot on ties. If no pet is in play, index 0
	/// becomes -1.
	/// </summary>
	public void SetTargetIndex_LowHP( int nTargetIndex ) {
		CBattlePetObj pTarget;
		int nOrderIndex = nTargetIndex / 8;
		int nStart = nOrderIndex * 8;
		int nEnd = ( nOrderIndex + 1 ) * 8;
		int nLow = 10000000;
		int nTarget = -1;
		for ( int i = nStart; i < nEnd; i++ ) {
			pTarget = m_pBattlePet[i];
			if ( !pTarget.bLive || pTarget.nAction == 3 || pTarget.nCurHP >= nLow ) {
				continue;
			}
			nLow = pTarget.nCurHP;
			nTarget = i;
		}
		nTargetArray[0] = nTarget;
	}

	/// <summary>
	/// Adds every other pet in play on the side after the main target. At most seven extras fit in
	/// indices 1–7.
	/// </summary>
	public void SetTargetIndex_All( int nTargetIndex ) {
		CBattlePetObj pTarget;
		int nOrderIndex = nTargetIndex / 8;
		int nStart = nOrderIndex * 8;
		int nEnd = ( nOrderIndex + 1 ) * 8;
		int n = 1;
		for ( int i = nStart; i < nEnd; i++ ) {
			pTarget = m_pBattlePet[i];
			if ( nTargetIndex == i || !pTarget.bLive || pTarget.nAction == 3 ) {
				continue;
			}
			nTargetArray[n++] = i;
		}
	}

	public void Pet_SetPos( CBattlePetObj pPet, int nPosX, int nPosY ) {
		Util.SetPoint( pPet.ptPet, nPosX, nPosY );
	}

	public void Pet_SetPos( CBattlePetObj pPet, CPoint ptPos ) {
		Pet_SetPos( pPet, ptPos.x, ptPos.y );
	}

	/// <summary>
	/// States 1 and 2 both use movement action 1, and they restart it only when the pet is not
	/// already moving, so a walk in progress keeps its frame. State 3 starts a 25-frame CutSeen
	/// countdown. Every other state returns to action 0.
	/// </summary>
	public void Pet_SetState( CBattlePetObj pPet, int nState ) {
		if ( nState == 1 || nState == 2 ) {
			if ( pPet.nAction != 1 ) {
				Pet_SetAction( pPet, 1 );
			}
		}
		else {
			if ( nState == 3 ) {
				pPet.nCutSeenFrame = 25;
			}
			Pet_SetAction( pPet, 0 );
		}
		pPet.nState = nState;
	}

	/// <summary>
	/// Changing the action always restarts its frames and recomputes the animation number for the
	/// current facing.
	/// </summary>
	public void Pet_SetAction( CBattlePetObj pPet, int nAction ) {
		pPet.nAction = nAction;
		Util.FrameInfo_Init( pPet.pFrameInfo );
		Pet_SetAngle( pPet, pPet.nAngle );
	}
	
	/// <summary>
	/// The animation number is the sprite's base for the action (from nAct) plus the direction from
	/// the angle. It also resets nCurAttack so hits are counted from zero for the new animation.
	/// </summary>
	public void Pet_SetAngle( CBattlePetObj pPet, int nAngle ) {
		int[] nAcion = pPet.pSpr.nAct;
		int action = pPet.nAction;
		int nDir = Util.Get_AngleToDir( nAngle );
		pPet.nAngle = nAngle % 360;
		pPet.pAttackInfo.nCurAttack = 0;
		// For action 9, data column 10 of the pet's skill gives a charging base. A value of 0
		// falls back to the base for action 6.
		if ( action == 9 ) {
			int nSkillArrayNo = DataUtil.GetInfo( pPet.nCode, 10 );
			int nCharging = DataUtil.GetInfo( nSkillArrayNo, 10 );
			if ( nCharging == 0 ) {
				pPet.nAniNo = nAcion[6] + nDir;
			}
			else {
				pPet.nAniNo = nCharging + nDir;
			}
		}
		else {
			pPet.nAniNo = nAcion[action] + nDir;
		}
	}
	
	/// <summary>
	/// A normal attack, or a skill whose data column 9 is nonzero, reaches 80. A skill with column
	/// 9 equal to 0 reaches 2000. If the target has left play, the attacker goes idle and -1 is
	/// returned; otherwise Object_Proc treats a positive result as in range.
	/// </summary>
	public int Range_Pet_Check( int nAttackerIndex ) {
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		CBattlePetObj pTarget = m_pBattlePet[pAttacker.nTargetIndex];
		int nSkillNo = pAttacker.pAttackInfo.nSkillNo;
		if ( nSkillNo == -1 ) {
			pAttacker.nAtkRange = 80;
		}
		else {
			int nRange = DataUtil.GetInfo( nSkillNo, 9 );
			if ( nRange == 0 ) {
				pAttacker.nAtkRange = 2000;
			}
			else {
				pAttacker.nAtkRange = 80;
			}
		}
		if ( !pTarget.bLive || pTarget.nAction == 3 ) {
			Pet_SetState( pAttacker, 0 );
			return -1;
		}
		return Util.Check_Range( pAttacker.nAtkRange, pAttacker.ptPet, pTarget.ptPet, pAttacker.nAngle );
	}

	/// <summary>
	/// Steps toward the target along nMoveAngle at 16 per frame, or 128 when the manager's speed
	/// setting is nonzero. The first call only switches to the walk action. When the step passes
	/// the target, the pet is snapped to nAtkRange - 10 (70 for a range of 80) beside the target:
	/// to the right of a side-0 target and to the left of a side-1 target.
	/// </summary>
	public void Pet_Follow( CBattlePetObj pAttackerPet ) {
		if ( pAttackerPet.nTargetIndex < 0 ) {
			Pet_SetState( pAttackerPet, 0 );
			return;
		}
		CBattlePetObj pTarget = m_pBattlePet[pAttackerPet.nTargetIndex];
		int nFollowAngle = Util.Get_CalcuAngle( pAttackerPet.ptPet, pTarget.ptPet, pAttackerPet.nAngle );
		int nOrderIndex = pAttackerPet.nTargetIndex / 8;
		int petSpeed = ( cPetBattleManager.m_nPetBattle_Speed == 0 ) ? 16 : 128;
		bool bFollow = false;
		if ( !pTarget.bLive || pTarget.nAction == 3 ) {
			Pet_SetState( pAttackerPet, 0 );
			return;
		}
		if ( pAttackerPet.nAction != 1 ) {
			Pet_SetAction( pAttackerPet, 1 );
		}
		else {
			bFollow = Pet_TargetMoveValue( pAttackerPet, nFollowAngle, petSpeed, pAttackerPet.ptPet );
		}
		if ( bFollow ) {
			int nGab = pAttackerPet.nAtkRange - 10;
			if ( nOrderIndex == 0 ) {
				Pet_SetPos( pAttackerPet, pTarget.ptPet.x + nGab, pTarget.ptPet.y );
			}
			else {
				Pet_SetPos( pAttackerPet, pTarget.ptPet.x - nGab, pTarget.ptPet.y );
			}
		}
	}
	
	/// <summary>
	/// Walks back to ptStart in the same way. On arrival or overshoot, the pet's turn is used up,
	/// it snaps home and goes idle, play passes to the other side, and the pet's own nSpeedFrame
	/// sets the next delay: 35 after a skill, 1 after a normal attack or a skipped action.
	/// </summary>
	public void Pet_Return( CBattlePetObj pPet ) {
		int nReturnAngle = Util.Get_CalcuAngle( pPet.ptPet, pPet.ptStart, pPet.nAngle );
		int petSpeed = ( cPetBattleManager.m_nPetBattle_Speed == 0 ) ? 16 : 128;
		bool bReturn = false;
		if ( pPet.ptStart.x == pPet.ptPet.x && pPet.ptStart.y == pPet.ptPet.y ) {
			bReturn = true;
		}
		else if ( pPet.nAction != 1 ) {
			Pet_SetAction( pPet, 1 );
		}
		else {
			bReturn = Pet_TargetMoveValue( pPet, nReturnAngle, petSpeed, pPet.ptStart );
		}
		if ( bReturn ) {
			pPet.nCurTurn++;
			Pet_SetPos( pPet, pPet.ptStart );
			Pet_SetState( pPet, 0 );
			nAttackOrder ^= 1;
			nSpeedFrame = pPet.nSpeedFrame;
		}
	}

	/// <summary>
	/// Shifts the pet along an angle, with x from its sine and y from its negated cosine, both
	/// rounded. A speed of 0 leaves the pet where it is.
	/// </summary>
	public void Pet_MoveValue( CBattlePetObj pPet, int nAngle, int nMoveSpeed ) {
		if ( nMoveSpeed == 0 ) {
			return;
		}

		double xx = Util.Get_MathSin( nAngle );
		double yy = -Util.Get_MathCos( nAngle );
		int nValueX = Util.ROUND_OFF( xx * nMoveSpeed );
		int nValueY = Util.ROUND_OFF( yy * nMoveSpeed );
		
		Util.SetMovePoint( pPet.ptPet, nValueX, nValueY );
	}

	/// <summary>
	/// The angle gap is folded into 0–180. For example, 350 becomes 10, which means keep going,
	/// while a gap over 90 means the destination is already behind the fixed nMoveAngle. It checks
	/// before and after a step and returns true when the point has been passed, without moving in
	/// the first case.
	/// </summary>
	public bool Pet_TargetMoveValue( CBattlePetObj pPet, int nAngle, int nMoveSpeed, CPoint ptStart ) {
		int nTemp = Util.ABS( nAngle - pPet.nMoveAngle );
		if ( nTemp > 180 ) {
			nTemp = 360 - nTemp;
		}
		if ( nTemp > 90 ) {
			return true;
		}
		
		double xx = Util.Get_MathSin( pPet.nMoveAngle );
		double yy = -Util.Get_MathCos( pPet.nMoveAngle );
		int nValueX = Util.ROUND_OFF( xx * nMoveSpeed );
		int nValueY = Util.ROUND_OFF( yy * nMoveSpeed );
		
		Util.SetMovePoint( pPet.ptPet, nValueX, nValueY );
		
		nAngle = Util.Get_CalcuAngle( pPet.ptPet, ptStart, pPet.nAngle );
		nTemp = Util.ABS( nAngle - pPet.nMoveAngle );
		if ( nTemp > 180 ) {
			nTemp = 360 - nTemp;
		}

		return ( nTemp > 90 ) ? true : false;
	}
	
	/// <summary>
	/// Fires only on animation frames whose action value has nAtkFrame above 0, on the first play
	/// of the animation, and only with a target. A skill (action 9) sends the whole target list
	/// either as a buff, when the first target is on the attacker's side, or as a skill effect. A
	/// normal attack lands one hit on nTargetIndex through the map's target list.
	/// </summary>
	public void Target_Proc( int nAttackerIndex ) {
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		int nRealAttack = pAttacker.pSpr.pSprAni[pAttacker.nAniNo].pActionValue[pAttacker.pFrameInfo.nAniFrame].nAtkFrame;
		int nAttackOrder1 = nAttackerIndex / 8;
		int nAttackOrder2 = nTargetArray[0] / 8;
		if ( nRealAttack <= 0 || pAttacker.pFrameInfo.nRepeatCount != 0 || pAttacker.nTargetIndex < 0 ) {
			return;
		}
		CAttackInfo pAttackInfo = pAttacker.pAttackInfo;
		Util.ActionValue_Init( pActionValue );
		if ( pAttacker.nAction == 9 ) {
			pAttackInfo.nCurAttack++;
			if ( nAttackOrder1 == nAttackOrder2 ) {
				cPetSkillEffect.Set_PetBattle_BuffEffect( nAttackerIndex, nTargetArray, pActionValue );
			}
			else {
				cPetSkillEffect.Set_PetBattle_SkillEffect( nAttackerIndex, nTargetArray );
			}
		}
		else {
			pAttackInfo.nCurAttack++;
			pAttackInfo.nMaxAttack = 1;
			cMap.Set_TargetList( 3, nAttackerIndex, pAttackInfo, 3, pAttacker.nTargetIndex, pAttacker.nAngle, pActionValue );
		}
	}

	/// <summary>
	/// nShotFrame counts up to the length of action list kind 1, then drops a pet still in action 2
	/// back to action 0. nBlowFrame counts only while the current animation has a single frame, up
	/// to the length of kind 5, and then updates the frame info of a pet in action 3.
	/// </summary>
	public void Pet_Frame_Proc(CBattlePetObj pPet ) {
		if ( pPet.nShotFrame >= 0 ) {
			if ( ( ++pPet.nShotFrame ) >= Util.GetActionList_MaxFrame( 1 ) ) {
				pPet.nShotFrame = -1;
				if ( pPet.nAction == 2 ) {
					Pet_SetAction( pPet, 0 );
				}
			}
		}

		if ( pPet.nBlowFrame >= 0 ) {
			if ( pPet.pSpr.pSprAni[pPet.nAniNo].nCnt != 1 ) {
				return;
			}
			if ( ( ++pPet.nBlowFrame ) >= Util.GetActionList_MaxFrame( 5 ) ) {
				pPet.nBlowFrame = -1;
				if ( pPet.nAction == 3 ) {
					Util.SetFrameInfo( pPet.pFrameInfo, pPet.pSpr.pSprAni[pPet.nAniNo].nCnt );
				}
			}
		}
	}

	public void ActionList_Init( CBattlePetObj pPet ) {
		for ( int i = 0; i < 10; ++i ) {
			Util.ActionList_Init( pPet.pActionList[i] );
		}
	}
	
	/// <summary>
	/// Applies every active movement entry for this frame. The monster's data column 28 limits
	/// blows: they move the pet only when the value is 1 or lower, and lift it only when it is 0.
	/// Knock-back scales nValue by the table percentage, rounded: a value of 200 with a table entry
	/// of 30 gives (6000 + 50) / 100 = 60.
	/// </summary>
	public void PetMove_Proc(CBattlePetObj pPet ) {
		int nMonCode = DataUtil.GetInfo( pPet.nCode, 0 );
		int nMonPassive = DataUtil.GetInfo( nMonCode, 28 );
		for ( int i = 0; i < 10; i++ ) {
			CActionList pList = pPet.pActionList[i];
			if ( pList.nKind == 0 ) {
				continue;
			}
			if ( pList.nKind == 2 ) {
				int nMove = ( pList.nValue * GameGlobal.m_nKnockMove[pList.nCurFrame] + 50 ) / 100;
				Pet_MoveValue( pPet, pList.nAngle, nMove );
			}
			else if ( pList.nKind == 6 ) {
				if ( nMonPassive <= 1 ) {
					int nBlowMove = GameGlobal.m_nBlowMove[pList.nCurFrame];
					Pet_MoveValue( pPet, pList.nAngle, nBlowMove );
				}
				if ( nMonPassive == 0 ) {
					pPet.nUpperZ += GameGlobal.m_nUpperMove[pList.nCurFrame];
				}
			}
			// Each entry clears itself once it has run for its kind's length.
			if ( ( ++pList.nCurFrame ) >= Util.GetActionList_MaxFrame( pList.nKind ) ) {
				Util.ActionList_Init( pList );
			}
		}
	}
	
	/// <summary>
	/// Queues a movement in the first free of ten entries; if all ten are busy the movement is
	/// dropped, but the action change below still happens. Passive 1 turns kind 5 into a kind 2
	/// knock-back of 200. Passive 2 or 3 ignores every kind except 6.
	/// </summary>
	public void SetActionList( CBattlePetObj pPet, int nKind, int nValue, int nMoveAngle ) {
		int nMonCode = DataUtil.GetInfo( pPet.nCode, 0 );
		int nMonPassive = DataUtil.GetInfo( nMonCode, 28 );
		int[] nAction = new int[] { 0, 2, 13, 15, 16, 17, 3, 8 };
		if ( nMonPassive == 1 ) {
			if ( nKind == 5 ) {
				nKind = 2;
				nValue = 200;
			}
		}
		else if ( nMonPassive == 2 || nMonPassive == 3 ) {
			if ( nKind != 6 ) {
				return;
			}
		}
		for ( int i = 0; i < 10; ++i ) {
			CActionList pActionList = pPet.pActionList[i];
			if ( pActionList.nKind != 0 ) {
				continue;
			}
			pActionList.nKind = nKind;
			pActionList.nValue = nValue;
			pActionList.nAngle = nMoveAngle;
			pActionList.nCurFrame = 0;
			break;
		}
		// Kind 1 maps to action 2 and kind 6 to action 3. Every target search skips action 3, and
		// Object_Proc takes the pet out of play when that animation ends.
		if ( nKind == 1 ) {
			pPet.nShotFrame = 0;
			Pet_SetAction( pPet, nAction[nKind] );
		}
		else if ( nKind == 6 ) {
			pPet.nBlowFrame = 0;
			Pet_SetAction( pPet, nAction[nKind] );
		}
	}

	/// <summary>
	/// Claims the first of the 40 appoint slots whose bShot is false and fills it with the effect,
	/// position, single target and copies of the attack state. It uses attacker kind 3, the same
	/// value Target_Proc passes to the map. If every slot is busy, nothing is spawned. nCurAttack
	/// is reset only when a target is given.
	/// </summary>
	public void Set_Appoint(
		int nAttackerIndex,
		int nTargetIndex,
		CSprite pEffectSpr,
		int nAniNo,
		CPoint ptTargetPos,
		int nRepeat ) {
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		CAttackInfo pAttackInfo = pAttacker.pAttackInfo;
		Util.ActionValue_Init( pActionValue );
		if ( nTargetIndex >= 0 ) {
			pAttackInfo.nCurAttack = 0;
		}
		for ( int i = 0; i < 40; ++i ) {
			CAppoint pAppoint = cAppoint.m_pAppoint[i];
			if ( pAppoint.bShot ) {
				continue ;
			}
			pAppoint.pSpr = pEffectSpr;
			pAppoint.nAttacker = 3;
			pAppoint.nAttackerIndex = nAttackerIndex;
			pAppoint.nAniNo = nAniNo;
			pAppoint.nAniCnt = pAppoint.pSpr.pSprAni[nAniNo].nCnt;
			Util.FrameInfo_Init( pAppoint.pFrameInfo );
			Util.SetPoint( pAppoint.ptPos, ptTargetPos );
			pAppoint.nTargetIndex[0] = nTargetIndex;
			pAppoint.nSize = 2000;
			pAppoint.nZoom = 100;
			pAppoint.bShot = true; 
			pAppoint.nShotFrame = 0;
			pAppoint.nRepeat = nRepeat;
			Util.SetActionValue( pAppoint.pActionValue, pActionValue );
			Util.SetAttackInfo( pAppoint.pAttackInfo, pAttackInfo );
			break;
		}
	}
	
	/// <summary>
	/// Same as the single-target overload, except that it copies the whole target list, for example
	/// nTargetArray, and always resets nCurAttack.
	/// </summary>
	public void Set_Appoint(
		int nAttackerIndex,
		int[] nTargetIndex,
		CSprite pEffectSpr,
		int nAniNo,
		CPoint ptTargetPos,
		int nRepeat ) {
		CBattlePetObj pAttacker = m_pBattlePet[nAttackerIndex];
		CAttackInfo pAttackInfo = pAttacker.pAttackInfo;
		Util.ActionValue_Init( pActionValue );
		pAttackInfo.nCurAttack = 0;
		for ( int i = 0; i < 40; ++i ) {
			CAppoint pAppoint = cAppoint.m_pAppoint[i];
			if ( pAppoint.bShot ) {
				continue ;
			}
			pAppoint.pSpr = pEffectSpr;
			pAppoint.nAttacker = 3;
			pAppoint.nAttackerIndex = nAttackerIndex;
			pAppoint.nAniNo = nAniNo;
			pAppoint.nAniCnt = pAppoint.pSpr.pSprAni[nAniNo].nCnt;
			Util.FrameInfo_Init( pAppoint.pFrameInfo );
			Util.SetPoint( pAppoint.ptPos, ptTargetPos );
			Util.ArrayCopy( nTargetIndex, 0, pAppoint.nTargetIndex, nTargetIndex.Length );
			pAppoint.nSize = 2000;
			pAppoint.nZoom = 100;
			pAppoint.bShot = true; 
			pAppoint.nShotFrame = 0;
			pAppoint.nRepeat = nRepeat;
			Util.SetActionValue( pAppoint.pActionValue, pActionValue );
			Util.SetAttackInfo( pAppoint.pAttackInfo, pAttackInfo );
			break;
		}
	}
	
	public void PetSkillBuff_Proc( CBattlePetObj pPet ) {
		for ( int i = 0; i < 30; ++i ) {
			cPetSkillManager.PetSkillBuff_Proc( pPet.pBuff[i], i );
		}
	}

	public void SetBeforeSkillPet( int nIndex ) {
		nBeforeSkillPet = nIndex;
	}

	/// <summary>
	/// Runs right before the next attacker is picked, so a skill user's full anger stays visible
	/// until its action is over.
	/// </summary>
	public void BeforeSkillPet_AngryInit() {
		if ( nBeforeSkillPet < 0 ) {
			return;
		}
		m_pBattlePet[nBeforeSkillPet].nCurAngry = 0;
		SetBeforeSkillPet( -1 );
	}
	
	/// <summary>
	/// Does nothing once the timer has run out or the manager's state is 1. On the frame the timer
	/// hits zero, the result goes to whichever side keeps more of its total HP as a whole
	/// percentage. For example, 600/1000 gives 60 and 300/600 gives 50, so result 1.
	/// </summary>
	public void Object_Proc() {
		if ( cPetBattleManager.m_nPetBattleRemain <= 0
			|| cPetBattleManager.m_nPetBattleState == 1 ) {
			return;
		}
		
		if ( --cPetBattleManager.m_nPetBattleRemain <= 0 ) {
			int nMyMaxHP = cPetBattleManager.Pet_TotalMaxHP( 0 );
			int nMyCurHP = cPetBattleManager.Pet_TotalCurHP( 0 );
			int nMyHp = nMyCurHP * 100 / nMyMaxHP;
			int nMyRemainHp = nMyMaxHP - nMyCurHP;
			
			int nOtherMaxHP = cPetBattleManager.Pet_TotalMaxHP( 1 );
			int nOtherCurHP = cPetBattleManager.Pet_TotalCurHP( 1 );
			int nOtherHp = nOtherCurHP * 100 / nOtherMaxHP;
			int nOtherRemainHp = nOtherMaxHP - nOtherCurHP;
			
			if ( nMyHp > nOtherHp ) {
				cPetBattleManager.PetBattle_Result( 1 );
			}
			else if ( nMyHp == nOtherHp ) {
				if ( nMyRemainHp > nOtherRemainHp ) {
					cPetBattleManager.PetBattle_Result( 0 );
				}
				else {
					cPetBattleManager.PetBattle_Result( 1 );
				}
			}
			else {
				cPetBattleManager.PetBattle_Result( 0 );
			}
			return;
		}

		// The pick happens only when the delay counts down to exactly 0. While a pet acts the
		// counter sits at 0, so no second attacker starts.
		if ( nSpeedFrame > 0 ) {
			if ( ( --nSpeedFrame ) <= 0 ) {
				BeforeSkillPet_AngryInit();
				SetAttackerOrder();
			}
		}

		for ( int i = 0; i < 16; ++i ) {
			CBattlePetObj pPet = m_pBattlePet[i];
			if ( !pPet.bLive ) {
				continue;
			}
			
			Pet_Frame_Proc( pPet );
			
			// The current animation has played past its last frame, so the next step is chosen
			// from the action and state.
			if ( pPet.pFrameInfo.nAniFrame > pPet.pSpr.pSprAni[pPet.nAniNo].nCnt - 1 ) {
				// The knock-out animation ended: the pet leaves play, goes back home and
				// recomputes the links for its side.
				if ( pPet.nAction == 3 ) {
					pPet.bLive = false;
					Pet_SetPos( pPet, pPet.ptStart );
					Pet_SetAction( pPet, 0 );
                    if ( i < 8 ) {
						cPetBattleManager.CalculatePetBattleLink( true );
					}
					else {
						cPetBattleManager.CalculateEnemyBattlePetLink( true );
					}
					continue;
				}
				else if ( pPet.nAction == 9 ) {
					pPet.nSpeedFrame = 35;
					pPet.nMoveAngle = Util.Get_CalcuAngle( pPet.ptPet, pPet.ptStart, pPet.nAngle );
					Pet_SetState( pPet, 2 );
				}
				else if ( pPet.nAction == 6 ) {
					pPet.nSpeedFrame = 1;
					pPet.nMoveAngle = Util.Get_CalcuAngle( pPet.ptPet, pPet.ptStart, pPet.nAngle );
					Pet_SetState( pPet, 2 );
				}
				else if ( pPet.nState == 1 ) {
					int nRange = Range_Pet_Check( i );
					if ( nRange > 0 ) {
						if ( pPet.pAttackInfo.nSkillNo == -1 ) {
							Pet_SetAction( pPet, 6 );
						}
						else {
							Pet_SetAction( pPet, 9 );
						}
					}
					else {
						Pet_Follow( pPet );
					}
				}
				else if ( pPet.nState == 2 ) {
					Pet_Return( pPet );
				}
				else {
					Pet_SetAction( pPet, 0 );
				}
			}

			// Attack actions call Target_Proc every frame, and it filters down to the hit frames
			// itself. The CutSeen countdown starting at 25 drops below 0 on the 26th frame, which
			// starts the walk.
			if ( pPet.nAction == 9 || pPet.nAction == 6 ) {
				Target_Proc( i );
			}
			else if ( pPet.nState == 3 ) {
				if ( ( --pPet.nCutSeenFrame ) < 0 ) {
					Pet_SetState( pPet, 1 );
				}
			}
			else if ( pPet.nState == 2 ) {
				Pet_Return( pPet );
			}
			else if ( pPet.nState == 1 && pPet.nAction == 1 ) {
				int nRange = Range_Pet_Check( i );
				if ( nRange > 0 ) {
					if ( pPet.pAttackInfo.nSkillNo == -1 ) {
						Pet_SetAction( pPet, 6 );
					}
					else {
						Pet_SetAction( pPet, 9 );
					}
				}
				else {
					Pet_Follow( pPet );
				}
			}
			
			// Queued knock-back and blow movement runs every frame, whatever the state.
			PetMove_Proc( pPet );
		}
	}

	/// <summary>
	/// Draws at the world position minus the map's screen start, with nUpperZ added to y, inside a
	/// zoom effect that is cleared afterwards. Action 2 draws one frame pushed backward by the shot
	/// table. Action 3 plays its animation if it has several frames; a single-frame one shows the
	/// nAct[2] frame for 10 blow frames, then its own frame, then fades.
	/// </summary>
	public void Object_Draw(int nIndex) {
		CBattlePetObj pPet = m_pBattlePet[nIndex];
		if ( !pPet.bLive ) {
			return;
		}
		int nDir = Util.Get_AngleToDir( pPet.nAngle );
		int nIdleFrame = pPet.pSpr.nAct[2] + nDir;
		int nFadeOutFrame = Util.Get_DieAlphaFrame();
		// For example, with nFadeOutFrame 20 and nBlowFrame 23, the blend is 100 - 30 = 70. Before
		// the fade starts it is capped at 100.
		int blendValue = Util.MIN( 100 - ( pPet.nBlowFrame - nFadeOutFrame ) * 10, 100 );
		int height = Get_Pet_Height( pPet, true );
		int zoom = DataUtil.GetInfo( pPet.nCode, 9 );
		if ( zoom == 0 ) {
			zoom = 100;
		}

		int screenX = pPet.ptPet.x - cMap.ptScreenStart.x;
		int screenY = pPet.ptPet.y - cMap.ptScreenStart.y + pPet.nUpperZ;
		int startScreenX = pPet.ptStart.x - cMap.ptScreenStart.x;
		int startScreenY = pPet.ptStart.y - cMap.ptScreenStart.y;

		cGraphics.Set_ZoomEffect( 200, screenX, screenY, 0, zoom, zoom,
			100 );

		if ( pPet.nAction == 2 ) {
			int angle = ( pPet.nAngle + 180 ) % 360;
			double xx = Util.Get_MathSin( angle );
			double yy = -Util.Get_MathCos( angle );
			int ShotPower = GameGlobal.m_nShotMove[pPet.nShotFrame];
			int nValueX = Util.ROUND_OFF( xx * ShotPower );
			int nValueY = Util.ROUND_OFF( yy * ShotPower );

			cSprite.Sprite_draw( pPet.pSpr, pPet.pEffectSpr,
				pPet.nAniNo, 0,
				screenX + nValueX, screenY + nValueY );
		}
		else if ( pPet.nAction == 3 ) {
			if ( pPet.pSpr.pSprAni[pPet.nAniNo].nCnt != 1 ) {
				cSprite.Sprite_drawAni( pPet.pSpr, pPet.pEffectSpr,
					pPet.nAniNo, pPet.pFrameInfo,
					screenX, screenY, 1 );
			}
			else {
				if ( pPet.nBlowFrame < 10 ) {
					cSprite.Sprite_draw( pPet.pSpr, pPet.pEffectSpr,
										nIdleFrame, 0,
										screenX, screenY );
				}
				else if ( pPet.nBlowFrame < nFadeOutFrame ) {
					cSprite.Sprite_draw( pPet.pSpr, pPet.pEffectSpr,
										pPet.nAniNo, 0,
										screenX, screenY );
				}
				else {
					cSprite.Sprite_draw( pPet.pSpr, pPet.pEffectSpr,
										pPet.nAniNo, 0,
										screenX, screenY,
										blendValue );
				}
			}
		}
		else {
			cSprite.Sprite_drawAni( pPet.pSpr, pPet.pEffectSpr,
										pPet.nAniNo, pPet.pFrameInfo,
										screenX, screenY, 1 );
		}

		cGraphics.ZoomEffect_Init();

		if ( pPet.nAction == 3 ) {
			return;
		}
		
		if ( pPet.pBuff[25].nTurn > 0 ) {
			cSprite.Sprite_drawAni( GameGlobal.m_pCommonSpr, 
				null, 
				249, pPet.pBuff[25].pFrameInfo, 
				screenX, screenY - height, 1 );
		}

		// Buff 25's icon is drawn independently, but only one of buffs 15, 20 and 16 shows, in
		// that order.
		if ( pPet.pBuff[15].nTurn > 0 ) {
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr,
								null,
								240, pPet.pBuff[15].pFrameInfo,
								screenX, screenY - height, 1);
		}
		else if ( pPet.pBuff[20].nTurn > 0 ) {
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, 
				null, 
				239, pPet.pBuff[20].pFrameInfo, 
				screenX, screenY - height, 1 );
		}
		else if ( pPet.pBuff[16].nTurn > 0 ) {
			cSprite.Sprite_drawAni(GameGlobal.m_pCommonSpr, 
				null, 
				246, pPet.pBuff[16].pFrameInfo, 
				screenX, screenY - height, 1);
		}

		if ( pPet.nCurAngry >= 100 ) {
			cSprite.Sprite_drawAni( GameGlobal.m_pCommonSpr, null,
									367, pPet.pAngryFrameInfo, 
									screenX, screenY, 1 );
		}

		// The bars are drawn at the home point, not at the moving pet.
		PetHP_Draw( nIndex, startScreenX, startScreenY );
	}

	/// <summary>
	/// Draws the bar frame, then the HP bar (frame 1 for slots 0–7, frame 2 for slots 8–15) and the
	/// anger bar (frame 3, out of 100). Their widths come from GetClipValue with 50. Finally it
	/// draws the element icon at frame 4 + element and the class icon at 12 + its display value.
	/// </summary>
	public void PetHP_Draw( int nIndex, int nPosX, int nPosY ) {
		CBattlePetObj pPet = m_pBattlePet[nIndex];
		if ( !pPet.bLive ) {
			return;
		}
		int nAngryWidth = Util.GetClipValue( 50, pPet.nCurAngry, 100 );
		int nTotalHP = cPetManager.Get_PetInfo_Total( pPet.pPetInfo, 7 );
		int nHPWidth = Util.GetClipValue( 50, pPet.nCurHP, nTotalHP );

		cSprite.Sprite_draw( m_pPetBattleSpr, null, 1, 0, nPosX, nPosY );
		
		if ( nIndex < 8 ) {
			cSprite.Sprite_Clipdraw( m_pPetBattleSpr, 1, 1, nPosX, nPosY, nHPWidth, 1 );
		}
		else {
			cSprite.Sprite_Clipdraw( m_pPetBattleSpr, 1, 2, nPosX, nPosY, nHPWidth, 1 );
		}
		
		cSprite.Sprite_Clipdraw( m_pPetBattleSpr, 1, 3, nPosX, nPosY, nAngryWidth, 1 );
		cSprite.Sprite_draw( m_pPetBattleSpr, 
			null, 
			1, 
			4 + pPet.pPetInfo.nElement, 
			nPosX, 
			nPosY );
		cSprite.Sprite_draw( m_pPetBattleSpr, 
			null, 
			1, 
			12 + pPet.pPetInfo.prClass.GetDisplayValue(), 
			nPosX, 
			nPosY );
	}

	/// <summary>
	/// Link lines are drawn first so the shadow covers them. The shadow is zoomed from the pet's
	/// width. While the pet is not in state 0, a side-specific marker (animation 10 or 11) plays
	/// under it.
	/// </summary>
	public void Shadow_Draw( int nIndex ) {
		CBattlePetObj pPet = m_pBattlePet[nIndex];
		if ( !pPet.bLive ) {
			return;
		}
		int nSize = Util.GetShadowZoom( pPet.nWidth );
		int nScreenX = pPet.ptPet.x - cMap.ptScreenStart.x;
		int nScreenY = pPet.ptPet.y - cMap.ptScreenStart.y;
		int nStartScreenX = pPet.ptStart.x - cMap.ptScreenStart.x;
		int nStartScreenY = pPet.ptStart.y - cMap.ptScreenStart.y;

		PetLink_Draw( nIndex, nStartScreenX, nStartScreenY );

		cGraphics.Set_ZoomEffect( 200, nScreenX, nScreenY, 0,
			nSize, nSize, 100 );

		cSprite.Sprite_draw( GameGlobal.m_pCommonSpr, null, 7, 0, nScreenX, nScreenY );

		cGraphics.ZoomEffect_Init();

		if ( pPet.nState != 0 ) {
			int nSpriteIndex = 10;
			if ( nIndex >= 8 ) {
				++nSpriteIndex;
			}
			cSprite.Sprite_drawAni( m_pPetBattleSpr, null,
							 nSpriteIndex,
							 pPet.pAttackFrameInfo,
							 nScreenX, nScreenY, 1 );
		}
	}

	/// <summary>
	/// Draws up to two link lines from this pet's home point, rotated toward the partner's home
	/// point. Negative entries and partners with a lower slot are skipped, so a pair such as 2 and
	/// 5 is drawn once, by slot 2.
	/// </summary>
	public void PetLink_Draw( int nIndex, int nStartX, int nStartY ) {
		CBattlePetObj pPet = m_pBattlePet[nIndex];
		int nElement = pPet.pPetInfo.nElement;
		if ( !pPet.bLive) {
			return;
		}
		for ( int i = 0; i < 2; ++i ) {
			int nLink = pPet.nLinkPet[i];
			if ( nLink < 0 || nLink < nIndex ) {
				continue;
			}
			int nLinkAngle = Util.Get_CalcuAngle( pPet.ptStart, m_pBattlePet[nLink].ptStart, pPet.nAngle );
			cSprite.RotateSprite_drawAni( m_pPetBattleSpr,
							 2 + nElement, 
							 pPet.pLinkFrameInfo,
							 nStartX, nStartY, 1, nLinkAngle );
		}
	}
}
