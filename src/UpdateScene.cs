using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Launch screen: downloads asset bundles, loads sound and global data, then opens the title
/// screen.
/// </summary>
public class UpdateScene : MonoBehaviour
{
    public const string NAME = "update_scene";

	private const int URL_TYPE_ONPLAY = 0;
	private const int URL_TYPE_TEST = 1;
	private const int URL_TYPE_FORCE = 2;
	private const int URL_TYPE_CHINA = 3;

	private const int FOLDER_TYPE_GLOBAL = 0;
	private const int FOLDER_TYPE_CHINA = 1;

	public const int STATE_DOWNLOADING = 0;
	public const int STATE_INITILIZE = 1;

	public GameObject ObjLoadingBar;
	public BaseGaugeUI ObjLoadingGauge;
	public Text TxtDesc;

	// 에셋번들
	public Button BtnDev;
	public Button BtnTest;
    
	private int _CurrentState;
	private int _MaxCount;
	private int _CurrentCount;
	private float _Progress;

	private int _UrlType;
	private int _FolderType;

	private SoundManager cSound;

	// Use this for initialization
	void Start ()
	{
		EventController cEventController = EventController.Instance;
		cSound = SoundManager.Instance;

		// vSync is off so that targetFrameRate takes effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		// -1 keeps the screen from sleeping during long downloads.
		Screen.sleepTimeout = -1;
		// 400 << 20 bytes is 400 MB.
		Caching.maximumAvailableDiskSpace = 400L << 20;	// 캐쉬 공간을 400 메가로 (여기서 해줘야 이후에 로드되는 애들에 적용이댐)


		// IGAW 초기화
		IGAWBootstrap.Setup();

		//Greenlink
		GLink.sharedInstance().startWidget();
		GLink.sharedInstance().executeHome();

		// 로컬라이징 초기화
		Lean.LeanLocalization.Instance.Initialize();

		// 옵션 로드
		OptionManager.LoadOption();

		// Set before the bundle count is known, so the first progress text reads 0 of 0.
		_ChangeState(STATE_DOWNLOADING);

		BtnDev.gameObject.SetActive(false);
		BtnTest.gameObject.SetActive(false);

		// 에셋 번들
		SetAssetBundleUrl();

		// The bundle URL is built from localized text keys, so localization must be initialized
		// first.
		AssetBundles.AssetBundleManager.SetSourceAssetBundleURL( GetAssetBundleUrl("ASSET_BUNDLE_LIVE"));
        StartCoroutine(_StartAssetBundleDownload());
	}

	private void SetAssetBundleUrl()
	{
		_UrlType = URL_TYPE_ONPLAY;
		_FolderType = FOLDER_TYPE_GLOBAL;
	}

	/// <summary>
	/// URL is server base + folder + the text for position, each looked up by key.
	/// </summary>
	private string GetAssetBundleUrl(string position)
	{
		string strResult = string.Empty;

		if (_UrlType == URL_TYPE_ONPLAY) {
			strResult = Lean.LeanLocalization.GetText ("ASSET_BUNDLE_URL_ONPLAY", true);
		} else if (_UrlType == URL_TYPE_TEST) {
			strResult = Lean.LeanLocalization.GetText ("ASSET_BUNDLE_URL_TEST", true);
		} else if (_UrlType == URL_TYPE_FORCE) {
			strResult = Lean.LeanLocalization.GetText ("ASSET_BUNDLE_URL_FORCE", true);
		} else {
			strResult = Lean.LeanLocalization.GetText ("ASSET_BUNDLE_URL_CHINA", true);
		}

		if (_FolderType == FOLDER_TYPE_GLOBAL) {
			strResult += Lean.LeanLocalization.GetText ("ASSET_BUNDLE_FOLDER", true);
		} else {
			strResult += Lean.LeanLocalization.GetText ("ASSET_BUNDLE_FOLDER_CHINA", true);
		}

		strResult += Lean.LeanLocalization.GetText (position, true);
			
		return strResult;
	}

	IEnumerator _StartAssetBundleDownload()
	{
		// 일단은 base url을 제대로 받아왔다는 가정하에.. manifest 부터 받아옴(여기서 번들을 다운로드 하진 않고 manifest를 lz4로 압축풀기만 함)
		AssetBundles.AssetBundleLoadManifestOperation request = AssetBundles.AssetBundleManager.Initialize();
		// A null request means there is no manifest to wait for.
		if (request != null)
		{
			yield return StartCoroutine(request);
		}

		SceneController.Instance.SetSceneName(NAME);

		// 여러개의 번들을 받아옴
		_MaxCount = AssetBundles.AssetBundleManager.GetBundleCount();
		_CurrentCount = 0;

        // No bundles counts as a failed download and ends in the quit popup.
        if (_MaxCount > 0)
        {
			StartCoroutine (_InitilizeAssetBundles());
        }
        else
        {
            Error_AssetBundles_Download();
        }
	}

	IEnumerator _InitilizeAssetBundles()
	{
		string[] strAssetBundleNames = AssetBundles.AssetBundleManager.AllAssetBundles();

        // Exits silently, with no error popup and no move to the title screen.
        if (strAssetBundleNames == null)
        {
            yield break;
        }

		ObjLoadingBar.SetActive(true);
		foreach(var bundleName in strAssetBundleNames)
		{
			// Re-applying the current state refreshes the "n of max" text.
			++_CurrentCount;
			_ChangeState(_CurrentState);
			
			// 번들 다운로드 + 팩에서 에셋 로드 (초기화 실행-str을 lz4로 압축푸는것은 여기서 진행)
			AssetBundles.AssetBundleLoadInitOperation initRequest = AssetBundles.AssetBundleManager.InitLoadAssetBundle(bundleName);
			if (initRequest != null)
			{
				// 다운로드가 끝난 것은 아니고 다운로드를 시작한 번들을 등록을 했다까지, 그리고 번들로딩 여부의 판단은 별도의 맵에 저장
				yield return StartCoroutine(initRequest);
			}
		}

		// Checked once after all bundles, so one failed bundle stops the launch.
		if (AssetBundles.AssetBundleManager.IsError)
		{
            Error_AssetBundles_Download();
			yield break;
		}
		
		StartCoroutine (_InitilizeData());
	}

    /// <summary>
    /// The only button quits the game, so there is no retry.
    /// </summary>
    private void Error_AssetBundles_Download()
    {
        BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
        popup.SetTitle(Lean.LeanLocalization.GetText("FIRST_TEXT_3"));
        popup.SetDescription(Lean.LeanLocalization.GetText("FIRST_TEXT_4"));
        ((AlertPopup)popup).BtnOK.GetComponentInChildren<Text>().text = Lean.LeanLocalization.GetText("FIRST_TEXT_2");
        popup.AddListener((int result) =>
            {
				LoginManager.Instance.GameQuit();
            });
    }

    IEnumerator _InitilizeData()
    {
        // file download complete
        _ChangeState(STATE_INITILIZE);
        // Waits one frame so the new state text is drawn before the long initialization.
        yield return GameGlobal.EndFrame;

		// 화면 페이드 아웃 초기화
        FadeOutController.Instance.Initilize();
		// 토스트 초기화
        ToastManager.Instance.Initilize();
		// 공지사항 초기화
        NoticeManager.Instance.Initilize();
		// 진행도 컨트롤러 초기화
        ProgressController.Instance.Initilize();
		// 데이터 유틸 초기화
		DataUtil.Instance.Initialize();

        // 사운드 (참조한 텍스쳐와의 연계로 오디오 리퀘스트가 잡혔을 때 사운드 텍스쳐 로드 시 버그 발생)
        yield return StartCoroutine(cSound.LoadSound());

		// 사운드가 다 로딩 된 후에(bgm을 잡아둬야 하므로)
		if(cSound.GetSoundLoad () >= SoundManager.MAX_SOUND_COUNT)
			yield return StartCoroutine(GameGlobal.Instance.GlobalLoad());
        
		_StartGame();
    }

    void _StartGame()
    {
		AndroidHelper.Instance.LoadHackList();
		// 네트워크가 연결되어 있을 경우 혹시 모르니 끊어준다(접속한 상태에서 게임을 껐다길 경우)
		LoginManager.Instance.DisconnectAll();
        SceneController.Instance.ChangeScene(TitleScene.NAME);
    }

	// Update is called once per frame
    void Update()
    {
		// cSound is set in Start, so this skips any frame before it.
		if(cSound == null) return;

        cSound.Bgm_Play(SoundManager.BGM_SOUND_TITLE);

        if (_CurrentState == STATE_DOWNLOADING)
        {
			// Download progress is shown as 0-100; after that the gauge shows sounds loaded out of
			// MAX_SOUND_COUNT.
			ObjLoadingGauge.SetValue((int)(AssetBundles.AssetBundleManager.CurrentProgress * 100f), 100, false);
        }
        else
        {
            ObjLoadingGauge.SetValue(cSound.GetSoundLoad(), SoundManager.MAX_SOUND_COUNT, false);
        }
    }

	void _ChangeState(int state)
	{
		_CurrentState = state;
		if(_CurrentState == STATE_DOWNLOADING)
		{
			TxtDesc.text = 
                string.Format(Lean.LeanLocalization.GetText("FIRST_TEXT_0"), _CurrentCount, _MaxCount);
		}
		else
		{
            TxtDesc.text = Lean.LeanLocalization.GetText("FIRST_TEXT_1");
		}
	}
}
