/// <summary>
///	튜토리얼 화살표.
/// </summary>
public class TutorialArrow : UnityEngine.MonoBehaviour
{
	/// <summary> Start 이미지</summary>
	public UnityEngine.UI.Image ImgStart;

	/// <summary> Start 텍스트</summary>
	public UnityEngine.UI.Text TxtStart;

	/// <summary> 화살표 이미지</summary>
	public UnityEngine.UI.Image ImgArrow;

	/// <summary> 팁 오브젝트</summary>
	public UnityEngine.GameObject ObjTip;
	
	/// <summary> 팁 배경 텍스트</summary>
	public UnityEngine.UI.Text TxtBG;

	/// <summary> 팁 텍스트</summary>
	public UnityEngine.UI.Text TxtTip;

	/// <summary> 임시 대상</summary>
	public UnityEngine.UI.Button BtnTempArea;

	/// <summary> 대상 게임 오브젝트</summary>
	private UnityEngine.GameObject _Target = null;

	/// <summary> 표시할 툴팁</summary>
	private string _Tip = null;

	/// <summary> 팁 레이아웃 그룹</summary>
	private UnityEngine.UI.HorizontalLayoutGroup _LayoutGroup;

	/// <summary>
	///	생성자.
	/// </summary>
	protected TutorialArrow()
	{
	}

	/// <summary>
	///	초기화 함수.
	/// </summary>
	private void Awake()
	{
		// Caches the layout group on the tip object. _SetupTip rewrites its padding and child
		// alignment for every target, so ObjTip must carry a HorizontalLayoutGroup.
		_LayoutGroup = ObjTip.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>();

		// The start banner begins hidden. StartTutorial shows it, and its fade chain hides it
		// again.
		ImgStart.gameObject.SetActive(false);
	}

	/// <summary>
	///	튜토리얼 시작.
	/// </summary>
	public void StartTutorial(int questCode)
	{
		// Turns off the temp button, arrow and tip and drops any pending tip text before the
		// banner appears, so a previous step's arrow does not stay on screen.
		_Hide();

		// A banner still fading from an earlier call makes this call return after hiding. That way
		// a second fade chain cannot start, and Next cannot be called twice.
		if (LeanTween.isTweening(ImgStart.gameObject) == true)
			return;

		ImgStart.gameObject.SetActive(true);

		// The banner text is looked up by the quest code.
		TxtStart.text = DataUtil.GetText(questCode);
		
		// Image and text fade in over 0.5 s. Only the text tween's completion drives the next
		// phase, which works because both tweens have the same length.
		LeanTween.alpha(ImgStart.rectTransform, 1f, 0.5f);
		LeanTween.textAlpha(TxtStart.rectTransform, 1f, 0.5f).onComplete = () =>
		{
			// After a 1 s hold, both fade out over 1 s. The banner is visible for about 2.5 s in
			// total: 0.5 in, 1 held, 1 out.
			LeanTween.alpha(ImgStart.rectTransform, 0f, 1f).setDelay(1f);
			LeanTween.textAlpha(TxtStart.rectTransform, 0f, 1f).setDelay(1f).onComplete = () =>
			{
				// Once the fade-out ends, the banner is hidden and the controller moves on a step.
				// With the step no longer 0, the UI handlers can pick their first target.
				ImgStart.gameObject.SetActive(false);
				Singleton<TutorialController>.Instance.Next();
			};
		};
	}

	/// <summary>
	///	화살표 타겟 설정.
	/// </summary>
	public void SetTarget(UnityEngine.GameObject target, bool isToggle = true)
	{
		// A null target does nothing: no clone is made and no arrow is shown.
		if (target == null)
			return;
		
		UnityEngine.Transform sourceTransform = target.transform;

		// The arrow points at a clone of the target, not the target itself. The clone gets the
		// source's world position and rotation and then lives under this object until Clear
		// destroys it.
		_Target = UnityEngine.Object.Instantiate(target);
		_Target.transform.position = sourceTransform.position;
		_Target.transform.rotation = sourceTransform.rotation;

		UnityEngine.Transform targetTransform = _Target.transform;
		// SetParent without a second argument keeps the world position. Scale is then forced to
		// one so a differently scaled parent does not resize the clone.
		targetTransform.SetParent(this.gameObject.transform);
		targetTransform.localScale = UnityEngine.Vector3.one;

		// Click handling is wired onto the clone before its size is fixed.
		_RegisterEvent(_Target, target, isToggle);

		// The size comes from the source's rect, so the source must have a RectTransform; the cast
		// throws otherwise.
		UnityEngine.RectTransform rectTransform = (UnityEngine.RectTransform)sourceTransform;
		UnityEngine.Rect rect = rectTransform.rect;
		UnityEngine.Vector2 size = new UnityEngine.Vector2(rect.width, rect.height);

		// Stretched anchors (min differs from max on either axis) mean sizeDelta is not the real
		// size. For example, x anchors 0..1 with a rect width of 300 lead to the clone being
		// re-anchored at the center with a sizeDelta width of 300. Point anchors only get the size
		// copied.
		if (System.Math.Abs(rectTransform.anchorMax.y - rectTransform.anchorMin.y) > 0f || System.Math.Abs(rectTransform.anchorMax.x - rectTransform.anchorMin.x) > 0f)
		{
			StartCoroutine(_RefreshAnchor(size, true));
		}
		else
		{
			StartCoroutine(_RefreshAnchor(size, false));
		}
	}
	
	/// <summary>
	///	임시 타겟 설정.
	/// </summary>
	public void SetTempTarget(UnityEngine.GameObject targetObject, System.Action listener)
	{
		// BtnTempArea 버튼 활성화.
		BtnTempArea.gameObject.SetActive(true);

		// target의 좌표를 TempArea의 좌표에 설정.
		UnityEngine.RectTransform tempAreaRectTransform = BtnTempArea.gameObject.GetComponent<UnityEngine.RectTransform>();
		// The temp button is moved to the world position of the target's RectTransform, so
		// targetObject needs one.
		tempAreaRectTransform.position = targetObject.GetComponent<UnityEngine.RectTransform>().position;

		// TempArea에 리스너 등록.
		BtnTempArea.onClick.RemoveAllListeners();
		// A click runs the given listener, or refreshes the scene view when none was given, and
		// then hides the temp button. SetTarget clones this button, and the clone's click replays
		// this onClick and then calls Next through _RegisterEvent.
		BtnTempArea.onClick.AddListener(() =>
		{
			if (listener != null)
				listener.Invoke();
			else
				Singleton<SceneController>.Instance.RefreshView();

			BtnTempArea.gameObject.SetActive(false);
		});

		// TempArea를 화살표 타겟으로 지정.
		SetTarget(BtnTempArea.gameObject, true);
	}
	
	/// <summary>
	///	임시 타겟 설정.
	/// </summary>
	public void SetTempTarget(UnityEngine.Vector2 position, System.Action listener)
	{
		// BtnTempArea 버튼 활성화.
		BtnTempArea.gameObject.SetActive(true);

		// target의 좌표를 TempArea의 좌표에 설정.
		UnityEngine.RectTransform tempAreaRectTransform = BtnTempArea.gameObject.GetComponent<UnityEngine.RectTransform>();
		// The given vector is assigned as the world position directly.
		tempAreaRectTransform.position = position;

		// TempArea에 리스너 등록.
		BtnTempArea.onClick.RemoveAllListeners();
		// The listener works as in the GameObject overload: the given action if there is one, else
		// a view refresh, then the temp button is hidden.
		BtnTempArea.onClick.AddListener(() =>
		{
			if (listener != null)
				listener.Invoke();
			else
				Singleton<SceneController>.Instance.RefreshView();
			
			BtnTempArea.gameObject.SetActive(false);
		});

		// TempArea를 화살표 타겟으로 지정.
		SetTarget(BtnTempArea.gameObject, true);
	}

	/// <summary>
	///	앵커 리플레쉬.
	/// </summary>
	private System.Collections.IEnumerator _RefreshAnchor(UnityEngine.Vector2 size, bool isPivot = false)
	{
		// The coroutine yields before resizing, and the null yield waits at least one frame, so
		// the size is applied after the clone has been parented.
		yield return new UnityEngine.AsyncOperation();
		yield return null;

		UnityEngine.RectTransform targetRectTransform = (UnityEngine.RectTransform)_Target.transform;

		if (isPivot == true)
		{
			// With centered anchors and pivot, sizeDelta equals the rect size, so the copied width
			// and height apply unchanged.
			targetRectTransform.anchorMin = new UnityEngine.Vector2(0.5f, 0.5f);
			targetRectTransform.anchorMax = new UnityEngine.Vector2(0.5f, 0.5f);
			targetRectTransform.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
		}

		targetRectTransform.sizeDelta = size;

		// The animation starts only after sizing because _SetupTip reads the clone's sizeDelta.y.
		_StartAnimation();
	}

	/// <summary>
	///	이벤트 등록.
	/// </summary>
	private void _RegisterEvent(UnityEngine.GameObject target0, UnityEngine.GameObject target1, bool isToggle)
	{
		// The original decides which handler the clone gets. A Button found in it or its children
		// wins over a Toggle, and with neither, clicking the clone wires nothing and never
		// advances the step.
		UnityEngine.UI.Button targetButton = target1.GetComponentInChildren<UnityEngine.UI.Button>();
		if (targetButton != null)
		{
			UnityEngine.UI.Button button = target0.GetComponentInChildren<UnityEngine.UI.Button>();
			// A click on the clone replays the original's onClick listeners and then calls Next.
			// Next clears the arrow, which destroys this clone.
			button.onClick.AddListener(() => 
			{
				targetButton.onClick.Invoke();
				Singleton<TutorialController>.Instance.Next();
			});
			return;
		}

		UnityEngine.UI.Toggle targetToggle = target1.GetComponentInChildren<UnityEngine.UI.Toggle>();
		if (targetToggle != null)
		{
			UnityEngine.UI.Toggle toggle = target0.GetComponentInChildren<UnityEngine.UI.Toggle>();
			// The clone's toggle is detached from any ToggleGroup so switching it on does not
			// switch group members off.
			toggle.group = null;
			// Only turning the toggle on counts. With isToggle false, the step advances without
			// running the original's value-changed listeners.
			toggle.onValueChanged.AddListener((isOn) =>
			{
				if (isOn == true)
				{
					if (isToggle == true)
					{
						targetToggle.onValueChanged.Invoke(isOn);
					}

					Singleton<TutorialController>.Instance.Next();		
				}
			});
			return;
		}
	}

	/// <summary>
	///	화살표 팁 출력.
	/// </summary>
	public void SetTip(string tip)
	{
		// The tip is only stored here. It is shown when _StartAnimation runs _SetupTip, and _Hide
		// resets it to null.
		_Tip = tip;
	}

	/// <summary>
	///	화살표 초기화.
	/// </summary>
	public void Clear()
	{
		// Hiding first also clears the temp button's listeners and the stored tip.
		_Hide();

		// Any exception from destroying the clone or cancelling the tween is swallowed, so Clear
		// does not throw.
		try
		{
			if (_Target != null)
				UnityEngine.Object.Destroy(_Target);
			
			_Target = null;
			
			// Stops the arrow's endless ping-pong tween.
			LeanTween.cancel(ImgArrow.gameObject);
		}	
		catch (System.Exception)
		{ }
	}

	/// <summary>
	///	화살표 애니메이션 시작.
	/// </summary>
	private void _StartAnimation()
	{
		if (_Target == null)
			return;
		
		// Instantiate copies the source's active state, so this switches the clone on.
		_Target.SetActive(true);

		ImgArrow.gameObject.SetActive(true);

		UnityEngine.Transform arrowTransform = ImgArrow.transform;
		// As the last sibling, the arrow draws above the clone.
		arrowTransform.SetAsLastSibling();

		UnityEngine.Vector3 targetPosition = _Target.transform.position;

		UnityEngine.UI.CanvasScaler scaler = GetComponentInParent<UnityEngine.UI.CanvasScaler>();
		// The world position is treated as screen pixels and scaled to reference-resolution units,
		// then truncated. For example, a reference width of 720, a screen width of 1440 and x =
		// 1000 give 500.
		int targetX	= (int)(targetPosition.x * scaler.referenceResolution.x / UnityEngine.Screen.width);
		int targetY	= (int)(targetPosition.y * scaler.referenceResolution.y / UnityEngine.Screen.height);

		_SetupTip(targetX, targetY);

		// In the upper half of the canvas, the arrow's rotation gets z = 180 and it bounces
		// downward. Otherwise z is 0 and it bounces upward.
		if (targetY > DisplayManager.CanvasHeight * 0.5f)
		{
			UnityEngine.Quaternion rotation = arrowTransform.rotation;
			rotation.z = 180;
			arrowTransform.rotation = rotation;

			UnityEngine.Vector2 sizeDelta = ((UnityEngine.RectTransform)arrowTransform).sizeDelta;
			arrowTransform.position = targetPosition;

			// The tween ping-pongs between the target's y and y minus 2.5 arrow heights, 0.5 s
			// each way, until Clear cancels it. For example, a height of 40 gives 100 units below
			// the target.
			LeanTween.moveY(ImgArrow.gameObject, targetPosition.y - (sizeDelta.y * 2.5f), 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInBack);
		}
		else
		{
			UnityEngine.Quaternion rotation = arrowTransform.rotation;
			rotation.z = 0;
			arrowTransform.rotation = rotation;

			UnityEngine.Vector2 sizeDelta = ((UnityEngine.RectTransform)arrowTransform).sizeDelta;
			arrowTransform.position = targetPosition;

			// Mirror of the upper case: the arrow bounces up to 2.5 arrow heights above the
			// target's y.
			LeanTween.moveY(ImgArrow.gameObject, targetPosition.y + (sizeDelta.y * 2.5f), 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInBack);
		}
	}

	/// <summary>
	///	팁 세팅.
	/// </summary>
	private void _SetupTip(int targetX, int targetY)
	{
		// A null tip runs _Hide, which turns off the arrow, the tip and the temp button, and then
		// returns. An empty tip only hides the tip box, and the layout below still runs.
		if (System.String.IsNullOrEmpty(_Tip) == true)
		{
			if (_Tip == null)
			{
				_Hide();
				return;
			}

			ObjTip.SetActive(false);
		}
		else
		{
			ObjTip.SetActive(true);
		}

		// 팁 마지막으로 넣기.
		ObjTip.transform.SetAsLastSibling();

		// 팁 텍스트.
		TxtBG.text = _Tip;
		// Background and foreground texts always carry the same string.
		TxtTip.text = _Tip;

		// 팁 위치.
		bool isRight = false;
		bool isBottom = false;
		// Only one horizontal and one vertical padding side is set per call; the others stay 0.
		UnityEngine.RectOffset padding = new UnityEngine.RectOffset(0, 0, 0, 0);

		// The arrow's width serves as the horizontal gap between the target and the tip.
		int arrowSize = (int)((UnityEngine.RectTransform)ImgArrow.transform).sizeDelta.x;
		// The shift halves the clone's height, e.g. 90 gives 45.
		int targetHalfHeight = (int)((UnityEngine.RectTransform)_Target.transform).sizeDelta.y >> 1;
		
		// In the right half, the right padding is measured from the right edge. For example, a
		// width of 720, x = 500 and an arrow width of 60 give 280. In the left half, x = 200 gives
		// a left padding of 260.
		if (targetX > DisplayManager.CanvasWidth * 0.5f)
		{
			isRight = true;
			padding.right = (int)(DisplayManager.CanvasWidth - targetX + arrowSize);
		}
		else
		{
			padding.left = targetX + arrowSize;
		}

		// y counts up from the bottom. In the top half, for example, a height of 1280, y = 900 and
		// a half height of 45 give a top padding of 425, which puts the tip's top at the target's
		// lower edge. In the bottom half, y = 300 gives a bottom padding of 345, at the target's
		// upper edge.
		if (targetY > DisplayManager.CanvasHeight * 0.5f)
		{
			isBottom = true;
			padding.top = (int)(DisplayManager.CanvasHeight - targetY + targetHalfHeight);
		}
		else
		{
			padding.bottom = targetY + targetHalfHeight;
		}

		_LayoutGroup.padding = padding;

		// The alignment matches the padded corner, which places the tip beside the target on the
		// side facing the screen center.
		if (isRight == true) 
		{
			if (isBottom == true)	
				_LayoutGroup.childAlignment =	UnityEngine.TextAnchor.UpperRight;
			else
				_LayoutGroup.childAlignment =	UnityEngine.TextAnchor.LowerRight;
		}
		else 
		{
			if (isBottom == true)
				_LayoutGroup.childAlignment =	UnityEngine.TextAnchor.UpperLeft;
			else
				_LayoutGroup.childAlignment =	UnityEngine.TextAnchor.LowerLeft;
		}
	}

	/// <summary>
	///	가이드 표시.
	/// </summary>
	private void _Show()
	{
		ImgArrow.gameObject.SetActive(true);
	}

	/// <summary>
	///	가이드 숨기기.
	/// </summary>
	private void _Hide()
	{
		// This clears the original temp button's listeners, not those on any clone.
		BtnTempArea.gameObject.SetActive(false);
		BtnTempArea.onClick.RemoveAllListeners();

		ImgArrow.gameObject.SetActive(false);
		ObjTip.SetActive(false);

		// A target set without a new SetTip then runs _SetupTip with a null tip.
		_Tip = null;
	}
}
