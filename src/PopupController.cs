/*
 * Owns the container that popups are parented to and a shared background that stays active while
 * its open-popup count is above zero. Instance searches the active scene's root objects for the
 * container on every access, and creates it from a prefab if none is found. AppendPopup loads a
 * popup prefab from Resources, places it under the container, and registers a close listener that
 * keeps the count in step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupController : MonoBehaviour
{
	public const string PATH = "prefabs/popup/popup_container";

	private int nChildCount;

	[Header("[body]")]
	public GameObject BGContainer;
    
	protected PopupController()
	{

	}

	private static PopupController _Instance;
	public static PopupController Instance
	{
		get
		{
			_Instance = _FindContainer();
			return _Instance;
		}
		set
		{
			_Instance = value;
		}
	}

	private void Awake()
	{
		nChildCount = 0;
		_CheckBG();
	}

	private static PopupController _FindContainer()
	{
		PopupController popup = null;
		GameObject[] objects = SceneManager.GetActiveScene().GetRootGameObjects();
		for (int i = 0; i < objects.Length; ++i)
		{
			if (objects[i].name.Contains("popup_container"))
			{
				popup = objects[i].GetComponent<PopupController>();
				break;
			}
		}

		if (popup == null)
		{
			GameObject go = Util.Instance.LoadPrefab(PATH);
			popup = Instantiate(go).GetComponent<PopupController>();
		}
		return popup;
	}

	public T AppendPopup<T>(string path) where T : BasePopup
	{
		return (T)AppendPopup(path);
	}

	/// <summary>
	/// 팝업 prefab을 로드하고 Instantiate하여 화면에 띄우고.
	/// </summary>
	/// <param name="path">경로</param>
	public BasePopup AppendPopup(string path)
	{
		BGContainer = _Instance.BGContainer;

		GameObject prefab = Resources.Load(path) as GameObject;
		GameObject item = Instantiate(prefab);
		Transform trans = item.transform;

		BasePopup popup = item.GetComponent<BasePopup>();
		{
			trans.SetParent(transform);
			trans.localScale = Vector3.one;

			// Windowed popups are centred, while full-screen ones have their RectTransform offsets
			// zeroed so they fill the anchored area.
			if(popup.IsFullScreen == false)
			{
				trans.localPosition = Vector3.zero;
			}
			else
			{
				(trans as RectTransform).offsetMin = Vector2.zero;
				(trans as RectTransform).offsetMax = Vector2.zero;
			}

			item.SetActive(true);

			// Each close decrements the count once, and the background hides when the count
			// reaches zero.
			popup.AddListener(_ =>
			{
				_RemovedPopup();
			});

			_AddedPopup();
		}

		return popup;
	}

	private void _AddedPopup()
	{
		nChildCount++;
		_CheckBG();
	}

	private void _RemovedPopup()
	{
		nChildCount--;
		_CheckBG();
	}

	private void _CheckBG()
	{
		if(BGContainer == null)
		{
			return;
		}
		BGContainer.SetActive((nChildCount > 0));
	}
}
