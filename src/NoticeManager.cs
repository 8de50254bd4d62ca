/// <summary>
/// Shows one text notice at a time in a prefab container that Awake creates, keeps across scene
/// loads and hides. ShowNotice drops any pending notice and starts _Next. _Next shows the message
/// and fades its text out after two seconds. It then calls itself again and hides the container
/// once the queue is empty.
/// </summary>
public class NoticeManager : Singleton<NoticeManager> {
	public const string PATH = "prefabs/menu/common/notice_container";

	public const int MAX_NOTICE_SHOWFRAME = 240;
	public const int MAX_NOTICE_EXITFRAME = 10;
	/// <summary>
	/// 240 minus 10, so 230 frames.
	/// </summary>
	public const int MAX_NOTICE_ENTERFRAME = (MAX_NOTICE_SHOWFRAME - MAX_NOTICE_EXITFRAME);

	private UnityEngine.GameObject _Container;
	private UnityEngine.UI.Text _Text;
	private System.Collections.Generic.Queue<string> _NoticeQueue = new System.Collections.Generic.Queue<string>();

	private NoticeManager () {
	}

	public void Initilize () {
	}

	private void Awake () {
		var instance = Util.Instance.LoadPrefab(PATH);
		_Container = UnityEngine.Object.Instantiate(instance) as UnityEngine.GameObject;
		UnityEngine.Object.DontDestroyOnLoad(_Container);
		_Text = _Container.GetComponentInChildren<UnityEngine.UI.Text>();
		_Container.SetActive(false);
	}

	public void ShowNotice ( string msg ) {
		if ( string.IsNullOrEmpty(msg) ) {
			return;
		}

		_NoticeQueue.Clear();
		_NoticeQueue.Enqueue(msg);
		StartCoroutine(_Next());
	}

	
	private System.Collections.IEnumerator _Next () {
		yield return GameGlobal.EndFrame;
		
		// Retries a frame later while the container does not exist yet.
		if ( _Container == null ) {
			StartCoroutine(_Next());
			yield break;
		}
		
		if ( _NoticeQueue.Count == 0 ) {
			_Container.SetActive(false);
			yield break;
		}
		
		_Container.SetActive(true);
		_Text.text = _NoticeQueue.Dequeue();
		LeanTween
			.alpha(_Text.gameObject, 0.0f, 0.5f)
			.setDelay(2.0f)
			.onComplete = () => {
				StartCoroutine(_Next());
			};
	}
}
