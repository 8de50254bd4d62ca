using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// One download from the bundle server, to be yielded on with StartCoroutine. It waits a frame
    /// at a time until the WWW is done, then hands the result to OnDone once.
    /// </summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        protected WWW m_pWWW;
        private bool m_bDone;

        protected AssetBundleLoadOperation(string url)
        {
            m_pWWW = new WWW(url);
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public bool IsDone()
        {
            if (m_bDone) return true;
            if (!m_pWWW.isDone) return false;

            m_bDone = true;
            OnDone();
            return true;
        }

        protected abstract void OnDone();
    }

    /// <summary>
    /// 매니페스트 다운로드: one bundle name a line.
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public AssetBundleLoadManifestOperation(string url)
            : base(url)
        {
        }

        protected override void OnDone()
        {
            if (!string.IsNullOrEmpty(m_pWWW.error))
            {
                Debug.Log("AssetBundle manifest: " + m_pWWW.error);
                AssetBundleManager.SetManifest(null);
                return;
            }
            AssetBundleManager.SetManifest(m_pWWW.text);
        }
    }

    /// <summary>
    /// 번들 다운로드 후 등록.
    /// </summary>
    public class AssetBundleLoadInitOperation : AssetBundleLoadOperation
    {
        private string m_strBundleName;

        public AssetBundleLoadInitOperation(string bundleName, string url)
            : base(url)
        {
            m_strBundleName = bundleName;
        }

        protected override void OnDone()
        {
            if (!string.IsNullOrEmpty(m_pWWW.error))
            {
                Debug.Log("AssetBundle " + m_strBundleName + ": " + m_pWWW.error);
                AssetBundleManager.SetBundle(m_strBundleName, null);
                return;
            }
            AssetBundleManager.SetBundle(m_strBundleName, AssetBundle.LoadFromMemory(m_pWWW.bytes));
        }
    }
}
