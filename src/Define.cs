/*
 * Gathers the game's shared numbers into one class of public constants. They cover code values for
 * states, kinds, directions, tiles, objects, sounds and animation frames, plus screen layout
 * coordinates, byte sizes and upper limits. Almost every member is a const int, so the compiler
 * copies each value into the code that names it. The four exceptions, the three boss weapon codes
 * and the GM NPC code, are static readonly fields filled by calls to Util.GetCode when Define's
 * static fields are initialized. Values are plain ints grouped only by comments, so the type
 * system does not stop a value from one group from reaching code that expects another. Several
 * groups give the same name a different number, or the same number a different name, so values
 * must be matched by name.
 */
using UnityEngine;

/// <summary>
/// Has no instance members, so an object of this type carries nothing; every value is read through
/// the type name, as in Define.ANGLE90. Because consts are inlined at compile time, a separate
/// assembly that reads them keeps the old number until it is rebuilt after an edit here, while the
/// four static readonly fields are read at run time.
/// </summary>
public class Define
{
    //기본
    public const int                    GAME_SPEED_FRAME        = 30;
    /// <summary>
    /// Exactly twice GAME_SPEED_FRAME on the line above (60 = 2 × 30), but written as its own
    /// literal, so changing one does not move the other.
    /// </summary>
    public const int                    TARGETMON_FRAME         = 60;

    /// <summary>
    /// Clip modes are NONE 0 followed by the four sides 1..4, so any nonzero value selects exactly
    /// one edge, and a value above 4 names no mode in this class.
    /// </summary>
    public const int                    CLIP_IMAGE_NONE         = 0;
    public const int                    CLIP_IMAGE_LEFT         = 1;
    public const int                    CLIP_IMAGE_RIGHT        = 2;
    public const int                    CLIP_IMAGE_TOP          = 3;
    public const int                    CLIP_IMAGE_BOTTOM       = 4;

    /// <summary>
    /// MC_KEY_NONE is -1 so that it sits outside the non-negative key numbers; MENU is 0, so zero
    /// is a real key here and cannot double as "no key".
    /// </summary>
    public const int                    MC_KEY_NONE             = -1;           
    public const int                    MC_KEY_MENU             = 0;      

    /// <summary>
    /// Two touch states; NORMAL is 0, which is also the default value of an int field, so a freshly
    /// zeroed touch state reads as NORMAL, not as SCROLLING.
    /// </summary>
    public const int                    TOUCH_STATE_NORMAL      = 0;
    public const int                    TOUCH_STATE_SCROLLING   = 1;

    /// <summary>
    /// Directions run clockwise starting from down: down 0, left 1, up 2, right 3, and opposite
    /// directions always differ by 2. Against the ANGLE_VALUE_ constants below they satisfy angle =
    /// (dir × 90 + 180) mod 360; for example LEFT 1 gives (90 + 180) mod 360 = 270 =
    /// ANGLE_VALUE_LEFT, and UP 2 gives 360 mod 360 = 0 = ANGLE_VALUE_UP.
    /// </summary>
    public const int                    MOVE_DIR_DOWN           = 0;
    public const int                    MOVE_DIR_LEFT           = 1;
    public const int                    MOVE_DIR_UP             = 2;
    public const int                    MOVE_DIR_RIGHT          = 3;

    //각도
    public const int                    ANGLE_NONE              = -1;
    /// <summary>
    /// Angles are whole degrees measured clockwise from up in 45-degree steps: up 0, right 90, down
    /// 180, left 270, with the diagonals between them. ANGLE_NONE is -1, outside the 0..359 range,
    /// and every named angle is below MAX_ANGLE_VALUE 360.
    /// </summary>
    public const int                    ANGLE_VALUE_UP          = 0;
    public const int                    ANGLE_VALUE_RIGHTUP     = 45;
    public const int                    ANGLE_VALUE_RIGHT       = 90;
    public const int                    ANGLE_VALUE_RIGHTDOWN   = 135;
    public const int                    ANGLE_VALUE_DOWN        = 180;
    public const int                    ANGLE_VALUE_LEFTDOWN    = 225;
    public const int                    ANGLE_VALUE_LEFT        = 270;
    public const int                    ANGLE_VALUE_LEFTUP      = 315;

    //공격
    public const int                    ATTACK_RANGE_KIND_NONE      = 0;
    /// <summary>
    /// Range shapes are NONE 0 plus two kinds, 1 and 2. ARCANGLE shares the value 1 with
    /// SKILL_ATTACKTYPE_ARC further down, but the two groups are separate lists, and their value 2
    /// carries a different name in each.
    /// </summary>
    public const int                    ATTACK_RANGE_KIND_ARCANGLE  = 1;
    public const int                    ATTACK_RANGE_KIND_QUARDANGLE= 2;

    //메모리
    public const int                    SHORT_SIZE = 2;     
    /// <summary>
    /// Byte counts; SHORT_SIZE 2 on the line above, INT_SIZE 4 and LONG_SIZE 8 equal the fixed
    /// sizes of C#'s short, int and long, so they agree with sizeof for those types on every
    /// platform.
    /// </summary>
    public const int                    INT_SIZE = 4;          
    public const int                    LONG_SIZE = 8;     
    /// <summary>
    /// The remaining sizes are multiples of four bytes: VERTEX_SIZE 12 = 3 × 4, TEXTURE_SIZE 8 = 2
    /// × 4, COLOR_SIZE 16 = 4 × 4 and ALPHA_SIZE 4 = 1 × 4. Any sum of them stays a multiple of
    /// four, e.g. vertex + texture + color = 12 + 8 + 16 = 36.
    /// </summary>
    public const int                    VERTEX_SIZE = 12;      
    public const int                    TEXTURE_SIZE = 8;      
    public const int                    COLOR_SIZE = 16;       
    public const int                    ALPHA_SIZE = 4;    

    //폰트 
    public const int                    FONT_TINY_SIZE = 10;
    /// <summary>
    /// Font sizes are listed in ascending order: FONT_TINY_SIZE 10 on the line above, then steps of
    /// 2 up to FONT_SBIG_SIZE 32, then jumps to 36, 40 and 50. FONT_NUMBER_SIZE 12 sits between the
    /// tiny size and the next one.
    /// </summary>
    public const int                    FONT_NUMBER_SIZE = 12;
    public const int                    FONT_SSMALL_SIZE= 14;
    public const int                    FONT_SMALL_SIZE = 16;
    public const int                    FONT_LSMALL_SIZE= 18;
    public const int                    FONT_SNORMAL_SIZE = 20;
    public const int                    FONT_NORMAL_SIZE = 22;
    public const int                    FONT_LNORMAL_SIZE = 24;
    public const int                    FONT_SLARGE_SIZE= 26;
    public const int                    FONT_LARGE_SIZE = 28;
    public const int                    FONT_LLARGE_SIZE= 30;
    public const int                    FONT_SBIG_SIZE = 32;
    public const int                    FONT_BIG_SIZE = 36;
    public const int                    FONT_LBIG_SIZE= 40;
    public const int                    FONT_GIANT_SIZE = 50;

    //알파값
    public const int                    ALPHA_MINIMAP = 40;
    /// <summary>
    /// The alpha values range from 40 (ALPHA_MINIMAP, on the line above) to 99 (ALPHA_SKILLSHADOW),
    /// all below HUNDRED. Many share a number: five entries are 70, three are 80, three are 50, and
    /// ALPHA_HOTKEY and ALPHA_NOTICE are both 60. A value alone therefore cannot tell which screen
    /// asked for it.
    /// </summary>
    public const int                    ALPHA_UNABLE = 80;
    public const int                    ALPHA_GAMEPAUSE = 70;
    public const int                    ALPHA_POPUP = 50;
    public const int                    ALPHA_HOTKEY = 60;
    public const int                    ALPHA_NOTICE = 60;
    public const int                    ALPHA_SKILLSHADOW = 99;
    public const int                    ALPHA_MENUCREATE = 80;
    public const int                    ALPHA_WORLDMAP = 70;
    public const int                    ALPHA_TUTORIAL = 70;
    public const int                    ALPHA_GAMEUI_EXPLAIN = 50;
    public const int                    ALPHA_RESULT = 70;
    public const int                    ALPHA_AUTOMOVE = 50;
    public const int                    ALPHA_MORETHANPOWER = 80;
    public const int                    ALPHA_PETSKILL = 70;

    //맵다크 종류
    public const int                    MAPDARK_KIND_NONE = -1;
    /// <summary>
    /// MAPDARK_KIND_NONE on the line above is -1, and the three real kinds take 0..2, so a zero
    /// value means GAME, not "none".
    /// </summary>
    public const int                    MAPDARK_KIND_GAME=  0;
    public const int                    MAPDARK_KIND_SKILL= 1;
    public const int                    MAPDARK_KIND_PAUSE= 2;

    public const int                    STATE_DEPTH_FIRST = 0;
    /// <summary>
    /// MAGIC_SOCKET_CREATE_SEED is 10, the same number as SLOT_EXPAND_SEED further down. They are
    /// separate literals, so changing one leaves the other at 10.
    /// </summary>
    public const int                    MAGIC_SOCKET_CREATE_SEED = 10;

    //미니맵
    public const int                   MAPZOOM_STATE_NORMAL         = 0;
    /// <summary>
    /// Zoom states run NORMAL 0, EXPANDING 1, EXPAND 2, REDUCEING 3; the two moving states fall on
    /// odd values between the settled ones. MAX_MAPZOOM_VALUE 10 and MAX_MAPZOOM_EXPAND 130 further
    /// down are the zoom limits by name.
    /// </summary>
    public const int                   MAPZOOM_STATE_EXPANDING      = 1;
    public const int                   MAPZOOM_STATE_EXPAND         = 2;
    public const int                   MAPZOOM_STATE_REDUCEING      = 3;

    //리커버리
    public const int                    RECOVERY_KIND_NORMAL        = 0;
    /// <summary>
    /// Recovery kinds NORMAL 0 (on the line above), TOWN 1 and GUILD 2 pair by name with the
    /// amounts below, but a kind is an index, not an amount: TOWN is kind 1 while its amount
    /// RECOVERY_TOWN_VALUE is 5.
    /// </summary>
    public const int                    RECOVERY_KIND_TOWN          = 1;
    public const int                    RECOVERY_KIND_GUILD         = 2;

    /// <summary>
    /// The amounts grow by kind: the guild amount is twice the town amount and ten times the basic
    /// one (10 = 2 × 5 = 10 × 1).
    /// </summary>
    public const int                    RECOVERY_BASIC_VALUE        = 1;
    public const int                    RECOVERY_TOWN_VALUE         = 5;
    public const int                    RECOVERY_GUILD_VALUE        = 10;

    /// <summary>
    /// CODE_KIND_NONE is 0. The two socket values, 100 and 200, differ by exactly 100.
    /// </summary>
    public const int                    CODE_KIND_NONE              = 0;
    public const int                    ITEM_SOCKET_BOSS            = 100;
    public const int                    ITEM_SOCKET_SPECIAL         = 200;

    //특수한 무언가...
    public const int                    NPC_HERO_CHANGE             = 73;   //할로윈 몬스터 결정석 해당 NPC(編)
    /// <summary>
    /// These are plain compile-time numbers. ADDIMAGE_BOSS_SEVENTH 97 has the same value as
    /// JUNBOSS_MONSTER_LAMINIA, but the two belong to different groups and are not linked.
    /// </summary>
    public const int                    MONSTER_HERO_CHANGE         = 164;  //할로윈 몬스터
    public const int                    ADDIMAGE_BOSS_SEVENTH       = 97;   //추가효과 이미지

    /// <summary>
    /// Unlike the consts around it, this field is static readonly because its value comes from a
    /// call to Util.GetCode. That call runs during Define's static initialization, at or before the
    /// first read of a static field; reading any const never triggers it, because consts are
    /// inlined. As a result the field cannot be a case label, an attribute argument or part of a
    /// const expression. The three boss weapon codes pass the same first two arguments and third
    /// arguments 10, 35 and 60, which are 25 apart.
    /// </summary>
    public static readonly int          WARRIOR_BOSS_WEAPON         = Util.GetCode(1, 0, 10);   //1_0_10_볼테르 (도끼아이템추가이미지)
    public static readonly int          MAGICIAN_BOSS_WEAPON        = Util.GetCode(1, 0, 35);
    public static readonly int          CLERIC_BOSS_WEAPON          = Util.GetCode(1, 0, 60);

    /// <summary>
    /// Also static readonly and computed by Util.GetCode, here with arguments (6, 4, 69). C# runs
    /// static field initializers in textual order, so this call happens after the three boss weapon
    /// calls above.
    /// </summary>
    public static readonly int          NPC_CODE_GM                 = Util.GetCode(6, 4, 69);   //엔피씨_GM(할로윈NPC임)

    //ITEMINFO별 tick 고정 숫자
    public const int                    ITEMINFO_MOVE_TICK          = 120;
    /// <summary>
    /// ITEMINFO_MOVE_TICK (the line above) is 120 and TYPE_MOVE_TICK is 110, 10 apart.
    /// POPUP_ZOOM_TICK 30 equals GAME_SPEED_FRAME. OBJECT_GAUGE_WIDTH 70 sits in this group but is
    /// a width by name, not a tick.
    /// </summary>
    public const int                    TYPE_MOVE_TICK              = 110;
    public const int                    POPUP_ZOOM_TICK             = 30;
    public const int                    OBJECT_GAUGE_WIDTH          = 70;

    //퀘스트NPC
    public const int                    QUESTNPC_SPRITE_WIDTH       = 100;
    /// <summary>
    /// The quest NPC sprite box is 100 × 90. It has the same height as HERO_OBJECT_HEIGHT 90 and is
    /// 36 wider than HERO_OBJECT_WIDTH 64.
    /// </summary>
    public const int                    QUESTNPC_SPRITE_HEIGHT      = 90;

    //NPC메뉴
    public const int                    NPCMENU_NAME_STARTX         = 288;
    /// <summary>
    /// NPC menu layout coordinates. The name starts at (288, 376) and the talk text at (230, 406),
    /// which is 30 lower and 58 further left. With NPCMENU_TALK_WIDTH 420, the talk area spans x
    /// 230..650, and NPCMENU_NEXT_STARTX 720 lies 70 beyond its right edge.
    /// </summary>
    public const int                    NPCMENU_NAME_STARTY         = 376;
    public const int                    NPCMENU_TALK_STARTX         = 230;
    public const int                    NPCMENU_TALK_STARTY         = 406;
    public const int                    NPCMENU_TALK_WIDTH          = 420;
    /// <summary>
    /// Three rows, the MAX_TALK_LINE count, spaced by this gap from NPCMENU_TALK_STARTY fall at y
    /// 406, 430 and 454. A fourth row would start at 478.
    /// </summary>
    public const int                    NPCMENU_TALK_GAPY           = 24;
    public const int                    NPCMENU_NEXT_STARTX         = 720;
    public const int                    NPCMENU_NEXT_STARTY         = 420;
    public const int                    NPCMENU_QUEST_LIST_MOVEX    = 390;
    /// <summary>
    /// These three are moves, not start points. The quest list shifts by (390, -50), while the
    /// quest info only shifts by -50 vertically. Both therefore move the same 50 along y, in the
    /// same direction.
    /// </summary>
    public const int                    NPCMENU_QUEST_LIST_MOVEY    = -50;
    public const int                    NPCMENU_QUEST_INFO_MOVEY    = -50;
    
    //팝업 중앙정렬 스프라이트 시작위치
    public const int                    POPUP_EXPLAIN_STARTY                = 164;
    /// <summary>
    /// POPUP_EXPLAIN_STARTY on the line above is 164, and the centered check popup starts at y 240,
    /// 76 lower. POPUP_EXPLAIN_WIDTH 320 is the width of the explain area.
    /// </summary>
    public const int                    POPUP_CHAECK_CENTER_STARTY          = 240;
    public const int                    POPUP_EXPLAIN_WIDTH                 = 320;

    //길드 테마
    public const int                    GUILD_THEME_STATE_NONE              = -1;
    /// <summary>
    /// Guild theme states are NONE -1 (the line above), BUY 0 and USE 1. Zero means BUY, so an int
    /// field left at its default value reads as BUY rather than NONE.
    /// </summary>
    public const int                    GUILD_THEME_STATE_BUY               = 0;
    public const int                    GUILD_THEME_STATE_USE               = 1;

    //가구 상태
    public const int                    FURNITURE_STATE_NONE                = -1;
    /// <summary>
    /// Furniture states are NONE -1, donate continue/complete at 0/1, make continue/complete at
    /// 2/3, and USE 4. Each phase puts its "continue" on an even value and its "complete" on the
    /// odd value after it. So value / 2 gives the phase (0 donate, 1 make, 2 use) and value % 2
    /// says whether it is complete; e.g. MAKE_COMPLETE 3 → 3 / 2 = 1 and 3 % 2 = 1.
    /// </summary>
    public const int                    FURNITURE_STATE_DONATE_CONTINUE     = 0;
    public const int                    FURNITURE_STATE_DONATE_COMPLETE     = 1;
    public const int                    FURNITURE_STATE_MAKE_CONTINUE       = 2;
    public const int                    FURNITURE_STATE_MAKE_COMPLETE       = 3;
    public const int                    FURNITURE_STATE_USE                 = 4;

    //가구 그리기 기준위치
    public const int                    FURNITURE_SPRITE_WIDTH              = 160;
    /// <summary>
    /// The furniture sprite box is 160 × 140. FURNITURE_CLIPIMAGE_WIDTH 98 is 62 narrower than the
    /// sprite width.
    /// </summary>
    public const int                    FURNITURE_SPRITE_HEIGHT             = 140;
    public const int                    FURNITURE_CLIPIMAGE_WIDTH           = 98;

    //메뉴
    public const int                    MENU_SCROLL_HEIGHT                  = 172;
    /// <summary>
    /// The save-slot values are negative offsets, so they only give a screen position once they are
    /// added to a base point. Difficulty and text share x -231 and are 34 apart vertically (26 and
    /// 60). With MENU_SAVESLOT_TEXT_GAPX 233, successive text columns start at -231, 2 and 235.
    /// MENU_SCROLL_HEIGHT 172 on the line above is unrelated to these offsets.
    /// </summary>
    public const int                    MENU_SAVESLOT_SELECT_TEXT_STARTY    = -150;
    public const int                    MENU_SAVESLOT_DIFFICULTY_STARTX     = -231;
    public const int                    MENU_SAVESLOT_DIFFICULTY_STARTY     = 26;
    public const int                    MENU_SAVESLOT_TEXT_STARTX           = -231;
    public const int                    MENU_SAVESLOT_TEXT_STARTY           = 60;
    public const int                    MENU_SAVESLOT_TEXT_GAPX             = 233;

    /// <summary>
    /// QUEST_TUTORIAL_COUNT has the same value, 3, as MAX_TALK_LINE, MAX_MAGICSTONE_COUNT and
    /// several other limits, but each is its own literal.
    /// </summary>
    public const int                    QUEST_TUTORIAL_COUNT                = 3;

    //보스
    public const int                    BOSS_LIST_GAPY                      = 50;
    /// <summary>
    /// Boss list layout: the icon sits at (217, 110) and the name at (287, 141), so the name is 70
    /// to the right of and 31 below the icon. Rows are 50 apart (BOSS_LIST_GAPY, on the line
    /// above). BOSS_TITLE at (400, 102) sits above both.
    /// </summary>
    public const int                    BOSS_TITLE_STARTX                   = 400;
    public const int                    BOSS_TITLE_STARTY                   = 102;
    public const int                    BOSS_ICON_STARTX                    = 217;
    public const int                    BOSS_ICON_STARTY                    = 110;
    public const int                    BOSS_NAME_STARTX                    = 287;
    public const int                    BOSS_NAME_STARTY                    = 141;

    //마을
    public const int                    TOWN_TYPE_RANSIA                    = 0;
    /// <summary>
    /// The four town types take 0..3. Other groups number the same places differently:
    /// TOWN_TYPE_RANSIA is 0, while MAP_CATE_RANSIA and NETMAP_TYPE_RANSIA_TOWN are both 1. A value
    /// from one of these groups therefore cannot be passed to another without converting it by
    /// name.
    /// </summary>
    public const int                    TOWN_TYPE_ICETOWN                   = 1;
    public const int                    TOWN_TYPE_FIRETOWN                  = 2;
    public const int                    TOWN_TYPE_FAYNIA                    = 3;

    public const int                    TOWNNPC_LIST_GAPY                   = 50;
    /// <summary>
    /// The town NPC list uses the same 217/287 columns and the same 50 row gap as the boss list,
    /// starting 40 lower (icon y 150, name y 181). The name keeps the same offset, 70 right and 31
    /// down, from its icon.
    /// </summary>
    public const int                    TOWNNPC_ICON_STARTX                 = 217;
    public const int                    TOWNNPC_ICON_STARTY                 = 150;
    public const int                    TOWNNPC_NAME_STARTX                 = 287;
    public const int                    TOWNNPC_NAME_STARTY                 = 181;

    /// <summary>
    /// POST_LIST_GAPY 84 is a taller row gap than the 50 used by the boss and town NPC lists.
    /// </summary>
    public const int                    POST_LIST_GAPY                      = 84;

    //친구
    public const int                    FRIEND_LIST_TYPE_MINE               = 0;
    /// <summary>
    /// The list, setting and delete groups give different numbers to the same name. WAIT is 3 in
    /// the list group and 2 in the delete group, and 3 means SEARCH in the setting group. Values
    /// must be converted by name, not passed straight from one group to another.
    /// </summary>
    public const int                    FRIEND_LIST_TYPE_ACCEPT             = 1;
    public const int                    FRIEND_LIST_TYPE_RECOMMEND          = 2;
    public const int                    FRIEND_LIST_TYPE_WAIT               = 3;
    public const int                    FRIEND_LIST_TYPE_CHEER              = 4;

    public const int                    FRIEND_SETTING_TYPE_MINE            = 0;
    /// <summary>
    /// The setting types match the list types at 0, 1, 2 and 4 (MINE, ACCEPT, RECOMMEND, CHEER) and
    /// differ only at 3.
    /// </summary>
    public const int                    FRIEND_SETTING_TYPE_ACCEPT          = 1;
    public const int                    FRIEND_SETTING_TYPE_RECOMMEND       = 2;
    public const int                    FRIEND_SETTING_TYPE_SEARCH          = 3;
    public const int                    FRIEND_SETTING_TYPE_CHEER           = 4;

    public const int                    FRIEND_DELETE_TYPE_MINE             = 0;
    /// <summary>
    /// The delete group has only three kinds. MINE 0 and ACCEPT 1 match the other two groups, but
    /// WAIT is 2 here.
    /// </summary>
    public const int                    FRIEND_DELETE_TYPE_ACCEPT           = 1;
    public const int                    FRIEND_DELETE_TYPE_WAIT             = 2;

    //입력
    public const int                    EDIT_INDEX_NONE                     = -1;
    /// <summary>
    /// Edit field indices are NONE -1 (the line above), then 0, 1, 4 and 5; the values 2 and 3 have
    /// no name in this class.
    /// </summary>
    public const int                    EDIT_INDEX_USERNAME                 = 0;
    public const int                    EDIT_INDEX_GUILDNAME                = 1;
    public const int                    EDIT_INDEX_SEARCH_FRIENDNAME        = 4;
    public const int                    EDIT_INDEX_SEARCH_GUILDNAME         = 5;

    //네트워크
    public const int                    NETWORK_CATE_NONE                   = 0;
    /// <summary>
    /// Network categories are NONE 0 (the line above), GUILD 1 and TOWN 2.
    /// </summary>
    public const int                    NETWORK_CATE_GUILD                  = 1;
    public const int                    NETWORK_CATE_TOWN                   = 2;

    //게임상태
    public const int                    GAMESTATE_INTRO                     = 60;
    /// <summary>
    /// GAMESTATE_INTRO (the line above) is 60 and GAMESTATE_CHEAT is 100, far from the STATE_*_MAIN
    /// values that follow, which all equal 0.
    /// </summary>
    public const int                    GAMESTATE_CHEAT                     = 100;

    public const int                    STATE_CI_MAIN                       = 0;
    /// <summary>
    /// STATE_CI_MAIN on the line above and these two are all 0, as are STATE_ANCIENTWORLD_MAIN,
    /// STATE_INFINITEWORLD_MAIN and STATE_INFINITEMENU_MAIN. C# rejects duplicate case labels, so
    /// no single switch can list more than one of them.
    /// </summary>
    public const int                    STATE_TITLE_MAIN                    = 0;
    public const int                    STATE_GAME_MAIN                     = 0;

    public const int                    STATE_INIT_ALL                      = 0;
    /// <summary>
    /// The init levels are ALL 0, BASIC 1 and NONE 2. Here NONE is the largest value rather than 0
    /// or -1 as in most NONE constants of this class, so a zeroed field means ALL.
    /// </summary>
    public const int                    STATE_INIT_BASIC                    = 1;
    public const int                    STATE_INIT_NONE                     = 2;

    public const int                    STATE_ANCIENTWORLD_MAIN             = 0;
    /// <summary>
    /// IMPOSSIBLE 0 and POSSIBLE 1 follow the usual 0/1 false/true pattern. IMPOSSIBLE shares 0
    /// with STATE_ANCIENTWORLD_MAIN on the line above.
    /// </summary>
    public const int                    ANCIENT_STATE_IMPOSSIBLE            = 0;
    public const int                    ANCIENT_STATE_POSSIBLE              = 1;

    public const int                    STATE_COMBAT_RESULT_ANCIENT         = 0;
    /// <summary>
    /// Combat results are ANCIENT 0, then win/lose pairs for three modes at (1, 2), (3, 4) and (5,
    /// 6). Within each pair WIN is odd and LOSE is the even number right after it. So for values
    /// 1..6, (value − 1) / 2 gives the mode 0..2 and (value − 1) % 2 gives 0 for a win and 1 for a
    /// loss; e.g. FRIEND_LOSE 4 → 3 / 2 = 1 and 3 % 2 = 1.
    /// </summary>
    public const int                    STATE_COMBAT_RESULT_PVP_WIN         = 1;
    public const int                    STATE_COMBAT_RESULT_PVP_LOSE        = 2;
    public const int                    STATE_COMBAT_RESULT_FRIEND_WIN      = 3;
    public const int                    STATE_COMBAT_RESULT_FRIEND_LOSE     = 4;
    public const int                    STATE_COMBAT_RESULT_PETBATTLE_WIN   = 5;
    public const int                    STATE_COMBAT_RESULT_PETBATTLE_LOSE  = 6;

    public const int                    STATE_INFINITEWORLD_MAIN            = 0;
    public const int                    STATE_INFINITEMENU_MAIN             = 0;

    //아바타 능력
    public const int                    AVATAR_ABILITY_NONE                 = 0;
    /// <summary>
    /// Avatar abilities are NONE 0, the five stats 1..5 in STR, DEX, INT, VIT, LUK order, then four
    /// other bonuses at 6..9. The highest value is 9, so an array indexed directly by these values
    /// needs ten slots, NONE included.
    /// </summary>
    public const int                    AVATAR_ABILITY_STAT_STR             = 1;
    public const int                    AVATAR_ABILITY_STAT_DEX             = 2;
    public const int                    AVATAR_ABILITY_STAT_INT             = 3;
    public const int                    AVATAR_ABILITY_STAT_VIT             = 4;
    public const int                    AVATAR_ABILITY_STAT_LUK             = 5;
    public const int                    AVATAR_ABILITY_DEFIGNORE            = 6;
    public const int                    AVATAR_ABILITY_CASTING              = 7;
    public const int                    AVATAR_ABILITY_MONEXP               = 8;
    public const int                    AVATAR_ABILITY_MONGOLD              = 9;

    /// <summary>
    /// MAGIC_TYPE_CLOSE is -1 and OPEN is 0, so OPEN is also what an int field holds before it is
    /// assigned.
    /// </summary>
    public const int                    MAGIC_TYPE_CLOSE                    = -1;
    public const int                    MAGIC_TYPE_OPEN                     = 0;

    //타일
    public const int                    TILE_IMAGE_NONE                     = 255;

    /// <summary>
    /// TILE_IMAGE_NONE on the line above is 255, the largest value an unsigned byte can hold. The
    /// tile attribute codes are SAMETILE -1, single kinds 0..9, a portal range 10..13, then spaced
    /// codes at 20, 30 and 40.
    /// </summary>
    public const int                    TILE_ATT_SAMETILE                   = -1;
    public const int                    TILE_ATT_MOVEABLE                   = 0;
    public const int                    TILE_ATT_NOTMOVEABLE                = 1;
    public const int                    TILE_ATT_FIRE                       = 2;
    public const int                    TILE_ATT_WATER                      = 3;
    public const int                    TILE_ATT_FROZEN                     = 4;
    public const int                    TILE_ATT_SWAMP                      = 5;
    public const int                    TILE_ATT_TRAP                       = 6;
    public const int                    TILE_ATT_RESPONSE                   = 7;
    public const int                    TILE_ATT_AITRAP                     = 8;
    public const int                    TILE_ATT_TOWN_RESPONSE              = 9;
    /// <summary>
    /// The portal tiles take 10..13 inclusive, four codes, the same count as MAX_PORTAL_COUNT 4.
    /// Subtracting TILE_ATT_PORTAL_START maps them onto 0..3; e.g. 12 → 2. The codes 14..19 have no
    /// name here.
    /// </summary>
    public const int                    TILE_ATT_PORTAL_START               = 10;
    public const int                    TILE_ATT_PORTAL_END                 = 13;
    /// <summary>
    /// Above the portal range the named codes step by 10: TIMERESPONSE 20, NOTMOVEABLE_CHANGE 30
    /// and ALLIMMUNE 40.
    /// </summary>
    public const int                    TILE_ATT_TIMERESPONSE               = 20;
    public const int                    TILE_ATT_NOTMOVEABLE_CHANGE         = 30;
    public const int                    TILE_ATT_ALLIMMUNE                  = 40;

    //포탈
    public const int                    PORTAL_KIND_NORMAL                  = 0;
    /// <summary>
    /// Portal kinds are NORMAL 0 (the line above), BOSS 1 and QUEST 2. A portal's kind is a
    /// separate value from its state below.
    /// </summary>
    public const int                    PORTAL_KIND_BOSS                    = 1;
    public const int                    PORTAL_KIND_QUEST                   = 2;

    /// <summary>
    /// Portal states rise from CLOSE 0 through OPEN_CONDITION 1 and OPEN_READY 2 to OPEN 3. In this
    /// order a single test such as state &gt;= PORTAL_STATE_OPEN_READY covers the last two states.
    /// </summary>
    public const int                    PORTAL_STATE_CLOSE                  = 0;
    public const int                    PORTAL_STATE_OPEN_CONDITION         = 1;
    public const int                    PORTAL_STATE_OPEN_READY             = 2;
    public const int                    PORTAL_STATE_OPEN                   = 3;

    /// <summary>
    /// NPC attributes are NONE 0 and MOVEABLE 1. The same word has different numbers in different
    /// groups: TILE_ATT_MOVEABLE is 0, while NPC_ATT_MOVEABLE is 1.
    /// </summary>
    public const int                    NPC_ATT_NONE                        = 0;
    public const int                    NPC_ATT_MOVEABLE                    = 1;

    //오브젝트 속성
    public const int                    OBJECT_ATT_NONE                     = 0;
    /// <summary>
    /// Object attributes: single behaviours 0..8, the portal range 10..13, then 20..21 and 30..36,
    /// then 60 and 70, and finally the multiples of 100 from 100 to 700. Every code at or above
    /// OBJECT_ATT_THEME 100 in this list is one of those seven hundreds.
    /// </summary>
    public const int                    OBJECT_ATT_LIFT                     = 1;
    public const int                    OBJECT_ATT_LOPE                     = 2;
    public const int                    OBJECT_ATT_DESTROY                  = 3;
    public const int                    OBJECT_ATT_LEVER                    = 4;
    public const int                    OBJECT_ATT_LEVER_TARGET             = 5;
    public const int                    OBJECT_ATT_BRIDGE                   = 6;
    public const int                    OBJECT_ATT_TREASURE                 = 7;
    public const int                    OBJECT_ATT_STONE                    = 8;
    /// <summary>
    /// This uses the same 10..13 portal range as TILE_ATT_PORTAL_START/END, so subtracting 10 gives
    /// 0..3 in both groups.
    /// </summary>
    public const int                    OBJECT_ATT_PORTAL_START             = 10;
    public const int                    OBJECT_ATT_PORTAL_END               = 13;
    public const int                    OBJECT_ATT_PURE_ENGINE              = 20;
    public const int                    OBJECT_ATT_WAYPOINT                 = 21;
    /// <summary>
    /// The seven gate codes 30..36 are contiguous, so subtracting OBJECT_ATT_GATE_FOREST gives
    /// 0..6; e.g. GATE_LAVA 33 → 3.
    /// </summary>
    public const int                    OBJECT_ATT_GATE_FOREST              = 30;
    public const int                    OBJECT_ATT_GATE_CAVE                = 31;
    public const int                    OBJECT_ATT_GATE_SNOW                = 32;
    public const int                    OBJECT_ATT_GATE_LAVA                = 33;
    public const int                    OBJECT_ATT_GATE_LABORATORY          = 34;
    public const int                    OBJECT_ATT_GATE_WATER               = 35;
    public const int                    OBJECT_ATT_GATE_RANSIA              = 36;
    /// <summary>
    /// ALLIMMUNE is 60 here, 40 in the tile attributes and 100 in the monster shot motions; each
    /// group keeps its own number for it.
    /// </summary>
    public const int                    OBJECT_ATT_ALLIMMUNE                = 60;
    public const int                    OBJECT_ATT_WITHDIE                  = 70;
    /// <summary>
    /// From here the codes step by 100, so value / 100 gives 1 for THEME up to 7 for PETHOUSE; e.g.
    /// TABLE 400 → 4.
    /// </summary>
    public const int                    OBJECT_ATT_THEME                    = 100;
    public const int                    OBJECT_ATT_HEATER                   = 200;
    public const int                    OBJECT_ATT_COLUMN                   = 300;
    public const int                    OBJECT_ATT_TABLE                    = 400;
    public const int                    OBJECT_ATT_CHEST                    = 500;
    public const int                    OBJECT_ATT_LIGHT                    = 600;
    public const int                    OBJECT_ATT_PETHOUSE                 = 700;

    /// <summary>
    /// CHARGE_CODE_SIZE 20 has the same value as MAX_USERNAME_SIZE and MAX_GUILDNAME_SIZE, but it
    /// is a separate literal.
    /// </summary>
    public const int                    CHARGE_CODE_SIZE                    = 20;

    //액션 이동량
    public const int                    ACTION_STUN_MOVE                    = 2;
    /// <summary>
    /// Movement amounts per action: STUN (the line above) and HOLD move 2, DAMAGE 4, PULL and KNOCK
    /// 20, and PULL_MOVE2 60 is three times PULL_MOVE. FLY is the only action with separate axes:
    /// 40 along x and -6 along y.
    /// </summary>
    public const int                    ACTION_HOLD_MOVE                    = 2;
    public const int                    ACTION_FLY_MOVEX                    = 40;
    public const int                    ACTION_FLY_MOVEY                    = -6;
    public const int                    ACTION_PULL_MOVE                    = 20;
    public const int                    ACTION_PULL_MOVE2                   = 60;
    public const int                    ACTION_KNOCK_MOVE                   = 20;
    public const int                    ACTION_DAMAGE_MOVE                  = 4;

    //정렬
    public const int                    SORT_LEFT                           = 0;
    /// <summary>
    /// The sort modes are LEFT 0 (the line above), RIGHT 1 and CENTER 2. CENTER has the highest
    /// value, not a value between LEFT and RIGHT.
    /// </summary>
    public const int                    SORT_RIGHT                          = 1;
    public const int                    SORT_CENTER                         = 2;

    /// <summary>
    /// Game error codes are NONE 0 and EXIT 1. GAME_PAUSE_NONE further down is also 0 but belongs
    /// to a different group.
    /// </summary>
    public const int                    GAME_ERROR_NONE                     = 0;
    public const int                    GAME_ERROR_EXIT                     = 1;

    //최대값
    public const int                    MAX_LAYER_COUNT                     = 6;
    /// <summary>
    /// Upper limits and fixed counts, starting with MAX_LAYER_COUNT 6 on the line above. Where one
    /// of these sizes an array, it has to be larger than the highest index stored in it; e.g. a
    /// list of MAX_PORTAL_COUNT 4 holds indices 0..3.
    /// </summary>
    public const int                    MAX_TRAP_TILE_COUNT                 = 30;
    public const int                    MAX_PORTAL_COUNT                    = 4;
    public const int                    MAX_WORLDMAP_MONSTER_COUNT          = 3;
    /// <summary>
    /// MAX_ANGLE_VALUE 360 is a full turn. ANGLE360 copies it, and HALF_ANGLE360 is 360 / 2 = 180,
    /// folded at compile time. ANGLE180 and HALF_ANGLE360 both come out 180, but editing
    /// MAX_ANGLE_VALUE would move ANGLE360 and HALF_ANGLE360 and leave ANGLE180 alone.
    /// </summary>
    public const int                    MAX_ANGLE_VALUE                     = 360;
    /// <summary>
    /// ANGLE90 equals ANGLE_VALUE_RIGHT (90), and ANGLE180 on the next line equals ANGLE_VALUE_DOWN
    /// (180). Both follow any edit of those direction angles.
    /// </summary>
    public const int                    ANGLE90                             = ANGLE_VALUE_RIGHT;
    public const int                    ANGLE180                            = ANGLE_VALUE_DOWN;
    public const int                    ANGLE360                            = MAX_ANGLE_VALUE;
    public const int                    HALF_ANGLE360                       = MAX_ANGLE_VALUE / 2;
    /// <summary>
    /// ZERO 0 and HUNDRED 100 are named literals. HUNDRED sits just above every ALPHA_ value, the
    /// highest of which is 99.
    /// </summary>
    public const int                    ZERO                                = 0;
    public const int                    HUNDRED                             = 100;
    public const int                    MAX_DESTROY_ENERGY                  = 10;
    public const int                    MAX_MAGICSTONE_COUNT                = 3;
    public const int                    MAX_MONSTER_SKILL                   = 3;
    public const int                    MAX_MONSTER_AI                      = 5;
    /// <summary>
    /// Counts the eight elements WIND 1 to HUMAN 8 further down, leaving out NONE 0. A zero-based
    /// slot for an element is element − 1; e.g. MONSTER_ELEMENTS_FIRE 5 → slot 4.
    /// </summary>
    public const int                    MAX_MONSTER_ELEMENTS_COUNT          = 8;
    public const int                    MAX_PET_RAISE_COUNT                 = 10;
    public const int                    MAX_PET_BUY_COUNT                   = 3;
    /// <summary>
    /// MAX_JOB_COUNT 5 matches the five HERO_JOB_ codes 1..5, and the five RESOURCE_ codes with the
    /// same job names.
    /// </summary>
    public const int                    MAX_JOB_COUNT                       = 5;
    public const int                    MAX_CLASSCHANGE_LEVEL               = 40;
    public const int                    MAX_SKILL_BUY_POINT                 = 50;
    public const int                    MAX_RESPONSE_FRAME                  = 30;
    public const int                    MAX_GUILDSKILL_SIZE                 = 40;
    public const int                    MAX_TIP_COUNT                       = 100;
    public const int                    MAX_TIP_KIND                        = 7;
    public const int                    MAX_NOTICE_COUNT                    = 5;
    /// <summary>
    /// MAX_USERINFO_TOTALSIZE 700 on the next line is 100 times MAX_USERINFO_SIZE 7. The total is
    /// its own literal, so changing the per-entry size does not change it.
    /// </summary>
    public const int                    MAX_USERINFO_SIZE                   = 7;
    public const int                    MAX_USERINFO_TOTALSIZE              = 700;
    public const int                    MAX_PETINFO_SIZE                    = 13;
    /// <summary>
    /// Name and text length limits: user and guild names take 20 each, the guild notice 200 (ten
    /// times as much), and chat and notice text 60 each.
    /// </summary>
    public const int                    MAX_USERNAME_SIZE                   = 20;
    public const int                    MAX_GUILDNAME_SIZE                  = 20;
    public const int                    MAX_GUILDNOTICE_SIZE                = 200;
    /// <summary>
    /// MAX_CHATLIST_COUNT 30 and MAX_GIVEMSG_COUNT 30 are list lengths. MAX_CHAT_SIZE 60, between
    /// them, is a per-entry size.
    /// </summary>
    public const int                    MAX_CHATLIST_COUNT                  = 30;
    public const int                    MAX_CHAT_SIZE                       = 60;
    public const int                    MAX_GIVEMSG_COUNT                   = 30;
    public const int                    MAX_NOTICE_SIZE                     = 60;
    public const int                    MAX_BATTLEABILITY_COUNT             = 8;
    public const int                    MAX_BATTLENAME_SIZE                 = 40;
    public const int                    MAX_BASIC_SEED                      = 1000;
    public const int                    MAX_BASIC_GOLD                      = 50000;
    /// <summary>
    /// MAX_HEROCLASS_COUNT is 9, while the HERO_CLASS_ values further down run 1..15. Neither
    /// number is computed from the other.
    /// </summary>
    public const int                    MAX_HEROCLASS_COUNT                 = 9;
    public const int                    MAX_DROPITEM_TIME                   = 450;
    public const int                    MAX_DROPITEM_RANGE                  = 70;
    public const int                    MAX_MAPZOOM_VALUE                   = 10;
    public const int                    MAX_MAPZOOM_EXPAND                  = 130;
    public const int                    MAX_FOLLOW_FRAME                    = 100;
    public const int                    MAX_SHOT_FRAME                      = 10;
    public const int                    MAX_CHANGE_FRAME                    = 10;
    public const int                    MAX_ACTIONLIST_COUNT                = 10;
    public const int                    MAX_SKILLTARGET_DAMAGE              = 20;
    public const int                    MAX_SORT_DROPITEM                   = 20;
    public const int                    MAX_EFFECT_COUNT                    = 150;
    public const int                    MAX_DASHEFFECT_COUNT                = 7;
    public const int                    MAX_MONPARTICLE_TIME                = 50;
    /// <summary>
    /// MAX_HERO_REVIVEBUFFTIME 1800 on the next line is six times MAX_HERO_REVIVETIME 300.
    /// </summary>
    public const int                    MAX_HERO_REVIVETIME                 = 300;
    public const int                    MAX_HERO_REVIVEBUFFTIME             = 1800;
    /// <summary>
    /// One hundred million appears both here and as MAX_BOSSRESPONSE_TIME. It is far below
    /// int.MaxValue (2,147,483,647), so counting up from it stays in range. Multiplying it by 22 or
    /// more would overflow a 32-bit int, since 22 × 100,000,000 = 2,200,000,000.
    /// </summary>
    public const int                    MAX_HERO_GUILDBUFFTIME              = 100000000;
    /// <summary>
    /// MAX_HERO_KIND 5 equals the number of HERO_CLASS_*_GROUP codes, 51..55.
    /// </summary>
    public const int                    MAX_HERO_KIND                       = 5;
    public const int                    MAX_HEROEFFECT_KIND                 = 15;
    public const int                    MAX_SCRIPTEFFECT_KIND               = 4;
    public const int                    MAX_MONSTERRESPONSE_TIME            = 151;
    public const int                    MAX_BOSSRESPONSE_TIME               = 100000000;
    public const int                    MAX_GAMEUI_EFFECT_COUNT             = 10;
    public const int                    MAX_SCRIPT_DATA                     = 10;
    public const int                    MAX_SCRIPT_OBJECT                   = 30;
    public const int                    MAX_TALK_LINE                       = 3;
    public const int                    MAX_SKILL_UPGRADE_BY_EQUIP          = 10;
    public const int                    MAX_MOVEKEY_RANGE                   = 120;
    /// <summary>
    /// A full map is MAX_MAPSIZE_WIDTH × MAX_MAPSIZE_HEIGHT = 100 × 100 = 10,000 cells.
    /// MAX_MAPSEARCH_SIZE 5000 is half of that, and MAX_AUTOSEARCH_SIZE 1000 is a tenth of it.
    /// MAX_FINDPATH_COUNT is 200.
    /// </summary>
    public const int                    MAX_MAPSIZE_WIDTH                   = 100;
    public const int                    MAX_MAPSIZE_HEIGHT                  = 100;
    public const int                    MAX_TILEATT_SIZE                    = 32;
    public const int                    MAX_MAPOBJECT_KIND                  = 60;
    public const int                    MAX_MONSTER_SPRITE                  = 10;
    public const int                    MAX_NPC_SPRITE                      = 30;
    public const int                    MAX_MAPOBJECT_SPRITE                = 10;
    public const int                    MAX_HEROSUMMON_SPRITE               = 3;
    public const int                    MAX_SPRITE_IMAGESET                 = 9;
    public const int                    MAX_GROUPFRAME_COUNT                = 6;
    public const int                    MAX_FINDPATH_COUNT                  = 200;
    public const int                    MAX_MAPSEARCH_SIZE                  = 5000;
    public const int                    MAX_AUTOSEARCH_SIZE                 = 1000;
    /// <summary>
    /// MAX_AUTOMAP_SIZE 255 has the same value as TILE_IMAGE_NONE: the top of the unsigned byte
    /// range.
    /// </summary>
    public const int                    MAX_AUTOMAP_SIZE                    = 255;
    /// <summary>
    /// MAX_HOUR_VALUE 1440 on the next line is 24 × MAX_MINUTE_VALUE 60. Both are literals, so
    /// editing one does not move the other.
    /// </summary>
    public const int                    MAX_MINUTE_VALUE                    = 60;
    public const int                    MAX_HOUR_VALUE                      = 1440;
    /// <summary>
    /// MAX_ANCIENT_COUNT and MAX_ANCIENT_GRADE are both 7, as independent literals.
    /// </summary>
    public const int                    MAX_ANCIENT_COUNT                   = 7;
    public const int                    MAX_ANCIENT_GRADE                   = 7;
    public const int                    MAX_INFINITE_MONSTER_KIND           = 3;
    public const int                    MAX_INFINITE_RESPONSE               = 7;
    public const int                    MAX_PETISLAND_RESPONSE              = 4;

    //사운드
    public const int                    BGM_SOUND_NONE                      = 0;
    /// <summary>
    /// BGM_SOUND_NONE on the line above is 0, while SOUND_NONE is -1. The background and effect
    /// sound groups use different "none" values, and 0 is a real effect sound, SOUND_BOOK_SCROLL.
    /// </summary>
    public const int                    SOUND_NONE                          = -1;
    public const int                    SOUND_BOOK_SCROLL                   = 0;
    /// <summary>
    /// The effect sound numbers have gaps. HERO_ATTACK 1, MONSTER_SHOT 11, HERO_SHOT 21 and
    /// SKILL_DASH 31 are ten apart, and 2..10, 12..20 and 22..30 have no names in this class.
    /// </summary>
    public const int                    SOUND_HERO_ATTACK                   = 1;
    public const int                    SOUND_MONSTER_SHOT                  = 11;
    public const int                    SOUND_HERO_SHOT                     = 21;
    public const int                    SOUND_SKILL_DASH                    = 31;
    /// <summary>
    /// There are more unnamed gaps from SKILL_ACTIVE 32 to SKILL_HEAL 58, and from SKILL_HEAL to
    /// HERO_DIE 92. From 92 up to 121, every number has a name.
    /// </summary>
    public const int                    SOUND_SKILL_ACTIVE                  = 32;
    public const int                    SOUND_SKILL_HEAL                    = 58;
    public const int                    SOUND_HERO_DIE                      = 92;
    public const int                    SOUND_HERO_REVIVE                   = 93;
    public const int                    SOUND_HERO_LEVELUP                  = 94;
    public const int                    SOUND_USE_POTION                    = 95;
    public const int                    SOUND_ITEM_EQUIP                    = 96;
    public const int                    SOUND_MENU_CLICK                    = 97;
    public const int                    SOUND_POPUP_OPEN                    = 98;
    public const int                    SOUND_MENU_CLOSE                    = 99;
    public const int                    SOUND_BOSSGATE_OPEN                 = 100;
    public const int                    SOUND_TAMING                        = 101;
    public const int                    SOUND_GIVE_RESULT                   = 102;
    public const int                    SOUND_WARP                          = 103;
    public const int                    SOUND_ITEM_GROW_NORMAL              = 104;
    public const int                    SOUND_MAGIC_STONE                   = 105;
    public const int                    SOUND_MAGIC_EQUIP                   = 106;
    public const int                    SOUND_ITEM_COMPOSE                  = 107;
    public const int                    SOUND_ITEM_BUY                      = 108;
    public const int                    SOUND_ITEM_SELL                     = 109;
    public const int                    SOUND_PET_ENCHANT_SUCCESS           = 110;
    public const int                    SOUND_PET_ENCHANT_FAIL              = 111;
    public const int                    SOUND_BABY_CRY                      = 112;
    public const int                    SOUND_VIBRATION                     = 113;
    public const int                    SOUND_DESTRUCTION                   = 114;
    public const int                    SOUND_QUEST_REG                     = 115;
    public const int                    SOUND_CONGRATULATION                = 116;
    public const int                    SOUND_PVP_WIN                       = 117;
    public const int                    SOUND_PVP_LOSE                      = 118;
    public const int                    SOUND_EXPLOSION                     = 119;
    public const int                    SOUND_TREASURE                      = 120;
    public const int                    SOUND_ITEM_GROW_LAST                = 121;

    //페인트
    public const int                    PAINT_KIND_NORMAL                   = 0;
    /// <summary>
    /// Paint kinds 0..3 behave like two bits. The odd values 1 and 3 are the STROKE forms, and 2
    /// and 3 are the SYSTEM forms. So value &amp; 1 tests stroke and value &amp; 2 tests system;
    /// e.g. SYSTEMSTROKE 3 has both.
    /// </summary>
    public const int                    PAINT_KIND_STROKE                   = 1;
    public const int                    PAINT_KIND_SYSTEM                   = 2;
    public const int                    PAINT_KIND_SYSTEMSTROKE             = 3;

    //게임슬롯
    public const int                    GAMESLOT_STATE_CLOSE                = 0;
    /// <summary>
    /// Game slot states are CLOSE 0 (the line above), OPEN 1 and SAVE 2. SLOT_EXPAND_SEED 10 below
    /// is an amount, not a state.
    /// </summary>
    public const int                    GAMESLOT_STATE_OPEN                 = 1;
    public const int                    GAMESLOT_STATE_SAVE                 = 2;
    public const int                    SLOT_EXPAND_SEED                    = 10;

    //맵 레이어
    public const int                    MAP_LAYER_TILE                      = 0;
    /// <summary>
    /// The map layers are numbered 0..4 in the listed order, from TILE 0 (the line above) to FRONT
    /// 4.
    /// </summary>
    public const int                    MAP_LAYER_BACK                      = 1;
    public const int                    MAP_LAYER_SORT                      = 2;
    public const int                    MAP_LAYER_MONSTER                   = 3;
    public const int                    MAP_LAYER_FRONT                     = 4;

    //이펙트 애니 번호
    public const int                    EFFECT_ANINO_DAMAGE_NORMAL          = 0;
    /// <summary>
    /// Effect animation numbers are sparse: 0, 4, 6..11, 13..17, 21, 23..30, then scattered values
    /// up to 475. Numbers between them have no name in this class, so a new effect number has to be
    /// checked against the whole list to avoid a clash.
    /// </summary>
    public const int                    EFFECT_ANINO_DAMAGE_CRI             = 4;
    public const int                    EFFECT_ANINO_DAMAGE_CRIFULL         = 6;
    public const int                    EFFECT_ANINO_SHADOW                 = 7;
    public const int                    EFFECT_ANINO_PETBUFF                = 8;
    public const int                    EFFECT_ANINO_NEXT                   = 9;
    public const int                    EFFECT_ANINO_ATTACK_PARTICLE        = 10;
    public const int                    EFFECT_ANINO_BOX_OPENING            = 11;
    public const int                    EFFECT_ANINO_MONDIE_WIND            = 13;
    public const int                    EFFECT_ANINO_NAMED_MONSTER          = 14;
    public const int                    EFFECT_ANINO_BOX_OPEN               = 15;
    public const int                    EFFECT_ANINO_HERODIR                = 16;
    public const int                    EFFECT_ANINO_HEROATTACK             = 17;
    public const int                    EFFECT_ANINO_HEROCRI                = 21;
    public const int                    EFFECT_ANINO_BLOODSUCKING           = 23;
    public const int                    EFFECT_ANINO_UIDIR                  = 24;
    public const int                    EFFECT_ANINO_WEAPON_MP              = 25;
    public const int                    EFFECT_ANINO_WEAPON_EXPLOSION       = 26;
    public const int                    EFFECT_ANINO_WEAPON_WATER           = 27;
    public const int                    EFFECT_ANINO_UITOUCH                = 28;
    public const int                    EFFECT_ANINO_DASH                   = 29;
    public const int                    EFFECT_ANINO_PARTICLE               = 30;
    public const int                    EFFECT_ANINO_PET_LEVELUP            = 48;
    public const int                    EFFECT_ANINO_THUNDER                = 49;
    public const int                    EFFECT_ANINO_BLOCKING               = 54;
    public const int                    EFFECT_ANINO_MAGICSHIELD            = 55;
    public const int                    EFFECT_ANINO_CREATESHIELD           = 56;
    public const int                    EFFECT_ANINO_SLOWHEAL               = 57;
    public const int                    EFFECT_ANINO_HASTE                  = 58;
    public const int                    EFFECT_ANINO_MERCE_LIVEDOWN         = 102;
    public const int                    EFFECT_ANINO_MERCE_LIVEUP           = 103;
    public const int                    EFFECT_ANINO_MERCE_DIE              = 104;
    /// <summary>
    /// From STONE 231 the status-style effects cluster together. REVERSE is 239, and STUN 240
    /// through ALLIMMUNE 249 are contiguous.
    /// </summary>
    public const int                    EFFECT_ANINO_STONE                  = 231;
    public const int                    EFFECT_ANINO_REVERSE                = 239;
    public const int                    EFFECT_ANINO_STUN                   = 240;
    public const int                    EFFECT_ANINO_DEF_DECREASE           = 241;
    public const int                    EFFECT_ANINO_NOTMOVE                = 242;
    public const int                    EFFECT_ANINO_SLOW                   = 243;
    public const int                    EFFECT_ANINO_BURN                   = 244;
    public const int                    EFFECT_ANINO_POISON                 = 245;
    public const int                    EFFECT_ANINO_SILENCE                = 246;
    public const int                    EFFECT_ANINO_CURSE                  = 247;
    public const int                    EFFECT_ANINO_DARKNESS               = 248;
    public const int                    EFFECT_ANINO_ALLIMMUNE              = 249;
    /// <summary>
    /// USEHP 252, USEMP 253 and RESCUE 254 run in sequence. MOVEEFFECT 296 through TREASURE 301
    /// form another contiguous run.
    /// </summary>
    public const int                    EFFECT_ANINO_USEHP                  = 252;
    public const int                    EFFECT_ANINO_USEMP                  = 253;
    public const int                    EFFECT_ANINO_RESCUE                 = 254;
    public const int                    EFFECT_ANINO_GIVEPURE               = 283;
    public const int                    EFFECT_ANINO_DROPITEM               = 294;
    public const int                    EFFECT_ANINO_MOVEEFFECT             = 296;
    public const int                    EFFECT_ANINO_TOUCH                  = 297;
    public const int                    EFFECT_ANINO_TOUCHTARGET            = 298;
    public const int                    EFFECT_ANINO_OPERATION              = 299;
    public const int                    EFFECT_ANINO_LIFTDOWN               = 300;
    public const int                    EFFECT_ANINO_TREASURE               = 301;
    public const int                    EFFECT_ANINO_REVIVEBUFF             = 367;
    public const int                    EFFECT_ANINO_SUMMON                 = 430;
    /// <summary>
    /// CASTING_CONTINUE 447 and CASTING_END 448 pair by name with CASTING_STATE_CONTINUE 1 and
    /// CASTING_STATE_END 2. In both groups END is CONTINUE + 1.
    /// </summary>
    public const int                    EFFECT_ANINO_CASTING_CONTINUE       = 447;
    public const int                    EFFECT_ANINO_CASTING_END            = 448;
    public const int                    EFFECT_ANINO_RESPONSESHADOW         = 475;

    //UI 이펙트
    public const int                    UI_EFFECT_KIND_DIR                  = 0;
    /// <summary>
    /// UI effect kinds are DIR 0 (the line above), ATTACK 1 and TOUCH 2.
    /// </summary>
    public const int                    UI_EFFECT_KIND_ATTACK               = 1;
    public const int                    UI_EFFECT_KIND_TOUCH                = 2;

    //UI 애니 번호
    public const int                    UI_ANINO_GAMEMENU_STATUS            = 0;
    /// <summary>
    /// UI animation numbers run from 0 (the line above) to 109. The numbers 1..3 and 7..10 have no
    /// name, and neither does 74. Every other number from 11 to 109 is named, including entries
    /// named EMPTY_.
    /// </summary>
    public const int                    UI_ANINO_GAMEMENU_FAIRY             = 4;
    public const int                    UI_ANINO_EXPLORE                    = 5;
    public const int                    UI_ANINO_SUBJOB_RUN_0               = 6;
    public const int                    UI_ANINO_QUEST                      = 11;
    public const int                    UI_ANINO_RESULT                     = 12;
    public const int                    UI_ANINO_PET_SELECT_ANI             = 13;
    /// <summary>
    /// The names come in blocks: FRAME_ 14..34, TAB_ and LIST_ 35..45, BUTTON_ 46..58, POPUP_
    /// 59..67, ICON_ 68..90, ETC 91 and BUTTON_AREA_ 92..98, with single entries from 99 on.
    /// </summary>
    public const int                    UI_ANINO_FRAME_COMMON               = 14;
    public const int                    UI_ANINO_FRAME_STATUS               = 15;
    public const int                    UI_ANINO_FRAME_CHAR_INFO            = 16;
    public const int                    UI_ANINO_FRAME_EQUIP_INFO           = 17;
    public const int                    UI_ANINO_FRAME_GROW                 = 18;
    public const int                    UI_ANINO_FRAME_FURNITURE            = 19;
    public const int                    UI_ANINO_FRAME_WORLD                = 20;
    public const int                    UI_ANINO_FRAME_FRIEND_INVATE        = 21;
    public const int                    UI_ANINO_FRAME_QUEST                = 22;
    public const int                    UI_ANINO_FRAME_PET_NORMAL           = 23;
    public const int                    UI_ANINO_FRAME_PET_DETAIL           = 24;
    public const int                    UI_ANINO_FRAME_COMBINE              = 25;
    public const int                    UI_ANINO_FRAME_MAGIC                = 26;
    public const int                    UI_ANINO_FRAME_ATTACHMENT           = 27;
    public const int                    UI_ANINO_FRAME_MISSION              = 28;
    public const int                    UI_ANINO_FRAME_INFINITE             = 29;
    public const int                    UI_ANINO_FRAME_PVP_INFO             = 30;
    public const int                    UI_ANINO_FRAME_PET_BATTLE           = 31;
    public const int                    UI_ANINO_FRAME_SKILL                = 32;
    public const int                    UI_ANINO_FRAME_INVEN                = 33;
    public const int                    UI_ANINO_FRAME_EMPTY_4              = 34;
    public const int                    UI_ANINO_TAB_TOP                    = 35;
    public const int                    UI_ANINO_TAB_BOTTOM                 = 36;
    public const int                    UI_ANINO_LIST_COMMON                = 37;
    public const int                    UI_ANINO_LIST_LARGE                 = 38;
    public const int                    UI_ANINO_LIST_SMALL                 = 39;
    public const int                    UI_ANINO_LIST_HORIZONTAL            = 40;
    public const int                    UI_ANINO_LIST_INVEN                 = 41;
    public const int                    UI_ANINO_TAB_TOP_SMALL              = 42;
    public const int                    UI_ANINO_LIST_EMPTY_2               = 43;
    public const int                    UI_ANINO_LIST_EMPTY_3               = 44;
    public const int                    UI_ANINO_LIST_EMPTY_4               = 45;
    public const int                    UI_ANINO_BUTTON_COMMON              = 46;
    public const int                    UI_ANINO_BUTTON_EQUIP               = 47;
    public const int                    UI_ANINO_BUTTON_OPTION              = 48;
    public const int                    UI_ANINO_BUTTON_AMOUNT              = 49;
    public const int                    UI_ANINO_BUTTON_H_LIST              = 50;
    public const int                    UI_ANINO_BUTTON_POPUP               = 51;
    public const int                    UI_ANINO_BUTTON_CIRCLE              = 52;
    public const int                    UI_ANINO_BUTTON_INFO                = 53;
    public const int                    UI_ANINO_BUTTON_TIP                 = 54;
    public const int                    UI_ANINO_BUTTON_EMPTY_1             = 55;
    public const int                    UI_ANINO_BUTTON_EMPTY_2             = 56;
    public const int                    UI_ANINO_BUTTON_EMPTY_3             = 57;
    public const int                    UI_ANINO_BUTTON_EMPTY_4             = 58;
    public const int                    UI_ANINO_POPUP_COMMON               = 59;
    public const int                    UI_ANINO_POPUP_ONE_BTN              = 60;
    public const int                    UI_ANINO_POPUP_TWO_BTN              = 61;
    public const int                    UI_ANINO_POPUP_ETC                  = 62;
    public const int                    UI_ANINO_POPUP_EMPTY_0              = 63;
    public const int                    UI_ANINO_POPUP_EMPTY_1              = 64;
    public const int                    UI_ANINO_POPUP_EMPTY_2              = 65;
    public const int                    UI_ANINO_POPUP_EMPTY_3              = 66;
    public const int                    UI_ANINO_POPUP_EMPTY_4              = 67;
    public const int                    UI_ANINO_ICON_FACE                  = 68;
    public const int                    UI_ANINO_ICON_SUBJOB                = 69;
    public const int                    UI_ANINO_ICON_REWARD                = 70;
    public const int                    UI_ANINO_ICON_CASH                  = 71;
    public const int                    UI_ANINO_ICON_PET                   = 72;
    public const int                    UI_ANINO_ICON_GUILD_SKILL           = 73;
    /// <summary>
    /// ICON_GUILD_SKILL is 73 and ICON_PVP is 75, so 74 has no name.
    /// </summary>
    public const int                    UI_ANINO_ICON_PVP                   = 75;
    public const int                    UI_ANINO_ICON_STATUS                = 76;
    public const int                    UI_ANINO_ICON_INVEN                 = 77;
    public const int                    UI_ANINO_ICON_SOUL                  = 78;
    public const int                    UI_ANINO_ICON_SKILL_SLOT            = 79;
    public const int                    UI_ANINO_ICON_ETC                   = 80;
    public const int                    UI_ANINO_ICON_MISSION               = 81;
    public const int                    UI_ANINO_ICON_EXPLORE_ICON          = 82;
    public const int                    UI_ANINO_ICON_AVATAR_ICON           = 83;
    public const int                    UI_ANINO_ICON_EMPTY_3               = 84;
    public const int                    UI_ANINO_ICON_EMPTY_4               = 85;
    public const int                    UI_ANINO_ICON_EMPTY_5               = 86;
    public const int                    UI_ANINO_ICON_EMPTY_6               = 87;
    public const int                    UI_ANINO_ICON_EMPTY_7               = 88;
    public const int                    UI_ANINO_ICON_EMPTY_8               = 89;
    public const int                    UI_ANINO_ICON_EMPTY_9               = 90;
    public const int                    UI_ANINO_ETC                        = 91;
    public const int                    UI_ANINO_BUTTON_AREA_1              = 92;
    public const int                    UI_ANINO_BUTTON_AREA_L_1            = 93;
    public const int                    UI_ANINO_BUTTON_AREA_L_3            = 94;
    public const int                    UI_ANINO_BUTTON_AREA_L_5            = 95;
    public const int                    UI_ANINO_BUTTON_AREA_UPGRADE        = 96;
    public const int                    UI_ANINO_BUTTON_AREA_L_2            = 97;
    public const int                    UI_ANINO_BUTTON_AREA_EMPTY_2        = 98;
    public const int                    UI_ANINO_TIP                        = 99;
    public const int                    UI_ANINO_TUTORIAL_UP                = 100;
    public const int                    UI_ANINO_TUTORIAL_DOWN              = 101;
    public const int                    UI_ANINO_AUTO_QUEST                 = 102;
    public const int                    UI_ANINO_PET_PAGE                   = 103;
    public const int                    UI_ANINO_PET_LINKANI                = 104;
    public const int                    UI_ANINO_PET_BONUSANI               = 105;
    public const int                    UI_ANINO_PLAYREWARDANI              = 106;
    public const int                    UI_ANINO_BATTLEENTRANCE             = 107;
    public const int                    UI_ANINO_ETC_EMPTY                  = 108;
    public const int                    UI_ANINO_TERM_AGREE                 = 109;

    //전직 애니 번호
    public const int                    CHARCLASS_ANINO_MAIN                = 0;
    /// <summary>
    /// Class-change animation numbers 0..7 are a separate numbering from UI_ANINO_. For example,
    /// CHARCLASS_ANINO_MAIN 0 on the line above and UI_ANINO_GAMEMENU_STATUS 0 share a value.
    /// </summary>
    public const int                    CHARCLASS_ANINO_BUTTON              = 1;
    public const int                    CHARCLASS_ANINO_SELECT_ANI          = 2;
    public const int                    CHARCLASS_ANINO_PARTICLE            = 3;
    public const int                    CHARCLASS_ANINO_CLASS_CHANGE        = 4;
    public const int                    CHARCLASS_ANINO_CLASS_IMAGE         = 5;
    public const int                    CHARCLASS_ANINO_CLASS_NAME          = 6;
    public const int                    CHARCLASS_ANINO_CLASS_ANI           = 7;

    /// <summary>
    /// The effect positions are numbered from the bottom up: BOTTOM 0, CENTER 1, TOP 2.
    /// </summary>
    public const int                    EFFECTPOS_BOTTOM                    = 0;
    public const int                    EFFECTPOS_CENTER                    = 1;
    public const int                    EFFECTPOS_TOP                       = 2;

    /// <summary>
    /// The hero effect kinds are HP 0, MP 1 and RESCUE 2, and MAX_HEROEFFECT_COUNT 3 is one past
    /// the highest kind. These kinds are separate from MAX_HEROEFFECT_KIND 15 above.
    /// </summary>
    public const int                    HEROEFFECT_KIND_HP                  = 0;
    public const int                    HEROEFFECT_KIND_MP                  = 1;
    public const int                    HEROEFFECT_KIND_RESCUE              = 2;
    public const int                    MAX_HEROEFFECT_COUNT                = 3;
    public const int                    MAX_BUFFEFFECT_COUNT                = 20;

    //맵 번호
    public const int                    MAPNO_GAME_START                    = 134;
    /// <summary>
    /// Map numbers, starting with MAPNO_GAME_START 134 on the line above. The day-dungeon maps are
    /// 4 apart, from Sunday 169 to Saturday 193. With a day index d counted from Sunday 0, the
    /// order of System.DayOfWeek, the map is 169 + 4 × d; e.g. Wednesday 3 → 181. The triple maps
    /// 166..168 and the pet dungeons 198..200 are consecutive.
    /// </summary>
    public const int                    MAPNO_TOWN_START                    = 18;
    public const int                    MAPNO_GUILD_START                   = 135;
    public const int                    MAPNO_CROWN_START                   = 131;
    public const int                    MAPNO_ANCIENT_START                 = 139;
    public const int                    MAPNO_INFINITE_START                = 130;
    public const int                    MAPNO_PETBATTLE_START               = 160;
    public const int                    MAPNO_CLASSCHANGE_START             = 161;
    public const int                    MAPNO_EXP_TRIPLE_LOW                = 166;
    public const int                    MAPNO_EXP_TRIPLE_HIGH               = 167;
    public const int                    MAPNO_GOLD_TRIPLE                   = 168;
    public const int                    MAPNO_DAYDUNGEON_SUNDAY             = 169;
    public const int                    MAPNO_DAYDUNGEON_MONDAY             = 173;
    public const int                    MAPNO_DAYDUNGEON_TUESDAY            = 177;
    public const int                    MAPNO_DAYDUNGEON_WEDNESDAY          = 181;
    public const int                    MAPNO_DAYDUNGEON_THURSDAY           = 185;
    public const int                    MAPNO_DAYDUNGEON_FRIDAY             = 189;
    public const int                    MAPNO_DAYDUNGEON_SATURDAY           = 193;
    public const int                    MAPNO_PETDUNGEON_EASY               = 198;
    public const int                    MAPNO_PETDUNGEON_NORMAL             = 199;
    public const int                    MAPNO_PETDUNGEON_HARD               = 200;

    /// <summary>
    /// CLASSCHANGE_SKILLINDEX 12 is an index, not a map number, even though it follows the map
    /// list.
    /// </summary>
    public const int                    CLASSCHANGE_SKILLINDEX              = 12;

    //영웅
    public const int                    HERO_OBJECT_WIDTH                   = 64;
    /// <summary>
    /// The hero object box is 64 × 90, starting with HERO_OBJECT_WIDTH on the line above.
    /// </summary>
    public const int                    HERO_OBJECT_HEIGHT                  = 90;

    /// <summary>
    /// Class tiers are FIRST 0, SECOND 1 and THIRD 2.
    /// </summary>
    public const int                    HERO_FIRST_CLASS                    = 0;
    public const int                    HERO_SECOND_CLASS                   = 1;
    public const int                    HERO_THIRD_CLASS                    = 2;

    /// <summary>
    /// The hero classes 1..15 come in five runs of three, starting at 1, 4, 7, 10 and 13. For a
    /// class c, (c − 1) / 3 gives the run 0..4 and (c − 1) % 3 gives a position in the same 0..2
    /// range as the class tiers. The group code with the same leading name is 51 + (c − 1) / 3. For
    /// example KNIGHT 3 → run 0, position 2, group 51 (WARRIOR_GROUP); SAINT 9 → run 2, position 2,
    /// group 53 (CLERIC_GROUP).
    /// </summary>
    public const int                    HERO_CLASS_NONE                     = 0;
    public const int                    HERO_CLASS_WARRIOR                  = 1;
    public const int                    HERO_CLASS_BERSERKER                = 2;
    public const int                    HERO_CLASS_KNIGHT                   = 3;
    public const int                    HERO_CLASS_MAGICIAN                 = 4;
    public const int                    HERO_CLASS_SORCERER                 = 5;
    public const int                    HERO_CLASS_NECROMANCER              = 6;
    public const int                    HERO_CLASS_CLERIC                   = 7;
    public const int                    HERO_CLASS_DEMONHUNTER              = 8;
    public const int                    HERO_CLASS_SAINT                    = 9;
    public const int                    HERO_CLASS_ARCHER                   = 10;
    public const int                    HERO_CLASS_GUNNER                   = 11;
    public const int                    HERO_CLASS_HUNTER                   = 12;
    public const int                    HERO_CLASS_ASSASSIN                 = 13;
    public const int                    HERO_CLASS_SHADOW                   = 14;
    public const int                    HERO_CLASS_VENOMROAD                = 15;
    /// <summary>
    /// The group codes 51..55 lie far from the class numbers 0..15, so one int can hold either a
    /// class or a group without the two colliding.
    /// </summary>
    public const int                    HERO_CLASS_WARRIOR_GROUP            = 51;
    public const int                    HERO_CLASS_MAGICIAN_GROUP           = 52;
    public const int                    HERO_CLASS_CLERIC_GROUP             = 53;
    public const int                    HERO_CLASS_ARCHER_GROUP             = 54;
    public const int                    HERO_CLASS_ASSASSIN_GROUP           = 55;

    /// <summary>
    /// Job codes are NONE 0, then 1..5. RESOURCE_MINER through RESOURCE_COLLECTOR further down use
    /// the same numbers for the same names; e.g. RESOURCE_STONEMASON 3 = HERO_JOB_STONEMASON 3.
    /// </summary>
    public const int                    HERO_JOB_NONE                       = 0;
    public const int                    HERO_JOB_MINER                      = 1;
    public const int                    HERO_JOB_CARPENTER                  = 2;
    public const int                    HERO_JOB_STONEMASON                 = 3;
    public const int                    HERO_JOB_SEAMSTRESS                 = 4;
    public const int                    HERO_JOB_COLLECTOR                  = 5;

    /// <summary>
    /// Job grades run from NONE 0 up to BRONZE 1 through PLATINUM 4, so comparing two grades with
    /// &lt; or &gt; follows their order.
    /// </summary>
    public const int                    JOB_GRADE_NONE                      = 0;
    public const int                    JOB_GRADE_BRONZE                    = 1;
    public const int                    JOB_GRADE_SILVER                    = 2;
    public const int                    JOB_GRADE_GOLD                      = 3;
    public const int                    JOB_GRADE_PLATINUM                  = 4;

    //보스 몬스터
    public const int                    BOSS_MONSTER_FIRST                  = 89;
    /// <summary>
    /// The story boss numbers are not contiguous: 89 (the line above), 90, 91, 92, then 94, 95 and
    /// 99. 88, 93, 97 and 98 belong to the mid-boss constants below. The infinite tower reuses 89,
    /// 90 and 92.
    /// </summary>
    public const int                    BOSS_MONSTER_SECOND                 = 90;
    public const int                    BOSS_MONSTER_THIRD                  = 91;
    public const int                    BOSS_MONSTER_FOURTH                 = 92;
    public const int                    BOSS_MONSTER_FIFTH                  = 94;
    public const int                    BOSS_MONSTER_SIXTH                  = 95;
    public const int                    BOSS_MONSTER_SEVENTH                = 99;
    /// <summary>
    /// BOSS_MONSTER_INTRO 156 stands apart from the numbered bosses.
    /// </summary>
    public const int                    BOSS_MONSTER_INTRO                  = 156;

    /// <summary>
    /// The JUNBOSS numbers fill gaps around the bosses: 88 comes before FIRST, 93 between FOURTH
    /// and FIFTH, and 97 and 98 between SIXTH and SEVENTH.
    /// </summary>
    public const int                    JUNBOSS_MONSTER_MATINA              = 88;
    public const int                    JUNBOSS_MONSTER_FAURI               = 93;
    public const int                    JUNBOSS_MONSTER_LAMINIA             = 97;
    public const int                    JUNBOSS_MONSTER_LAMINIA2            = 98;

    //요일던전 보스
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_FIRST      = 247;
    /// <summary>
    /// The day-dungeon bosses fill 247..274 without gaps: four tiers of seven (EASY, NORMAL, HARD,
    /// HELL), FIRST to SEVENTH within each tier. With tier t 0..3 and position p 0..6, the number
    /// is 247 + 7 × t + p; e.g. HARD THIRD → 247 + 14 + 2 = 263.
    /// </summary>
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_SECOND     = 248;
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_THIRD      = 249;
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_FOURTH     = 250;
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_FIFTH      = 251;
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_SIXTH      = 252;
    public const int                    DAYDUNGEON_EASY_BOSS_MONSTER_SEVENTH    = 253;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_FIRST    = 254;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_SECOND   = 255;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_THIRD    = 256;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_FOURTH   = 257;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_FIFTH    = 258;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_SIXTH    = 259;
    public const int                    DAYDUNGEON_NORMAL_BOSS_MONSTER_SEVENTH  = 260;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_FIRST      = 261;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_SECOND     = 262;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_THIRD      = 263;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_FOURTH     = 264;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_FIFTH      = 265;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_SIXTH      = 266;
    public const int                    DAYDUNGEON_HARD_BOSS_MONSTER_SEVENTH    = 267;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_FIRST      = 268;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_SECOND     = 269;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_THIRD      = 270;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_FOURTH     = 271;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_FIFTH      = 272;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_SIXTH      = 273;
    public const int                    DAYDUNGEON_HELL_BOSS_MONSTER_SEVENTH    = 274;

    /// <summary>
    /// ANCIENT_BOSS_MONSTER_FIRST 171 is followed directly by the infinite tower's floor-1 boss at
    /// 172.
    /// </summary>
    public const int                    ANCIENT_BOSS_MONSTER_FIRST          = 171;

    //무한의탑 층별 보스
    public const int                    INFINITE_BOSS_MONSTER_1_FLOOR       = 172;
    /// <summary>
    /// Infinite tower bosses by floor, starting with floor 1 on the line above. Floors 5, 10, 15
    /// and 20 reuse 89, 90, 92 and 98, the same numbers as BOSS_MONSTER_FIRST, SECOND and FOURTH
    /// and JUNBOSS_MONSTER_LAMINIA2; floor 25 uses 96. The other floors run 172..175, 176..179 and
    /// 180..182, then 219, 217, 183, 218, 184, then steps of four from 185 to 197 and from 200 to
    /// 216. The numbers do not rise with the floor, so each floor has to be looked up by name.
    /// </summary>
    public const int                    INFINITE_BOSS_MONSTER_2_FLOOR       = 173;
    public const int                    INFINITE_BOSS_MONSTER_3_FLOOR       = 174;
    public const int                    INFINITE_BOSS_MONSTER_4_FLOOR       = 175;
    public const int                    INFINITE_BOSS_MONSTER_5_FLOOR       = 89;
    public const int                    INFINITE_BOSS_MONSTER_6_FLOOR       = 176;
    public const int                    INFINITE_BOSS_MONSTER_7_FLOOR       = 177;
    public const int                    INFINITE_BOSS_MONSTER_8_FLOOR       = 178;
    public const int                    INFINITE_BOSS_MONSTER_9_FLOOR       = 179;
    public const int                    INFINITE_BOSS_MONSTER_10_FLOOR      = 90;
    public const int                    INFINITE_BOSS_MONSTER_11_FLOOR      = 180;
    public const int                    INFINITE_BOSS_MONSTER_12_FLOOR      = 181;
    public const int                    INFINITE_BOSS_MONSTER_13_FLOOR      = 182;
    public const int                    INFINITE_BOSS_MONSTER_14_FLOOR      = 219;
    public const int                    INFINITE_BOSS_MONSTER_15_FLOOR      = 92;
    public const int                    INFINITE_BOSS_MONSTER_16_FLOOR      = 217;
    public const int                    INFINITE_BOSS_MONSTER_17_FLOOR      = 183;
    public const int                    INFINITE_BOSS_MONSTER_18_FLOOR      = 218;
    public const int                    INFINITE_BOSS_MONSTER_19_FLOOR      = 184;
    public const int                    INFINITE_BOSS_MONSTER_20_FLOOR      = 98;
    public const int                    INFINITE_BOSS_MONSTER_21_FLOOR      = 185;
    public const int                    INFINITE_BOSS_MONSTER_22_FLOOR      = 189;
    public const int                    INFINITE_BOSS_MONSTER_23_FLOOR      = 193;
    public const int                    INFINITE_BOSS_MONSTER_24_FLOOR      = 197;
    public const int                    INFINITE_BOSS_MONSTER_25_FLOOR      = 96;
    public const int                    INFINITE_BOSS_MONSTER_26_FLOOR      = 200;
    public const int                    INFINITE_BOSS_MONSTER_27_FLOOR      = 204;
    public const int                    INFINITE_BOSS_MONSTER_28_FLOOR      = 208;
    public const int                    INFINITE_BOSS_MONSTER_29_FLOOR      = 212;
    public const int                    INFINITE_BOSS_MONSTER_30_FLOOR      = 216;

    //우편
    public const int                    POST_RECEIVE_SUCCESS                = 1;
    /// <summary>
    /// Post receive results: success is 1 and each failure is negative (-1 inventory, -2 pet), so
    /// result &gt; 0 separates success from any failure.
    /// </summary>
    public const int                    POST_RECEIVE_FAIL_INVEN             = -1;
    public const int                    POST_RECEIVE_FAIL_PET               = -2;

    //맵이동
    public const int                    MAPMOVE_KIND_MAINQUEST              = 0;
    /// <summary>
    /// Map move kinds run 0..12 without gaps.
    /// </summary>
    public const int                    MAPMOVE_KIND_WORLDMAP               = 1;
    public const int                    MAPMOVE_KIND_REVIVE                 = 2;
    public const int                    MAPMOVE_KIND_BOSS                   = 3;
    public const int                    MAPMOVE_KIND_NPC                    = 4;
    public const int                    MAPMOVE_KIND_TOWN                   = 5;
    public const int                    MAPMOVE_KIND_MOVECHECK              = 6;
    public const int                    MAPMOVE_KIND_PVPEXIT                = 7;
    public const int                    MAPMOVE_KIND_TOWNENTER              = 8;
    public const int                    MAPMOVE_KIND_ANCIENT                = 9;
    public const int                    MAPMOVE_KIND_BOSSFRIEND             = 10;
    public const int                    MAPMOVE_KIND_CENTER                 = 11;
    public const int                    MAPMOVE_KIND_DAYDUNGEON             = 12;

    /// <summary>
    /// The map move check returns POSSIBLE 0 or a negative refusal reason, so any value below 0
    /// means the move is refused.
    /// </summary>
    public const int                    MAPMOVE_POSSIBLE                    = 0;
    public const int                    MAPMOVE_IMPOSSIBLE_CURMAP           = -1;
    public const int                    MAPMOVE_IMPOSSIBLE_CLOSE            = -2;

    //결제
    public const int                    CHARGECODE_TSTORE_FREE              = 0;
    /// <summary>
    /// The four charge codes take 0..3. CHARGE_CODE_SIZE 20 above is a length, not one of these
    /// codes.
    /// </summary>
    public const int                    CHARGECODE_OLLEH_FREE               = 1;
    public const int                    CHARGECODE_OZSTORE_FREE             = 2;
    public const int                    CHARGECODE_GOOGLE_FREE              = 3;

    //영웅 속도
    public const int                    HERO_BASIC_ATKSPEED                 = 8;
    /// <summary>
    /// Hero speeds: attack speed (the line above), basic move and skill move are all 8, and the
    /// dash move 40 is five times the basic move. ACTION_FLY_MOVEX is also 40, as a separate
    /// literal.
    /// </summary>
    public const int                    HERO_BASIC_MOVE                     = 8;
    public const int                    HERO_SKILL_MOVE                     = 8;
    public const int                    HERO_DASH_MOVE                      = 40;

    /// <summary>
    /// Guide speeds are a turn of 4 and a move of 10.
    /// </summary>
    public const int                    GUIDE_TURN_SPEED                    = 4;
    public const int                    GUIDE_MOVE_SPEED                    = 10;

    /// <summary>
    /// Move types run from MYSELF 0 to DAMAGE 4.
    /// </summary>
    public const int                    MOVE_TYPE_MYSELF                    = 0;
    public const int                    MOVE_TYPE_DASH                      = 1;
    public const int                    MOVE_TYPE_SPRITE                    = 2;
    public const int                    MOVE_TYPE_PASS                      = 3;
    public const int                    MOVE_TYPE_DAMAGE                    = 4;

    //맵 종류
    public const int                    MAP_TYPE_NONE                       = 0;
    /// <summary>
    /// Map types run from NONE 0 (the line above) to PET_ISLAND 18 without gaps.
    /// </summary>
    public const int                    MAP_TYPE_TOWN                       = 1;
    public const int                    MAP_TYPE_SHELTER                    = 2;
    public const int                    MAP_TYPE_FIELD                      = 3;
    public const int                    MAP_TYPE_DUNGEON                    = 4;
    public const int                    MAP_TYPE_ALLKILL                    = 5;
    public const int                    MAP_TYPE_INFINITE                   = 6;
    public const int                    MAP_TYPE_PVP                        = 7;
    public const int                    MAP_TYPE_ANCIENT                    = 8;
    public const int                    MAP_TYPE_BOSS                       = 9;
    public const int                    MAP_TYPE_BOSSGATE                   = 10;
    public const int                    MAP_TYPE_GUILD                      = 11;
    public const int                    MAP_TYPE_LOBBY                      = 12;
    public const int                    MAP_TYPE_PETBATTLE                  = 13;
    public const int                    MAP_TYPE_EXP_TRIPLE                 = 14;
    public const int                    MAP_TYPE_GOLD_TRIPLE                = 15;
    public const int                    MAP_TYPE_DAY_DUNGEON                = 16;
    public const int                    MAP_TYPE_DAY_RAID                   = 17;
    public const int                    MAP_TYPE_PET_ISLAND                 = 18;

    public const int                    NETMAP_TYPE_NONE                    = 0;
    /// <summary>
    /// Network map types 0..10 are their own numbering, starting at NONE 0.
    /// </summary>
    public const int                    NETMAP_TYPE_RANSIA_TOWN             = 1;
    public const int                    NETMAP_TYPE_RANSIA_PLAZA            = 2;
    public const int                    NETMAP_TYPE_CHAR_BATTLE_LOBBY       = 3;
    public const int                    NETMAP_TYPE_PET_BATTLE_LOBBY        = 4;
    public const int                    NETMAP_TYPE_FROZEN_SHELTER          = 5;
    public const int                    NETMAP_TYPE_FIRE_SHELTER            = 6;
    public const int                    NETMAP_TYPE_FAYNIA_TOWN             = 7;
    public const int                    NETMAP_TYPE_FAYNIA_PLAZA            = 8;
    public const int                    NETMAP_TYPE_CASTLE_ENTRANCE         = 9;
    public const int                    NETMAP_TYPE_CASTLE_OFFICE           = 10;

    /// <summary>
    /// The next-map markers are negative (-1, -2, -3), while every MAPNO_ constant is positive. One
    /// int can therefore hold either a map number or one of these markers, and its sign tells
    /// which.
    /// </summary>
    public const int                    NEXTMAP_TYPE_GATEMAP                = -1;
    public const int                    NEXTMAP_TYPE_BOSSMAP                = -2;
    public const int                    NEXTMAP_TYPE_ANCIENTMAP             = -3;

    /// <summary>
    /// There is no NONE among the map categories, so 0 means FOREST and the categories run 0..10.
    /// </summary>
    public const int                    MAP_CATE_FOREST                     = 0;
    public const int                    MAP_CATE_RANSIA                     = 1;
    public const int                    MAP_CATE_CASTLE                     = 2;
    public const int                    MAP_CATE_CAVE                       = 3;
    public const int                    MAP_CATE_MOUNTAIN                   = 4;
    public const int                    MAP_CATE_LAVA                       = 5;
    public const int                    MAP_CATE_QUARRY                     = 6;
    public const int                    MAP_CATE_FAYNIA                     = 7;
    public const int                    MAP_CATE_LABORATORY                 = 8;
    public const int                    MAP_CATE_WATERFALL                  = 9;
    public const int                    MAP_CATE_BULESKY                    = 10;

    //오브젝트 종류
    public const int                    OBJECT_TYPE_NONE                    = 0;
    /// <summary>
    /// Object types run from NONE 0 (the line above) to ITEM 14.
    /// </summary>
    public const int                    OBJECT_TYPE_HERO                    = 1;
    public const int                    OBJECT_TYPE_TOWNUSER                = 2;
    public const int                    OBJECT_TYPE_TOWNPET                 = 3;
    public const int                    OBJECT_TYPE_MERCE                   = 4;
    public const int                    OBJECT_TYPE_PET                     = 5;
    public const int                    OBJECT_TYPE_MONSTER                 = 6;
    public const int                    OBJECT_TYPE_NPC                     = 7;
    public const int                    OBJECT_TYPE_NORMAL                  = 8;
    public const int                    OBJECT_TYPE_SUMMON                  = 9;
    public const int                    OBJECT_TYPE_SKILLEFFECT             = 10;
    public const int                    OBJECT_TYPE_APPOINT                 = 11;
    public const int                    OBJECT_TYPE_MAP                     = 12;
    public const int                    OBJECT_TYPE_BATTLE                  = 13;
    public const int                    OBJECT_TYPE_ITEM                    = 14;

    //자원
    public const int                    RESOURCE_TYPE_NONE                  = 0;
    /// <summary>
    /// RESOURCE_TYPE_NONE on the line above is 0. The job-named resources 1..5 carry the same
    /// numbers as the HERO_JOB_ codes, while COMPOSE 6 has no job counterpart.
    /// </summary>
    public const int                    RESOURCE_MINER                      = 1;
    public const int                    RESOURCE_CARPENTER                  = 2;
    public const int                    RESOURCE_STONEMASON                 = 3;
    public const int                    RESOURCE_SEAMSTRESS                 = 4;
    public const int                    RESOURCE_COLLECTOR                  = 5;
    public const int                    RESOURCE_COMPOSE                    = 6;

    //NPC 종류
    public const int                    NPC_TYPE_NONE                       = 0;
    /// <summary>
    /// NPC types 1..13 are contiguous, then come 15, 16, 17 and 19; 14 and 18 have no name. Two
    /// event types sit at 100 and 101.
    /// </summary>
    public const int                    NPC_TYPE_ALCHEMY                    = 1;
    public const int                    NPC_TYPE_POTION                     = 2;
    public const int                    NPC_TYPE_FORGE                      = 3;
    public const int                    NPC_TYPE_GUILD_MANAGER              = 4;
    public const int                    NPC_TYPE_GUILD_CREATE               = 5;
    public const int                    NPC_TYPE_BANK                       = 6;
    public const int                    NPC_TYPE_EXPLORE                    = 7;
    public const int                    NPC_TYPE_AUCTION                    = 8;
    public const int                    NPC_TYPE_MERCE                      = 9;
    public const int                    NPC_TYPE_CROWN                      = 10;
    public const int                    NPC_TYPE_HERO_PVP                   = 11;
    public const int                    NPC_TYPE_PET_PVP                    = 12;
    public const int                    NPC_TYPE_CLASSCHANGE                = 13;
    public const int                    NPC_TYPE_NOTICE                     = 15;
    public const int                    NPC_TYPE_MAGIC                      = 16;
    public const int                    NPC_TYPE_CONTINUE_TOWER             = 17;
    public const int                    NPC_TYPE_MODECHANGE                 = 19;
    /// <summary>
    /// The event NPC types and the FUNCTION_EVENT_VALUE_ constants further down number the same two
    /// names differently. One event is 100 in both groups; the other is 101 here and 0 there.
    /// </summary>
    public const int                    NPC_TYPE_EVENT_MAMAMOO              = 100;
    public const int                    NPC_TYPE_EVENT_SANTA                = 101;

    //타겟
    public const int                    TARGET_NONE                         = 0;
    /// <summary>
    /// The target kinds skip 2. Their values 1 and 3..6 match the ATTACKER_ codes with the same
    /// names, while ATTACKER_MERCE takes 2, and TARGET_RESPONSETILE 7 has no ATTACKER_ counterpart.
    /// </summary>
    public const int                    TARGET_HERO                         = 1;
    public const int                    TARGET_PET                          = 3;
    public const int                    TARGET_SUMMON                       = 4;
    public const int                    TARGET_MONSTER                      = 5;
    public const int                    TARGET_BATTLECHAR                   = 6;
    public const int                    TARGET_RESPONSETILE                 = 7;

    /// <summary>
    /// Team kinds are NONE 0, FIRST 1 and SECOND 2.
    /// </summary>
    public const int                    TEAM_KIND_NONE                      = 0;
    public const int                    TEAM_KIND_FIRST                     = 1;
    public const int                    TEAM_KIND_SECOND                    = 2;

    public const int                    ATTACKER_NONE                       = 0;
    public const int                    ATTACKER_HERO                       = 1;
    public const int                    ATTACKER_MERCE                      = 2;
    public const int                    ATTACKER_PET                        = 3;
    public const int                    ATTACKER_SUMMON                     = 4;
    public const int                    ATTACKER_MONSTER                    = 5;
    public const int                    ATTACKER_BATTLECHAR                 = 6;

    /// <summary>
    /// The owner types number BATTLECHAR as 2, while TARGET_ and ATTACKER_ use 6 for it. HERO is 1
    /// in all three groups.
    /// </summary>
    public const int                    OWNER_TYPE_NONE                     = 0;
    public const int                    OWNER_TYPE_HERO                     = 1;
    public const int                    OWNER_TYPE_BATTLECHAR               = 2;

    /// <summary>
    /// Attack types run from NONE 0 to MOVE 4.
    /// </summary>
    public const int                    ATTACK_TYPE_NONE                    = 0;
    public const int                    ATTACK_TYPE_NORMAL                  = 1;
    public const int                    ATTACK_TYPE_SHOTING                 = 2;
    public const int                    ATTACK_TYPE_APPOINT                 = 3;
    public const int                    ATTACK_TYPE_MOVE                    = 4;

    /// <summary>
    /// Load types take 0, 1, 2, 4, 5 and 6; 3 has no name.
    /// </summary>
    public const int                    LOAD_TYPE_ALL                       = 0;
    public const int                    LOAD_TYPE_NPC                       = 1;
    public const int                    LOAD_TYPE_NOT_ALL                   = 2;
    public const int                    LOAD_TYPE_BOSS                      = 4;
    public const int                    LOAD_TYPE_SUMMON                    = 5;
    public const int                    LOAD_TYPE_RESPONSE                  = 6;

    //데미지
    public const int                    TARGET_DAMAGE_NONE                  = 0;
    /// <summary>
    /// Damage result kinds run from NONE 0 (the line above) to BLOCKING 6.
    /// </summary>
    public const int                    TARGET_DAMAGE_NORMAL                = 1;
    public const int                    TARGET_DAMAGE_CRI                   = 2;
    public const int                    TARGET_DAMAGE_DOD                   = 3;
    public const int                    TARGET_DAMAGE_HEAL                  = 4;
    public const int                    TARGET_DAMAGE_MP                    = 5;
    public const int                    TARGET_DAMAGE_BLOCKING              = 6;

    /// <summary>
    /// Action-list kinds run from NONE 0 to RESPONSE 7. MAX_ACTIONLIST_COUNT 10 above is a list
    /// length, not a kind.
    /// </summary>
    public const int                    ACTIONLIST_KIND_NONE                = 0;
    public const int                    ACTIONLIST_KIND_SHOT                = 1;
    public const int                    ACTIONLIST_KIND_KNOCK               = 2;
    public const int                    ACTIONLIST_KIND_PULL                = 3;
    public const int                    ACTIONLIST_KIND_UPPER               = 4;
    public const int                    ACTIONLIST_KIND_BLOW                = 5;
    public const int                    ACTIONLIST_KIND_DIE                 = 6;
    public const int                    ACTIONLIST_KIND_RESPONSE            = 7;

    /// <summary>
    /// Skill attack types are NONE 0, ARC 1, ELLIPSE 2 and BUFF 3.
    /// </summary>
    public const int                    SKILL_ATTACKTYPE_NONE               = 0;
    public const int                    SKILL_ATTACKTYPE_ARC                = 1;
    public const int                    SKILL_ATTACKTYPE_ELLIPSE            = 2;
    public const int                    SKILL_ATTACKTYPE_BUFF               = 3;

    //흔들림
    public const int                    SHAKE_STRENGTH_NONE                 = 0;
    /// <summary>
    /// The shake strengths are 0 (the line above), 2, 6 and 12. NORMAL is three times SMALL, and
    /// LARGE is twice NORMAL.
    /// </summary>
    public const int                    SHAKE_STRENGTH_SMALL                = 2;
    public const int                    SHAKE_STRENGTH_NORMAL               = 6;
    public const int                    SHAKE_STRENGTH_LARGE                = 12;

    //이펙트 레이어
    public const int                    EFFECT_LAYER_NONE                   = 0;
    /// <summary>
    /// Effect layers take 0..7: NONE 0 (the line above) and seven named layers in the listed order.
    /// </summary>
    public const int                    EFFECT_LAYER_MOST_BACK              = 1;
    public const int                    EFFECT_LAYER_OBJECT_BACK            = 2;
    public const int                    EFFECT_LAYER_OBJECT_SORT            = 3;
    public const int                    EFFECT_LAYER_OBJECT_FRONT           = 4;
    public const int                    EFFECT_LAYER_MOST_FRONT             = 5;
    public const int                    EFFECT_LAYER_UI_FRONT               = 6;
    public const int                    EFFECT_LAYER_GAME_FRONT             = 7;

    /// <summary>
    /// The damage digit boxes are 13 × 14 for normal hits and 33 × 38 for critical ones, about 2.5
    /// times wider and 2.7 times taller.
    /// </summary>
    public const int                    NORMAL_DAMAGE_WIDTH                 = 13;
    public const int                    NORMAL_DAMAGE_HEIGHT                = 14;
    public const int                    CRI_DAMAGE_WIDTH                    = 33;
    public const int                    CRI_DAMAGE_HEIGHT                   = 38;

    //이벤트
    public const int                    FUNCTION_EVENT_VALUE_SANTA          = 0;
    /// <summary>
    /// The two event values are 0 (the line above) and 100.
    /// </summary>
    public const int                    FUNCTION_EVENT_VALUE_MAMAMOO        = 100;

    //기능 버프
    public const int                    FUNCBUFF_ABILITY_INCREASE           = 0;
    /// <summary>
    /// Function buff kinds take 0..2 (the first is on the line above), and MAX_FUNCBUFF_COUNT 3 is
    /// one past the highest. The three durations below are each 18000, written as three separate
    /// literals, so editing one leaves the others unchanged.
    /// </summary>
    public const int                    FUNCBUFF_EXP_INCREASE               = 1;
    public const int                    FUNCBUFF_DROP_INCREASE              = 2;
    public const int                    MAX_FUNCBUFF_COUNT                  = 3;

    public const int                    ABILITY_INCREASE_TIME               = 18000;
    public const int                    EXP_INCREASE_TIME                   = 18000;
    public const int                    DROP_INCREASE_TIME                  = 18000;

    /// <summary>
    /// Repeat kinds run from ONCEEND 0 to ONCESTAND 3.
    /// </summary>
    public const int                    REPEAT_KIND_ONCEEND                 = 0;
    public const int                    REPEAT_KIND_CONTINUE                = 1;
    public const int                    REPEAT_KIND_ONCESTOP                = 2;
    public const int                    REPEAT_KIND_ONCESTAND               = 3;

    //액션
    public const int                    ACTION_NONE                         = -1;
    /// <summary>
    /// ACTION_NONE on the line above is -1. The actions 0..19 match the OBJECT_STATE_ values name
    /// for name except at 6, which is ACTION_PET_BATTLE here and OBJECT_STATE_EFFECT there.
    /// Elsewhere an action and a state with the same name share a number; e.g. ACTION_KNOCK 13 =
    /// OBJECT_STATE_KNOCK 13.
    /// </summary>
    public const int                    ACTION_STAND                        = 0;
    public const int                    ACTION_MOVE                         = 1;
    public const int                    ACTION_SHOT                         = 2;
    public const int                    ACTION_DIE                          = 3;
    public const int                    ACTION_ATTACK                       = 4;
    public const int                    ACTION_SKILL                        = 5;
    public const int                    ACTION_PET_BATTLE                   = 6;
    public const int                    ACTION_DASH                         = 7;
    public const int                    ACTION_RESPONSE                     = 8;
    public const int                    ACTION_SPECIAL                      = 9;
    public const int                    ACTION_SUMMON                       = 10;
    public const int                    ACTION_ESCAPE                       = 11;
    public const int                    ACTION_BACK                         = 12;
    public const int                    ACTION_KNOCK                        = 13;
    public const int                    ACTION_FLY                          = 14;
    public const int                    ACTION_PULL                         = 15;
    public const int                    ACTION_UPPER                        = 16;
    public const int                    ACTION_BLOW                         = 17;
    public const int                    ACTION_ANGRY                        = 18;
    public const int                    ACTION_HELP                         = 19;

    /// <summary>
    /// Each NET_ATTACK_ code is the matching HERO_ATTACK_ step plus 25: FIRST goes from 0 to 25 and
    /// FIFTH from 4 to 29.
    /// </summary>
    public const int                    NET_ATTACK_FIRST                    = 25;
    public const int                    NET_ATTACK_SECOND                   = 26;
    public const int                    NET_ATTACK_THIRD                    = 27;
    public const int                    NET_ATTACK_FOURTH                   = 28;
    public const int                    NET_ATTACK_FIFTH                    = 29;

    /// <summary>
    /// There are two different "none" markers, HERO_SAVEATTACK_NONE -2 and HERO_ATTACK_NONE -1,
    /// both below the attack steps 0..4.
    /// </summary>
    public const int                    HERO_SAVEATTACK_NONE                = -2;
    public const int                    HERO_ATTACK_NONE                    = -1;
    public const int                    HERO_ATTACK_FIRST                   = 0;
    public const int                    HERO_ATTACK_SECOND                  = 1;
    public const int                    HERO_ATTACK_THIRD                   = 2;
    public const int                    HERO_ATTACK_FOURTH                  = 3;
    public const int                    HERO_ATTACK_FIFTH                   = 4;

    //몬스터
    public const int                    MONSTER_CLASS_NORMAL                = 0;
    /// <summary>
    /// Monster classes run from NORMAL 0 (the line above) to ROAMING 5.
    /// </summary>
    public const int                    MONSTER_CLASS_NAMED                 = 1;
    public const int                    MONSTER_CLASS_JUNBOSS               = 2;
    public const int                    MONSTER_CLASS_BOSS                  = 3;
    public const int                    MONSTER_CLASS_SUMMON                = 4;
    public const int                    MONSTER_CLASS_ROAMING               = 5;

    /// <summary>
    /// Elements are NONE 0, then eight elements 1..8, the count given by
    /// MAX_MONSTER_ELEMENTS_COUNT.
    /// </summary>
    public const int                    MONSTER_ELEMENTS_NONE               = 0;
    public const int                    MONSTER_ELEMENTS_WIND               = 1;
    public const int                    MONSTER_ELEMENTS_EARTH              = 2;
    public const int                    MONSTER_ELEMENTS_PLANTS             = 3;
    public const int                    MONSTER_ELEMENTS_WATER              = 4;
    public const int                    MONSTER_ELEMENTS_FIRE               = 5;
    public const int                    MONSTER_ELEMENTS_ANGEL              = 6;
    public const int                    MONSTER_ELEMENTS_DEVIL              = 7;
    public const int                    MONSTER_ELEMENTS_HUMAN              = 8;

    /// <summary>
    /// Monster attack types run from NORMAL 0 to ALLHEAL 4.
    /// </summary>
    public const int                    MONSTER_ATTACKTYPE_NORMAL           = 0;
    public const int                    MONSTER_ATTACKTYPE_LONG             = 1;
    public const int                    MONSTER_ATTACKTYPE_MAGIC            = 2;
    public const int                    MONSTER_ATTACKTYPE_HEAL             = 3;
    public const int                    MONSTER_ATTACKTYPE_ALLHEAL          = 4;

    /// <summary>
    /// Shot motions 0..3 are the ordinary kinds. NOTSHADOW 98, NOTTARGET 99 and ALLIMMUNE 100 sit
    /// far above them.
    /// </summary>
    public const int                    MONSTER_SHOTMOTION_ALL              = 0;
    public const int                    MONSTER_SHOTMOTION_KNOCK            = 1;
    public const int                    MONSTER_SHOTMOTION_NOTMOVE          = 2;
    public const int                    MONSTER_SHOTMOTION_NOTMAGIC         = 3;
    public const int                    MONSTER_SHOTMOTION_NOTSHADOW        = 98;
    public const int                    MONSTER_SHOTMOTION_NOTTARGET        = 99;
    public const int                    MONSTER_SHOTMOTION_ALLIMMUNE        = 100;

    /// <summary>
    /// The hero state LIFT is 1, while MAPOBJECT_STATE_LIFT is 2.
    /// </summary>
    public const int                    HERO_STATE_NORMAL                   = 0;
    public const int                    HERO_STATE_LIFT                     = 1;

    //오브젝트 상태
    public const int                    OBJECT_STATE_STAND                  = 0;
    /// <summary>
    /// Object states 0..19, starting with STAND on the line above, match the ACTION_ values by name
    /// except at 6, which is EFFECT here.
    /// </summary>
    public const int                    OBJECT_STATE_MOVE                   = 1;
    public const int                    OBJECT_STATE_SHOT                   = 2;
    public const int                    OBJECT_STATE_DIE                    = 3;
    public const int                    OBJECT_STATE_ATTACK                 = 4;
    public const int                    OBJECT_STATE_SKILL                  = 5;
    public const int                    OBJECT_STATE_EFFECT                 = 6;
    public const int                    OBJECT_STATE_DASH                   = 7;
    public const int                    OBJECT_STATE_RESPONSE               = 8;
    public const int                    OBJECT_STATE_SPECIAL                = 9;
    public const int                    OBJECT_STATE_SUMMON                 = 10;
    public const int                    OBJECT_STATE_ESCAPE                 = 11;
    public const int                    OBJECT_STATE_BACK                   = 12;
    public const int                    OBJECT_STATE_KNOCK                  = 13;
    public const int                    OBJECT_STATE_FLY                    = 14;
    public const int                    OBJECT_STATE_PULL                   = 15;
    public const int                    OBJECT_STATE_UPPER                  = 16;
    public const int                    OBJECT_STATE_BLOW                   = 17;
    public const int                    OBJECT_STATE_ANGRY                  = 18;
    public const int                    OBJECT_STATE_HELP                   = 19;

    /// <summary>
    /// Map object states run from NORMAL 0 to OPERATION 3.
    /// </summary>
    public const int                    MAPOBJECT_STATE_NORMAL              = 0;
    public const int                    MAPOBJECT_STATE_POSSIBLE            = 1;
    public const int                    MAPOBJECT_STATE_LIFT                = 2;
    public const int                    MAPOBJECT_STATE_OPERATION           = 3;

    public const int                    GAME_PAUSE_NONE                     = 0;

    /// <summary>
    /// ANGRY_LIGHT_ numbers FADEOUT 1 and FADEIN 2, the reverse of INFINITE_FADETYPE_ just below
    /// (FADEIN 1, FADEOUT 2). A fade value from one group means the opposite fade in the other.
    /// </summary>
    public const int                    ANGRY_LIGHT_NONE                    = 0;
    public const int                    ANGRY_LIGHT_FADEOUT                 = 1;
    public const int                    ANGRY_LIGHT_FADEIN                  = 2;

    public const int                    INFINITE_FADETYPE_NONE              = 0;
    public const int                    INFINITE_FADETYPE_FADEIN            = 1;
    public const int                    INFINITE_FADETYPE_FADEOUT           = 2;

    /// <summary>
    /// Map move types 0..3 are a separate group from the MAPMOVE_KIND_ codes above, even though
    /// both start at 0.
    /// </summary>
    public const int                    MAPMOVE_TYPE_NORMAL                 = 0;
    public const int                    MAPMOVE_TYPE_AUTOMOVE               = 1;
    public const int                    MAPMOVE_TYPE_WORLDMOVE              = 2;
    public const int                    MAPMOVE_TYPE_WORLDQUICKMOVE         = 3;

    /// <summary>
    /// Auto-move targets are NONE 0, MAP 1, NPC 2 and OBJECT 3.
    /// </summary>
    public const int                    AUTOMOVE_MOVE_TYPE_NONE             = 0;
    public const int                    AUTOMOVE_MOVE_TYPE_MAP              = 1;
    public const int                    AUTOMOVE_MOVE_TYPE_NPC              = 2;
    public const int                    AUTOMOVE_MOVE_TYPE_OBJECT           = 3;

    /// <summary>
    /// Casting states are NONE 0, CONTINUE 1 and END 2.
    /// </summary>
    public const int                    CASTING_STATE_NONE                  = 0;
    public const int                    CASTING_STATE_CONTINUE              = 1;
    public const int                    CASTING_STATE_END                   = 2;

    //패키지
    public const int                    PACKAGE_INDEX_FIRST                 = 8;
    /// <summary>
    /// Package indices are sparse: 8 (the line above), 9, 10, 13, then 16..21. The numbers 11, 12,
    /// 14 and 15 have no name.
    /// </summary>
    public const int                    PACKAGE_INDEX_MONTH                 = 9;
    public const int                    PACKAGE_INDEX_PIONE                 = 10;
    public const int                    PACKAGE_INDEX_PIORA                 = 13;
    public const int                    PACKAGE_INDEX_BURNING               = 16;
    public const int                    PACKAGE_INDEX_ADVANCE_WEAPON        = 17;
    public const int                    PACKAGE_INDEX_ADVANCE_ARMOR         = 18;
    public const int                    PACKAGE_INDEX_ADVANCE_ACCE          = 19;
    public const int                    PACKAGE_INDEX_ADVANCE_ALL           = 20;
    public const int                    PACKAGE_INDEX_DMO                   = 21;

    //분석 이벤트
    public const int                    ANALYTICS_EVNET_LOGIN               = 0;
    /// <summary>
    /// Analytics events run 0..7 without gaps, starting with LOGIN 0 on the line above.
    /// </summary>
    public const int                    ANALYTICS_EVNET_LOGOUT              = 1;
    public const int                    ANALYTICS_EVNET_CREATE              = 2;
    public const int                    ANALYTICS_EVNET_DELETE              = 3;
    public const int                    ANALYTICS_EVNET_LEVELUP             = 4;
    public const int                    ANALYTICS_EVNET_BUYITEM             = 5;
    public const int                    ANALYTICS_EVNET_TUTORIAL_BEGIN      = 6;
    public const int                    ANALYTICS_EVNET_TUTORIAL_COMPLETE   = 7;
}
