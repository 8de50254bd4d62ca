/*
 * Loads a clip synchronously from the named bundle and assigns it to the source; when the clip is
 * absent, the source keeps its current clip.
 */
using UnityEngine;

public class SoundLoader
{
  public static void Load(AudioSource src, string bundleName, string assetName)
  {
    AudioClip snd = AssetBundles.AssetBundleManager.LoadAssetSync<AudioClip>(bundleName, assetName);

    // #1 배경음 문제수정(test : 1.4.12)
    if (snd == null) return;

    src.clip = snd;
  }
}
