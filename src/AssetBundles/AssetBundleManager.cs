using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// 에셋 번들 매니저. Reads the bundle list from &lt;source url&gt;/bundles.txt, downloads each
    /// bundle from &lt;source url&gt;/&lt;bundle name&gt; and keeps it loaded for LoadAssetSync.
    /// </summary>
    public static class AssetBundleManager
    {
        public const string MANIFEST_NAME = "bundles.txt";

        private static string s_BaseDownloadingURL = string.Empty;
        private static string[] s_BundleNames = null;
        private static Dictionary<string, AssetBundle> s_LoadedBundles = new Dictionary<string, AssetBundle>();
        private static int s_FinishedCount = 0;

        /// <summary>
        /// A manifest or bundle that failed to download.
        /// </summary>
        public static bool IsError { get; private set; }

        /// <summary>
        /// Bundles finished out of the manifest's count, 0 to 1.
        /// </summary>
        public static float CurrentProgress
        {
            get
            {
                if (s_BundleNames == null || s_BundleNames.Length == 0) return 0f;
                return (float)s_FinishedCount / s_BundleNames.Length;
            }
        }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            if (!absolutePath.EndsWith("/"))
                absolutePath += "/";
            s_BaseDownloadingURL = absolutePath;
        }

        /// <summary>
        /// 매니페스트 다운로드 시작.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            IsError = false;
            s_BundleNames = null;
            s_FinishedCount = 0;
            return new AssetBundleLoadManifestOperation(s_BaseDownloadingURL + MANIFEST_NAME);
        }

        public static int GetBundleCount()
        {
            return s_BundleNames == null ? 0 : s_BundleNames.Length;
        }

        public static string[] AllAssetBundles()
        {
            return s_BundleNames;
        }

        /// <summary>
        /// 번들 다운로드 시작. A bundle already loaded is not downloaded again.
        /// </summary>
        public static AssetBundleLoadInitOperation InitLoadAssetBundle(string bundleName)
        {
            if (s_LoadedBundles.ContainsKey(bundleName))
            {
                ++s_FinishedCount;
                return null;
            }
            return new AssetBundleLoadInitOperation(bundleName, s_BaseDownloadingURL + bundleName);
        }

        /// <summary>
        /// Null when the bundle or the asset is missing.
        /// </summary>
        public static T LoadAssetSync<T>(string bundleName, string assetName) where T : Object
        {
            AssetBundle bundle;
            if (!s_LoadedBundles.TryGetValue(bundleName, out bundle) || bundle == null)
                return null;
            return bundle.LoadAsset<T>(assetName);
        }

        internal static void SetManifest(string text)
        {
            if (text == null)
            {
                IsError = true;
                return;
            }

            List<string> names = new List<string>();
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string name = lines[i].Trim();
                if (name.Length == 0 || name.StartsWith("#")) continue;
                names.Add(name);
            }
            s_BundleNames = names.ToArray();
        }

        internal static void SetBundle(string bundleName, AssetBundle bundle)
        {
            ++s_FinishedCount;
            if (bundle == null)
            {
                IsError = true;
                return;
            }
            s_LoadedBundles[bundleName] = bundle;
        }
    }
}
