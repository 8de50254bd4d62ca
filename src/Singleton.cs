/*
 * Gives each MonoBehaviour type T one instance that is found or created on first use. Instance
 * searches the scene first; if nothing is found, it creates a GameObject holding T and keeps it
 * across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T _instance;

  private static object _lock = new object();

  private static bool applicationIsQuitting = false;

  public static T Instance
  {
    get
    {
      if (applicationIsQuitting)
      {
          return null;
      }
      lock (_lock)
      {
        if (_instance == null)
        {
          _instance = (T)FindObjectOfType(typeof(T));

          // With more than one T in the scene, the first one found is returned and nothing is
          // created.
          if (FindObjectsOfType(typeof(T)).Length > 1)
            return _instance;

          if (_instance == null)
          {
            GameObject singleton = new GameObject();
            _instance = singleton.AddComponent<T>();
            singleton.name = string.Format("(singleton) {0}", typeof(T).ToString());

            DontDestroyOnLoad(singleton);

          }
        }
        return _instance;
      }
    }
  }

  public void OnDestroy()
  {
      // The flag is static per T and is never reset, so once any instance is destroyed, Instance
      // returns null for the rest of the run.
      applicationIsQuitting = true;
  }
}
