/*
 * Fills a CSprite with a character's sprite data and textures, chosen by class, avatar, weapon,
 * wing or effect number. Sprite data comes through SpriteLoader, and textures come through
 * TextureLoader's reference-counted cache. Image slot 0 holds the body or avatar, slot 1 the
 * weapon and slot 2 the wing; Effect uses slots 0 and 1 for its images. Each setter releases its
 * slot before loading, so every Load is balanced by a Release and the cache counts stay correct.
 * Release frees all three slots together.
 */
using System;
using UnityEngine;

public class CharacterLoader
{
    /// <summary>
    /// All four tables have 15 entries and are indexed by nClass-1, so nClass must be 1..15; class
    /// 1 maps to index 0.
    /// </summary>
    private static readonly string[] CHARACTER_SPRITE_ID = 
        { "msd_warrior", "msd_berserk", "msd_knight", "msd_magician", "msd_sorcerer",
          "msd_necromancer", "msd_cleric", "msd_demon", "msd_saint", "msd_archer",
          "msd_gunner", "msd_hunter", "msd_assasin", "msd_shadow", "msd_venomlord"
        };
    
    private static readonly string[] CHARACTER_IMG_ID = 
        { "warrior_0", "berserk_0", "knight_0", "magician_0", "sorcerer_0",
          "necromancer_0", "cleric_0", "demon_0", "saint_0", "archer_0",
          "gunner_0", "hunter_0", "assasin_0", "shadow_0", "venomlord_0"
        };
    
    /// <summary>
    /// Entries containing {0} are format patterns filled with the image index; entries without it
    /// ignore the extra argument.
    /// </summary>
    private static readonly string[] CHARACTER_EFFECT_ID = 
        { "cn_201", "cn_202_{0}", "cn_203_{0}", "cn_204", "cn_205_{0}", 
          "cn_206_{0}", "cn_207", "cn_208_{0}", "cn_209_{0}", "cn_210", 
          "cn_211", "cn_212", "cn_213", "cn_214", "cn_215"
        };
    
    /// <summary>
    /// Runs parallel to CHARACTER_EFFECT_ID: every class whose pattern contains {0} has 2 images,
    /// and every other class has 1.
    /// </summary>
    private static readonly int[] EFFECT_IMG_COUNT =
        { 1, 2, 2, 1, 2, 2, 1, 2, 2, 1, 1, 1, 1, 1, 1
        };
    
    //캐릭터 스프라이트를 설정한다.
    public static void Character(CSprite sprite, int nClass)
    {
        // Only sprite data is loaded here; no image name is passed, so pImg[0] is not touched.
        if(sprite == null || nClass < 1)
            return;
        
        SpriteLoader.LoadSprite(sprite, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.CHARACTER), CHARACTER_SPRITE_ID[nClass-1] );
    }
    public static void Avatar(CSprite sprite, int nClass, int nAvatar)
    {
        if(sprite == null)
            return;
        
        // The release happens before the class check, so a class below 1 leaves the slot empty.
        TextureLoader.Release(sprite.pImg[0]);
        
        if(nClass < 1)
            return;
        
        // An avatar index outside 0..count-1, such as -1, falls back to the class's default image.
        // An in-range index goes through the data table; for example, a looked-up number 7 loads
        // "v_007".
        int nAvaMaxCount = DataUtil.GetCount(3, 0);
        if(nAvatar < 0 || nAvatar >= nAvaMaxCount)
        {
            TextureLoader.Load(sprite.pImg[0], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.CHARACTER), CHARACTER_IMG_ID[nClass-1]);
        }
        else
        {
            int nCode = Util.GetCode(3, 0, nAvatar);
            int nNo   = DataUtil.GetInfo(nCode, 10);
            TextureLoader.Load(sprite.pImg[0], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.AVATAR), String.Format("v_{0:D3}", nNo));
        }
    }
    
    // 왼손 무기의 종류에 따라 캐릭터의 스프라이트를 다시 설정한다.
    public static void Weapon(CSprite sprite, int nWeapon, int nClass)
    {
        if(sprite == null)
            return;
        // A negative weapon means none is equipped. If system 1 is closed, the slot gets the
        // shared null image; otherwise the class's basic weapon is used. Weapon 12 loads "w_012".
        TextureLoader.Release(sprite.pImg[1]);
        
        if(nWeapon < 0)
        {
            if(!SystemManager.Instance.CheckSystemOpen(1))
            {
                // This replaces the slot's image object itself instead of loading a texture into
                // it.
                sprite.pImg[1] = GameGlobal.m_pNullImage;
                return;
            }
            else
            {
                nWeapon = Util.GetBasicWeapon(nClass);
            }
        }
        TextureLoader.Load(sprite.pImg[1], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ITEM), string.Format("w_{0:D3}", nWeapon));
    }
    
    // 날개의 종류에 따라 캐릭터의 스프라이트를 다시 설정한다.
    public static void Wing(CSprite sprite, int nWing)
    {
        if(sprite == null)
            return;
        
        TextureLoader.Release(sprite.pImg[2]);
        
        // A negative wing leaves the slot empty after the release; wing 5 loads "d_005".
        if(nWing >= 0)
        {
            TextureLoader.Load(sprite.pImg[2], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.ITEM), string.Format("d_{0:D3}", nWing));
        }
    }
    
    //캐릭터 이펙트의 종류에 따라 스프라이트를 다시 설정한다.
    public static void Effect(CSprite sprite, int nClass)
    {
        if(sprite == null)
            return;
        
        // Both slots are released because an effect loads at most two images.
        TextureLoader.Release(sprite.pImg[0]);
        TextureLoader.Release(sprite.pImg[1]);
        
        if(nClass < 1)
            return;
        int nEffect = EFFECT_IMG_COUNT[nClass - 1];        
        // Class 2 loads data "msd_cn_202" and then images "cn_202_0" and "cn_202_1". Class 1 loads
        // "msd_cn_201" and the single image "cn_201".
        SpriteLoader.LoadSprite(sprite, AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.CHARACTER), string.Format("msd_cn_{0}", 200+nClass));
        
        for(int i=0; i<nEffect;i++)
        {
            TextureLoader.Load(sprite.pImg[i], AssetBundles.Bundles.Name(AssetBundles.Bundles.TYPE.CHARACTER), string.Format(CHARACTER_EFFECT_ID[nClass-1], i));
        }
    }
    
    /// <summary>
    /// Each TextureLoader.Release returns early on an empty key, so only the slots that hold a
    /// texture change their cache counts.
    /// </summary>
    static public void Release( CSprite sprite )
    {
        if( sprite == null )
            return;
        
        TextureLoader.Release( sprite.pImg[0] );
        TextureLoader.Release( sprite.pImg[1] );
        TextureLoader.Release( sprite.pImg[2] );
    }
}
