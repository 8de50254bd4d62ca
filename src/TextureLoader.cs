/*
 * Reference-counted texture cache keyed by asset name. Load either counts another user of a cached
 * texture or fetches it from its bundle, and Release decrements the count and drops the entry at
 * zero. Each Load on a CImage needs a matching Release, made before that image is loaded again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureLoader
{
    private static Dictionary<string, Texture> _Textures = new  Dictionary<string, Texture>();
    private static Dictionary<string, int> _Reference = new Dictionary<string, int>();
    
    public static void Load(CImage image, string bundleName, string assetName)
    {
        // On a cache hit the bundle name is ignored, so the same asset name in two bundles
        // resolves to whichever was loaded first.
        if(_Textures.ContainsKey(assetName))
        {
            _Reference[assetName]++;
            
            image.Key = assetName;
            image.texture = _Textures[assetName];
            return;
        }
        
        // 번들에서 사용하는 에셋 로드
        Texture tex = AssetBundles.AssetBundleManager.LoadAssetSync<Texture>(bundleName, assetName);
        
        // When the load fails, the image and both dictionaries are left unchanged.
        if(tex == null)
            return;
        
        image.Key = assetName;
        image.texture = tex;
        _Textures.Add(assetName, tex);
        _Reference.Add(assetName, 1);
    }
    
    public static void Release(CImage image)
    {
        if(string.IsNullOrEmpty(image.Key))
            return;
        
        string key = image.Key;
        
        // The image is cleared before the cache check, so it ends up empty even when its key is no
        // longer cached.
        image.Key = string.Empty;
        image.texture = null;
        
        if(_Textures.ContainsKey(key))
        {
            _Reference[key]--;
            
            // At zero the entry leaves both dictionaries; nothing here unloads the texture itself.
            if(_Reference[key] == 0)
            {
                _Textures.Remove(key);
                _Reference.Remove(key);
            }
        }
    }
}
