/*
 * Base class for every popup: it holds title and description text, a close result and a result
 * listener event. Subclasses wire their buttons to _ClosePopup, which records the result, notifies
 * listeners and then destroys the popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePopup : MonoBehaviour
{
	public Text TxtTitle;
	public Text TxtDesc;

	public bool IsFullScreen = false;

	public const int RESULT_OK = 0;
	public const int RESULT_CANCEL = 1;
	public delegate void OnResultPopup(int result);

	protected int nResult;	
	protected event OnResultPopup pResultListener;

	protected BasePopup(string path)
	{
		Path = path;
		canCancel = true;
	}

	public string Path { get; set; }
	public bool canCancel { get; set; }
	
	protected virtual void Awake()
	{
		nResult = RESULT_OK;
	}

	/// <summary>
	/// 팝업의 타이틀 텍스트를 수정.
	/// </summary>
	/// <param name="title">표시할 텍스트</param>
	public void SetTitle(string title)
	{
		TxtTitle.text = title;
	}
	
	/// <summary>
	/// 팝업의 설명 텍스트를 수정.
	/// </summary>
	/// <param name="desc">표시할 텍스트</param>
	public void SetDescription(string desc)
	{
		TxtDesc.text = desc;
	}

	public void SetCancel(bool can)
	{
		canCancel = can;
	}

	protected void _ClosePopup(int result)
	{
		// With canCancel false, any close using value 1 is ignored, which also blocks
		// ConfirmPopup.RESULT_NO and CreateCharPopup.RESULT_EXIT.
		if(!canCancel && result == RESULT_CANCEL)
		{
			return;
		}
		
		nResult = result;

		// Listeners run while the popup still exists, before Release clears them and destroys the
		// object.
		pResultListener(nResult);
		Release();
	}

	public void AddListener(OnResultPopup listener)
	{
		pResultListener += listener;
	}

	public void Release()
	{
		try
		{
			pResultListener = null;
			Destroy(transform.gameObject);
		}
		catch(System.Exception) { }
	}
}
