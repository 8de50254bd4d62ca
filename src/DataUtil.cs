/*
 * Loads a binary game data blob and an XML description of its table layouts from the FORCE asset
 * bundle, then serves integer fields, row counts and localized text by code. Initialize sets
 * things up in order: _LoadDataFormats builds a category→type→DataFormat map, _LoadGameData reads
 * the bytes and takes counts from that map, _SetFuncItemCode scans consumable items to record
 * special item codes in ItemManager, and CostHelper.Initialize runs last. GetInfo finds a field
 * using the row size, start offset and cumulative column end positions. All state sits in static
 * fields, so every caller of Instance shares it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class DataUtil
{
    /// <summary>
    /// Layout lookup keyed by category, then type, filled by _LoadDataFormats; the lookups below
    /// return 0 or an empty string when a key is missing.
    /// </summary>
    private static Dictionary<int, Dictionary<int, DataFormat>> _pFormats;

    /// <summary>
    /// Raw game_data bytes that every GetInfo call reads from; while this is null, GetInfo returns
    /// 0.
    /// </summary>
    private static byte[] _pData;

    /// <summary>
    /// Read from offset 0 of the game data on each _LoadGameData.
    /// </summary>
    public static long VERSION { get; private set; }

    // 게임에서 쓰일 중요 데이터 갯수
    public static int DATA_MONSTER_KIND_COUNT;      // 게임에서 플레이하는 모든 몹의 종류 ( 모든 몹의 수가 아닌 종류의 수)    정확히는 모든 몬스터 레벨이 아닌 구간?을 의미한다
    /// <summary>
    /// These counts stay 0 until Initialize has run.
    /// </summary>
    public static int DATA_NPC_KIND_COUNT;          // NPC 종류의 수
    /// <summary>
    /// Fixed at 20 instead of being read from the data.
    /// </summary>
    public static int DATA_INFINITE_FLOOR_COUNT;    // 무한의 탑 층수
    public static int DATA_HEROSUMMON_KIND_COUNT;
    public static int DATA_MAINQUEST_KIND_COUNT;

    // 테이블 카테고리 (DataCate 와 같은 값)
    public const int DATA_MAPTABLE = DataCate.MAP;
    public const int DATA_SKILLBUFFTABLE = DataCate.BUFF;
    public const int PET = DataCate.UNIT;
    public const int PET_GROW = DataCate.GROW;
    public const int PET_LEVEL = DataCate.EXP;
    public enum DataKind { DATA_MAP = DataCate.MAP }

    // 펫 테이블 종류: 잡을 수 있는 펫, 진화 재료 펫 (UNIT_NPC 다음 칸)
    public const int PET_KIND_CATCH = DataType.UNIT_PET;
    public const int PET_KIND_CHANGE = DataType.UNIT_NPC + 1;

    // 컬럼
    public const int INFO_PET_TYPE = DataOffset.MONSTER_TYPE;
    /// <summary>
    /// One column past PET_SKILL.
    /// </summary>
    public const int INFO_PET_SKILL_1 = DataOffset.PET_SKILL + 1;
    public enum INFO_TYPE {
        QUEST_TYPE = DataOffset.QUEST_KIND,
        QUEST_GOAL_MAP = DataOffset.QUEST_MAP,
        QUEST_GOAL_GATE = DataOffset.QUEST_RESULTMAP,
        MAP_TOWN = DataOffset.MAP_CATE,
        SKILL_USE_COST_TYPE = DataOffset.FUNC_USE,
    }

    // 공격 주체 (Define.ATTACKER_* 와 같은 값)
    public enum ATTACK_KIND {
        ATTACK_KIND_HERO = Define.ATTACKER_HERO,
        ATTACK_KIND_PET = Define.ATTACKER_PET,
        ATTACK_KIND_SKILL = Define.ATTACKER_SUMMON,
        ATTACK_KIND_MONSTER = Define.ATTACKER_MONSTER,
        ATTACK_KIND_CHAR = Define.ATTACKER_BATTLECHAR,
    }

    // 몬스터 모양 (몬스터 컬럼 3)
    public const int BOSS = 3;
    public const int GUARDIAN = 5;
    public const int INFINITE_BOSS = 6;
    // 몬스터 nMotion: 마족
    public const int HELLMON = 2;
    // 2번 보스스킬 (일반 스킬 번호 0 ~ 2 다음)
    public const int BOSS_SKILL = 3;
    // 직업 속성 수 (직업은 3개씩 묶임)
    public const int ATTRIBUTE_COUNT = 3;
    public const int ATTACKSPEED_RAND = 10;
    public const int DEFAULT_STOP = 90;
    public const int MON_BLOW_WAIT_FRAME = 10;

    #region Instance

    /// <summary>
    /// Built lazily on first access; because the data lives in static fields, every instance sees
    /// the same tables.
    /// </summary>
    private static DataUtil _instance = null;
    public static DataUtil Instance {
        get {
            if (_instance == null) _instance = new DataUtil();
            return _instance;
        }
    }

    #endregion Instance

    /// <summary>
    /// Order matters: formats must load before data because GetCount reads _pFormats, and
    /// _SetFuncItemCode needs both. A second call replaces both tables.
    /// </summary>
    public void Initialize() {
        _LoadDataFormats();
        _LoadGameData();

        _SetFuncItemCode();

        CostHelper.Initialize();
    }

    private void _LoadGameData() {
        _pData = AssetBundles.AssetBundleManager.LoadAssetSync<TextAsset>(
            AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.FORCE), "game_data").bytes;

        VERSION = ByteUtil.ToLong(_pData, 0);

        // Each count is the row Count of the matching format entry, not something read from the
        // bytes; it is 0 if that category/type pair is missing.
        DATA_MONSTER_KIND_COUNT = GetCount(6, 1);
        DATA_NPC_KIND_COUNT = GetCount(6, 4);
        DATA_INFINITE_FLOOR_COUNT = 20;
        DATA_HEROSUMMON_KIND_COUNT = GetCount(6, 2);

        DATA_MAINQUEST_KIND_COUNT = GetCount(7, 0);
    }

    private void _LoadDataFormats() {
        // 유니티 할당할 TextAsset
        _pFormats = new Dictionary<int, Dictionary<int, DataFormat>>();
        
        XmlSerializer serializer = new XmlSerializer(typeof(DataFormats));

        Stream stream = new MemoryStream(AssetBundles.AssetBundleManager.LoadAssetSync<TextAsset>(
            AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.FORCE), "game_formats").bytes);
        object deserializedData = serializer.Deserialize(stream);
        stream.Close();
        DataFormats formats = (DataFormats)deserializedData;
        // If deserialization yields null, _pFormats stays empty, so every later lookup returns 0.
        if (formats == null) return;

        int infoCount = formats.Formats.Count;
        for (int i = 0; i < infoCount; ++i) {
            int cate = formats.Formats[i].Category;
            int type = formats.Formats[i].Type;
            // Types are grouped under their category; a repeated category/type pair makes
            // Dictionary.Add throw.
            if (_pFormats.ContainsKey(cate))
                _pFormats[cate].Add(type, formats.Formats[i]);
            else {
                Dictionary<int, DataFormat> types = new Dictionary<int, DataFormat>();
                types.Add(type, formats.Formats[i]);
                _pFormats.Add(cate, types);
            }
        }
    }

    /// <summary>
    /// 아템중에 코드에서 쓰이는 아이템들 설정
    /// </summary>
    private void _SetFuncItemCode() {
        // Walks every consumable row; when several rows share a function, the later row overwrites
        // the earlier one in ItemManager.
        int count = GetCount((int)Global.CATEGORY.ITEM, (int)Global.ITEM_TYPE.CONSUME);
        for (int i = 0; i < count; ++i) {
            int nCode = Util.GetCode((int)Global.CATEGORY.ITEM, (int)Global.ITEM_TYPE.CONSUME, i);
            // Column 1 holds the function type and column 2 its sub type.
            int nFuncType = GetInfo(nCode, 1);
            int nFuncSubType = GetInfo(nCode, 2);
            if (nFuncType == (int)Global.ITEM_FUNC.JOB_CHANGE) {
                // Sub type 0 means job change; any other value means class change.
                if (nFuncSubType == 0)
                    ItemManager.FUNCITEM_JOBCHANGE = nCode;
                else
                    ItemManager.FUNCITEM_CLASSCHANGE = nCode;
            }
            // 어드벤스 결정석 (스페셜 엘릭서)
            else if (nFuncType == (int)Global.ITEM_FUNC.SPECIAL_ELIXIR && nFuncSubType == 0) {
                ItemManager.FUNCITEM_SPECIALELIXIR = nCode;
            }
            // 배터리 아이템
            else if (nFuncType == (int)Global.ITEM_FUNC.BATTERY && nFuncSubType == 0) {
                ItemManager.FUNCITEM_BATTERY = nCode;
            }
            // 던전 열쇠
            else if (nFuncType == (int)Global.ITEM_FUNC.GATE_KEY && nFuncSubType == 0) {
                ItemManager.FUNCITEM_GATEKEY = nCode;
            }

            // 무한의 던전 이동 스크롤
            else if (nFuncType == (int)Global.ITEM_FUNC.INFINITE_SCROLL) {
                ItemManager.FUNCITEM_MOVE_SCROLL = nCode;
            }

            // 어드벤스 아이템들 
            else if (nFuncType == (int)Global.ITEM_FUNC.ADVANCE_MATERIAL) {
                // Sub types 0 to 3 are matched explicitly; 4 or any other value falls through to
                // the wing slot.
                if (nFuncSubType == 0)
                    ItemManager.FUNCITEM_ADVANCE_WEAPON = nCode;
                else if (nFuncSubType == 1)
                    ItemManager.FUNCITEM_ADVANCE_DEF = nCode;
                else if (nFuncSubType == 2)
                    ItemManager.FUNCITEM_ADVANCE_ACCE = nCode;
                else if (nFuncSubType == 3)
                    ItemManager.FUNCITEM_ADVANCE_AVATAR = nCode;
                else
                    ItemManager.FUNCITEM_ADVANCE_WING = nCode;
            }

            // 경험치 티켓 입장권
            else if (nFuncType == (int)Global.ITEM_FUNC.ENTRANCE_TICKET && nFuncSubType == 0) {
                ItemManager.FUNCITEM_ENTRANCE_EXP_TRIPLE = nCode;
            }
            // 골드 티켓 입장권
            else if (nFuncType == (int)Global.ITEM_FUNC.ENTRANCE_TICKET && nFuncSubType == 2) {
                ItemManager.FUNCITEM_ENTRANCE_GOLD_TRIPLE = nCode;
            }

            // 산타 초대장
            else if (nFuncType == (int)Global.ITEM_FUNC.EVENT_GHOST && nFuncSubType == 0) {
                ItemManager.FUNCITEM_EVENT_SANTA = nCode;
            }

            // 옵션 리셋 주문서
            else if (nFuncType == (int)Global.ITEM_FUNC.OPT_CHANGE_ITEM) {
                // Only sub type 1 is recorded; other option-change sub types are ignored.
                if (nFuncSubType == 1)
                    ItemManager.FUNCITEM_OPTCHANGE_SCROLL = nCode;
            }

            // 가방칸 확장
            else if (nFuncType == (int)Global.ITEM_FUNC.BAG_ITEM) {
                ItemManager.FUNCITEM_SLOTEXPAND = nCode;
            }

            // 기술 물약
            else if (nFuncType == (int)Global.ITEM_FUNC.SKILL_ENCHANT) {
                ItemManager.FUNCITEM_SKILLENCHANT = nCode;
            }

            // 분해 소비 아이템
            else if (nFuncType == (int)Global.ITEM_FUNC.SMELT_ITEM) {
                // Sub types outside 1 to 5 leave every smelt slot untouched.
                if (nFuncSubType == 1)
                    ItemManager.FUNCITEM_SMELT_NORMAL = nCode;
                else if (nFuncSubType == 2)
                    ItemManager.FUNCITEM_SMELT_MAGIC = nCode;
                else if (nFuncSubType == 3)
                    ItemManager.FUNCITEM_SMELT_RARE = nCode;
                else if (nFuncSubType == 4)
                    ItemManager.FUNCITEM_SMELT_HERO = nCode;
                else if (nFuncSubType == 5)
                    ItemManager.FUNCITEM_SMELT_LEGEND = nCode;
            }
        }

    }

    public static string GetText(int category, int type, int no, int nOff) {
        // Builds the code from its parts and always passes load as true.
        return GetText(Util.GetCode(category, type, no), nOff, true);
    }
    public static string GetText(int nCode, int nOff = 0, bool load = true) {

        // Code 0 means no entry and yields an empty string.
        if (nCode == 0) return string.Empty;

        int category = Util.GetCategory(nCode);

        // Any category that has a data format uses the localization key "D{code}_{offset}", so
        // code 1234 with offset 2 looks up "D1234_2".
        if(_pFormats.ContainsKey( category ))
            return Lean.LeanLocalization.GetText(string.Format("D{0}_{1}", nCode, nOff), load);

        // For PC_TEXT, only the three currency header types map to fixed UI keys; every other type
        // falls through to an empty string.
        if( category == (int)Global.CATEGORY.PC_TEXT ) {
            int type = Util.GetType(nCode);
            if (type == (int)PCContents_Header.SPOINT)
                return Lean.LeanLocalization.GetText("UI_TEXT_97");
            if (type == (int)PCContents_Header.GOLD)
                return Lean.LeanLocalization.GetText("UI_TEXT_176");
            if (type == (int)PCContents_Header.ACCELA) {
                return Lean.LeanLocalization.GetText("UI_TEXT_893");
            }
        }

        return string.Empty;
    }

    public static int GetInfo(int cate, int type, int no, int offset = 0)
    {
        if (_pData == null) return 0;
        if (!_pFormats.ContainsKey(cate) || !_pFormats[cate].ContainsKey(type)) return 0;
        DataFormat format = _pFormats[cate][type];
        // A row index past the row count, or a column past the column list, returns 0, which a
        // caller cannot tell apart from a stored 0.
        if (format.Count <= no || offset >= format.OffsetSizes.Count) return 0;

        // OffsetSizes holds the cumulative end position of each column inside a row. For example,
        // with RowSize 10, StartOffset 100 and OffsetSizes [4,6,10], row 2 column 1 gives nIndex
        // 120 and size 6−4=2, then nIndex 120+6−2=124, so 2 bytes are read at 124.
        int nIndex = format.RowSize * no + format.StartOffset;
        int size = offset == 0 ? format.OffsetSizes[offset] : format.OffsetSizes[offset] - format.OffsetSizes[offset - 1];
        nIndex += format.OffsetSizes[offset] - size;
        return ByteUtil.ToInt(_pData, nIndex, size);
    }

    /// <summary>
    /// Splits the packed code into category, type and row number, then reads through the
    /// four-argument overload.
    /// </summary>
    public static int GetInfo(int code, int offset) {
        int cate = Util.GetCategory(code);
        int type = Util.GetType(code);
        int no = Util.GetNo(code);
        return GetInfo(cate, type, no, offset);
    }

    public static int[] GetInfoArray(int code, int offset, int count) {
        int cate = Util.GetCategory(code);
        int type = Util.GetType(code);
        int no = Util.GetNo(code);
        return GetInfoArray(cate, type, no, offset, count);
    }
    public static int[] GetInfoArray(int cate, int type, int no, int offset, int count) {
        // Reads count consecutive columns starting at offset; any column out of range comes back
        // as 0.
        int[] nArray = new int[count];
        for (int i = 0; i < count; i++) {
            nArray[i] = GetInfo(cate, type, no, offset + i);
        }

        return nArray;
    }
    public static int GetCount(int nCate, int nType = 0) {
        // Returns 0 before formats are loaded or for an unknown category/type pair.
        if (_pFormats == null || !_pFormats.ContainsKey(nCate)) return 0;
        if (!_pFormats[nCate].ContainsKey(nType)) return 0;
        return _pFormats[nCate][nType].Count;
    }
}
