/*
 * Turns game codes and small indexes into asset names, loads the matching textures from asset
 * bundles as centered sprites, and caches them by name in one shared pool. Every Get method
 * follows the same path: build a name, return the cached sprite and bump its count on a hit, or
 * else load through _LoadSprite and cache only non-null results. A missing asset is therefore
 * retried on each request. GetIcon splits a code with Util, picks a name pattern from
 * IC_FILE_FORMAT by category and type, and takes the number from DataUtil for some categories. The
 * two Draw methods fetch a sprite and paint its texture through the shared Graphics instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconPool
{
  public const int LOAD_ICON_SIZE = 64;
  public const int HOTKEY_ICON_SIZE = 70;

  /// <summary>
  /// Icon kinds accepted by GetEtcIcon; GetIcon's category 16 also maps onto the first three.
  /// </summary>
  public const int GOLD = 0;
  public const int SEED = 1;
  public const int EMERALD = 2;
  public const int EXP = 3;
  public const int GATEKEY = 4;
  public const int PURE = 5;
  public const int MEDAL = 6;

  /// <summary>
  /// Name patterns keyed by code category, where the array index is the code's type. {0:D3} pads
  /// the number to three digits, so category 1, type 2, number 5 gives ic_o_005; {0} patterns write
  /// the number unpadded.
  /// </summary>
  public static readonly Dictionary<int, string[]> IC_FILE_FORMAT = new Dictionary<int, string[]> {
    {1, new string[] {/*Etc*/"ic_w_{0:D3}",
                      /*Drop*/"ic_h_{0:D3}",
                      /*Skill*/"ic_o_{0:D3}",
                      /*PetSkill*/"ic_g_{0:D3}",
                      /*GuildSkill*/"ic_b_{0:D3}",
                      /*Item*/"ic_r_{0:D3}",
                      /*Cash*/"ic_a_{0:D3}"}},
    {2, new string[] {/*FieldMap*/"ic_d_{0:D3}"}},
    {3, new string[] {"ic_v_{0:D3}"}},
    {6, new string[] {string.Empty, /*Monster*/"ic_mon_{0:D3}", string.Empty, string.Empty, string.Empty}},
    {4, new string[] {/*Func*/"ic_func_{0:D3}",
                      /*Junk*/"ic_junk_{0:D3}"}},
    {16, new string[] {string.Empty, string.Empty, string.Empty, string.Empty}},
    {33, new string[] {"ic_food_{0}", "ic_food_{0}", "ic_food_{0}", "ic_food_{0}",
                       "ic_food_{0}", "ic_food_{0}", "ic_food_{0}", "ic_food_{0}"}},
    {18, new string[] {string.Empty, string.Empty, string.Empty, string.Empty, "ic_honor_{0}"}},
    {40, new string[] {/*Cash*/"ic_cash_{0:D3}", "ic_cash_{0:D3}"}},
    {25, new string[] {"ic_theme_{0}", "ic_furniture_{0}"}},
    {43, new string[] {"ic_buff_{0}"}}
  };

  /// <summary>
  /// Cache entry holding the sprite and how often it has been requested; the constructor counts the
  /// first load as 1 and each cache hit adds one.
  /// </summary>
  class PoolData
  {
    public int nCount;
    public Sprite pSprite;

    public PoolData(Sprite sprite)
    {
      nCount = 1;
      pSprite = sprite;
    }
  }

  /// <summary>
  /// Created on first access to Instance; the getter takes no lock.
  /// </summary>
  static IconPool _instance = null;

  Graphics cGraphics;
  /// <summary>
  /// Keyed by asset name only, not by bundle, so equal names loaded from different bundles share
  /// one entry.
  /// </summary>
  Dictionary<string, PoolData> pSprites = new Dictionary<string, PoolData>();
  /// <summary>
  /// Scratch rectangles reused and overwritten by every Draw call.
  /// </summary>
  CRect pRectF = new CRect();
  CRect pRect = new CRect();

  private IconPool()
  {
    // Graphics.Instance is read once, when the pool is first created.
    cGraphics = Graphics.Instance;
  }

  public static IconPool Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = new IconPool();
      }
      return _instance;
    }
  }

  public void Clear()
  {
    // Drops every cached sprite whatever its count; later requests reload from the bundles.
    pSprites.Clear();
  }

  /// <summary>
  /// Loads synchronously from the bundle named for img, which defaults to the icon bundle. Returns
  /// null when the texture is absent; otherwise returns a sprite covering the whole texture with
  /// its pivot at the center. The cast requires the asset to be a Texture2D.
  /// </summary>
  Sprite _LoadSprite(string fileName, AssetBundles.Bundles.TYPE img = AssetBundles.Bundles.TYPE.ICON)
  {
    Texture icResRequest = AssetBundles.AssetBundleManager.LoadAssetSync<Texture>(AssetBundles.Bundles.Name(img), fileName);
    if (icResRequest == null) return null;

    Rect rect = new Rect(0f, 0f, icResRequest.width, icResRequest.height);
    return Sprite.Create((Texture2D)icResRequest, rect, new Vector2(0.5f, 0.5f));
  }

  public Sprite GetIcon(int code)
  {
    // Split the packed code into the parts that select the pattern and its number.
    int category = Util.GetCategory(code);
    int type = Util.GetType(code);
    int no = Util.GetNo(code);

    // Unknown categories, and types past the end of the pattern array, give null before any data
    // lookup.
    if (!IC_FILE_FORMAT.ContainsKey(category) || IC_FILE_FORMAT[category].Length <= type)
      return null;

    // These branches replace the number with a value read from DataUtil, so the file name comes
    // from the referenced record rather than from the code itself.
    if (category == 3)
      no = DataUtil.GetInfo(category, type, no, 10);
    else if (category == 6 && type == 1)
      no = DataUtil.GetInfo(category, type, no, 48);
    else if (category == 6 && type == 3)
    {
      // Follows the code to a monster record, then names that monster's icon with the type 1
      // pattern.
      int monster = DataUtil.GetInfo(code, 0);

      type = 1;
      no = DataUtil.GetInfo(monster, 48);
    }
    else if(category == 40 && type == ShopManager.SEEDSHOP_TYPE)
    {
      no = DataUtil.GetInfo(category, type, no, 0);
    }
    else if (category == 16)
    {
      int flagType = 0;

      // Category 16 returns an etc icon instead: type 1 gives GOLD, type 0 SEED and type 3
      // EMERALD; any other type keeps 0 and also gives GOLD.
      switch (type)
      {
      case 1: flagType = 0; break;
      case 0: flagType = 1; break;
      case 3: flagType = 2; break;
      }
      return GetEtcIcon(flagType);
    }
    else if (category == 33 || category == 18)
    {
      // These patterns take the whole code, unpadded, as the number.
      no = code;
    }

    string tag = string.Format(IC_FILE_FORMAT[category][type], no);

    // A hit bumps the count and returns the pooled sprite without touching the bundle.
    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    // Only successful loads are pooled, so a missing asset is loaded again on every call.
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetClassIcon(int classNum)
  {
    // Class 0 has no icon.
    if (classNum == 0)
      return null;

    // Two-digit padding, so class 3 gives ic_class_03.
    string tag = string.Format("ic_class_{0:D2}", classNum);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetEtcIcon(int type)
  {
    // A type outside 0 to 6 leaves name null, and Dictionary.ContainsKey throws
    // ArgumentNullException on a null key.
    string name = null;
    switch (type)
    {
    case GOLD: name = "ic_etc_gold"; break;
    case SEED: name = "ic_etc_seed"; break;
    case EMERALD: name = "ic_etc_emerald"; break;
    case EXP: name = "ic_etc_exp"; break;
    case GATEKEY: name = "ic_etc_gatekey"; break;
    case PURE: name = "ic_etc_pure"; break;
    case MEDAL: name = "ic_etc_medal"; break;
    }

    if (pSprites.ContainsKey(name))
    {
      pSprites[name].nCount++;
      return pSprites[name].pSprite;
    }
    Sprite fileResource = _LoadSprite(name);
    if (fileResource != null)
      pSprites.Add(name, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetSkillIcon(int code)
  {
    //no가 0이면 null 리턴.
    if (code <= 0)
    {
      return null;
    }
    // Only the number part of the code names the file, so number 12 gives ic_skill_012.
    int no = Util.GetNo(code);

    string tag = string.Format("ic_skill_{0:D3}", no);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));

    return fileResource;
  }

  public Sprite GetPetSkillIcon(int code)
  {
    // Same rule as GetSkillIcon: non-positive codes give null and only the number part is used.
    if (code <= 0)
    {
      return null;
    }
    int no = Util.GetNo(code);

    string tag = string.Format("ic_petskill_{0:D3}", no);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));

    return fileResource;
  }

  public Sprite GetGuildSkillIcon(int code)
  {
    if (code <= 0)
    {
      return null;
    }
    int no = Util.GetNo(code);

    string tag = string.Format("ic_guildskill_{0:D3}", no);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));

    return fileResource;
  }


  public Sprite GetAbilityIcon(int type)
  {
    // Uses the raw type with two digits, so 4 gives ic_ability_04.
    string tag = string.Format("ic_ability_{0:D2}", type);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));

    return fileResource;
  }

  public Sprite GetElementIcon(int element)
  {
    string tag = string.Format("ic_element_{0:D2}", element);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));

    return fileResource;
  }

  public Sprite GetInvenGradeIcon(int grade)
  {
    string tag = string.Format("ic_invengrade_{0:D2}", grade);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetPvpGradeIcon(int grade)
  {
    // The grade goes through Util.ChangeGradeToAniNo before formatting, as in
    // GetPetBattleGradeIcon.
    string tag = string.Format("ic_pvp_{0:D2}", Util.ChangeGradeToAniNo(grade));

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetPetBattleGradeIcon(int grade)
  {
    string tag = string.Format("ic_petbattle_{0:D2}", Util.ChangeGradeToAniNo(grade));

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetProfileIcon(int charClass)
  {
    string tag = string.Format("ic_profile_{0:D3}", charClass);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetFlagIcon(int flag)
  {
    string tag = string.Format("ic_flag_{0:D3}", flag);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetQuestIcon()
  {
    // Fixed name, so every call after the first successful load is a cache hit.
    string tag = "ic_quest";

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetBagIcon(int index)
  {
    string tag = string.Format("ic_bag_{0}", index);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetBlessingIcon(int index)
  {
    string tag = string.Format("ic_blessing_{0}", index);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetServerBG(int code)
  {
    // Uses the code's number unpadded and loads from the server bundle rather than the icon
    // bundle.
    string tag = string.Format("title_server_{0}", Util.GetNo(code));

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }

    Sprite fileResource = _LoadSprite(tag, AssetBundles.Bundles.TYPE.SERVER);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetLoginIcon(int index)
  {
    string tag = string.Format("ic_login_{0}", index);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetPetBonusIcon(int index)
  {
    string tag = string.Format("ic_petbonus_{0}", index);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetSpecialStoreIcon(int code, int index)
  {
    int category = Util.GetCategory(code);
    int type = Util.GetType(code);
    // Reads field 1 + 3 * index of the record, so indexes 0, 1 and 2 read fields 1, 4 and 7.
    // Nothing here checks category and type against IC_FILE_FORMAT, and an absent category throws
    // KeyNotFoundException.
    int no = DataUtil.GetInfo(code, 1 + 3 * index);

    string tag = string.Format(IC_FILE_FORMAT[category][type], no);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetBuffIcon(int code)
  {
    int category = Util.GetCategory(code);
    int type = Util.GetType(code);

    // The whole code fills the pattern, so category 43 gives ic_buff_ followed by the code; the
    // texture comes from the buff bundle.
    string tag = string.Format(IC_FILE_FORMAT[category][type], code);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag, AssetBundles.Bundles.TYPE.BUFF);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetHouseImage(int code)
  {
    int category = Util.GetCategory(code);
    int type = Util.GetType(code);

    // With category 25, type 0 gives an ic_theme_ name and type 1 an ic_furniture_ name, both
    // carrying the whole code; the texture comes from the house bundle.
    string tag = string.Format(IC_FILE_FORMAT[category][type], code);

    if (pSprites.ContainsKey(tag))
    {
      pSprites[tag].nCount++;
      return pSprites[tag].pSprite;
    }
    Sprite fileResource = _LoadSprite(tag, AssetBundles.Bundles.TYPE.HOUSE);
    if (fileResource != null)
      pSprites.Add(tag, new PoolData(fileResource));
    return fileResource;
  }

  public Sprite GetEventImage(string key)
  {
    // The key serves as both the cache key and the asset name in the event bundle.
    if (pSprites.ContainsKey(key))
    {
      pSprites[key].nCount++;
      return pSprites[key].pSprite;
    }
    Sprite fileResource = _LoadSprite(key, AssetBundles.Bundles.TYPE.EVENT);
    if (fileResource != null)
      pSprites.Add(key, new PoolData(fileResource));
    return fileResource;
  }

  public void Icon_Draw(int nCode, int nPosX, int nPosY, int nSize)
  {
    // Code 0 draws nothing; any other code must resolve to an icon, because a null sprite makes
    // .texture throw NullReferenceException.
    if (nCode == 0) return;

    Texture pTexture = GetIcon(nCode).texture;

    // The source is the full texture and the destination a square of nSize at the given position.
    // The blend mode is written into the shared Graphics state and stays set after the draw.
    Util.SetImgRectF(pRectF, 0, 0, 1, 1);
    Util.SetRect(pRect, nPosX, nPosY, nSize, nSize);
    cGraphics.m_pInfoMode.nBlend = 2;
    cGraphics.DrawClipImage(pTexture, pRectF, pRect);
  }

  public void FlagIcon_Draw(int nFlag, int nPosX, int nPosY, int nSize)
  {
    // There is no zero check here, and a missing flag sprite throws on .texture.
    Texture pTexture = GetFlagIcon(nFlag).texture;

    Util.SetImgRectF(pRectF, 0, 0, 1, 1);
    Util.SetRect(pRect, nPosX, nPosY, nSize, nSize);
    cGraphics.m_pInfoMode.nBlend = 2;
    cGraphics.DrawClipImage(pTexture, pRectF, pRect);
  }



}
