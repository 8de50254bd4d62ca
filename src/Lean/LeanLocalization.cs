/*
 * Loads localized strings into one static dictionary and serves them by key. Initialize fills it
 * from a small start file in Resources. ChangeLanguage replaces it with the data and script files
 * from the asset bundle, then loads the profanity list and raises OnLocalizationChanged so
 * listening components redraw; LoadLanguage calls it in a way that forces a reload. Language
 * indexes follow LANGUAGES and the TYPE_ constants, and the saved choice lives in PlayerPrefs
 * under KEY_LANGUAGE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

/// <summary>
/// 로컬라이징
/// </summary>
/// Parameter
/// 디폴트 언어, 언어 인덱스

namespace Lean
{
    public class LeanLocalization : Singleton<LeanLocalization>
    {
        private const string NEWLINE = "|";

        /// <summary>
        /// Index i here matches TYPE_ constant i. Any index read from PlayerPrefs must stay within
        /// 0 to 4, or the array lookup throws.
        /// </summary>
        public static readonly string[] LANGUAGES = { "KR", "EN", "CN_BUN", "CN_GAN", "VN" };
        public const int TYPE_KOR = 0;
        public const int TYPE_ENG = 1;
        public const int TYPE_CHINA_BUN = 2;
        public const int TYPE_CHINA_GAN = 3;
        public const int TYPE_VN = 4;

        private const string PATH_DATA = "local_data_{0}";
        private const string PATH_START = "local/local_start_{0}";
        private const string PATH_SCRIPT = "local_script_{0}";
        private const string PATH_PROFANITY = "local_profanity_{0}";

        #region [외부에서 참조]
        public const string  KEY_LANGUAGE = "language";
        public static int    DEFAULT_LANGUAGE;
        /// <summary>
        /// -1 never equals a valid index, so ChangeLanguage always reloads while this field holds
        /// it.
        /// </summary>
        private int          nCurrentIndex = -1;


        private static Dictionary<string, string> _Translations = new Dictionary<string, string>();
        #endregion

        protected LeanLocalization() { }

        /// <summary>
        /// 로티 데이터 로드
        /// </summary>
        public void Initialize()
        {
            _Translations.Clear();
            DEFAULT_LANGUAGE = TYPE_ENG;
            // English is used when no language has been saved.
            nCurrentIndex = PlayerPrefs.GetInt(KEY_LANGUAGE, DEFAULT_LANGUAGE);

            _LoadLanguage(_Translations, Util.GetFromResource(string.Format(PATH_START, LANGUAGES[nCurrentIndex])));
        }

        /// <summary>
        /// 로티 데이터 로드
        /// </summary>
        public void LoadLanguage()
        {
            // Resetting to -1 makes ChangeLanguage reload even when the saved index matches the
            // one Initialize already used.
            nCurrentIndex = -1;
            ChangeLanguage(PlayerPrefs.GetInt(KEY_LANGUAGE, DEFAULT_LANGUAGE));
        }

        public void ChangeLanguage(int index)
        {
            if (nCurrentIndex == index)
                return;

            // Both files go into the same emptied dictionary, so a key present in both makes
            // _LoadLanguage throw.
            _Translations.Clear();

            nCurrentIndex = index;

            _LoadLanguage(_Translations, _GetLanguageData(string.Format(PATH_DATA, LANGUAGES[nCurrentIndex])));
            _LoadLanguage(_Translations, _GetLanguageData(string.Format(PATH_SCRIPT, LANGUAGES[nCurrentIndex])));

            // Profanity loads last because it raises OnLocalizationChanged once the dictionary is
            // complete. If that asset is missing, no change event is raised from here.
            _LoadProfanity(string.Format(PATH_PROFANITY, LANGUAGES[nCurrentIndex]));
        }

        public int GetLanguageIndex()
        {
            return nCurrentIndex;
        }


        private byte[] _GetLanguageData(string path)
        {
            TextAsset asset = AssetBundleManager.LoadAssetSync<TextAsset>(Bundles.Name(Bundles.TYPE.FORCE), path);
            if (asset == null)
                return null;

            return asset.bytes;
        }

        /// <summary>
        /// 로컬라이징 텍스트 가져온다.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetText(string key, bool load = true)
        {
            string text = string.Empty;

            if (string.IsNullOrEmpty(key) == false)
            {
                // TryGetValue leaves text null on a miss, and the next lines turn that back into
                // an empty string.
                _Translations.TryGetValue(key, out text);
                if (text == null)
                    text = string.Empty;
            }

            // With load true, a missing or empty entry shows the key itself wrapped in a red color
            // tag, and an empty key yields just the empty tag. With load false the result is
            // string.Empty.
            if (load == true && string.IsNullOrEmpty(text) == true)
                text = string.Format("<color=#ff0000>{0}</color>", key);

            return text;
        }

        public static Action OnLocalizationChanged;
        public static void UpdateTranslations()
        {
            if (OnLocalizationChanged != null)
                OnLocalizationChanged();
        }

        private void _LoadLanguage(Dictionary<string, string> translations, byte[] pData)
        {
            if (pData == null)
                return;

            int iLength = pData.Length;
            // The offset lives in a one-element array so that ByteUtil calls can advance it. Each
            // record is a length and the key bytes, then a length and the value bytes, read until
            // the data runs out.
            int[] offset = new int[1] { 0 };
            while (offset[0] < iLength)
            {
                int nKeyLength = ByteUtil.ToInt(pData, offset);
                byte[] key = Common.GetString();
                ByteUtil.Copy(pData, offset, key, nKeyLength);

                int nValueLength = ByteUtil.ToInt(pData, offset);
                byte[] value = Common.GetString();
                ByteUtil.Copy(pData, offset, value, nValueLength);

                string skey = ByteUtil.ToUTFString(key);
                // A "|" in a stored value stands for a line break and becomes Environment.NewLine.
                string svalue = ByteUtil.ToUTFString(value).Replace(NEWLINE, Environment.NewLine);

                try
                {
                    // Dictionary.Add throws on a duplicate key, and the catch rethrows, so loading
                    // stops at that record.
                    translations.Add(skey, svalue);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        private void _LoadProfanity(string path)
        {
            TextAsset asset = AssetBundleManager.LoadAssetSync<TextAsset>(Bundles.Name(Bundles.TYPE.FORCE), path);
            if (asset == null)
                return;

            byte[] data = asset.bytes;
            int iLength = data.Length;
            int[] offset = new int[1] { 0 };
            List<string> words = new List<string>();
            while (offset[0] < iLength)
            {
                int length = ByteUtil.ToInt(data, offset);
                byte[] buffer = Common.GetString();
                ByteUtil.Copy(data, offset, buffer, length);

                words.Add(ByteUtil.ToUTFString(buffer));
            }

            server.Profanity.SetProfanity(words);
            // profanity 로드 된 뒤에 갱신해줄 곳이 몇 군데 있다(Messager.cs)
            UpdateTranslations();
        }
    }
}
