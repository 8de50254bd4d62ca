/*
 * Animates a bouncing arrow over a selection. Start waits until the end of the frame, caches the
 * second Image among the children, records its world position and hides it. DoStart shows the
 * arrow at that position and ping-pongs it vertically with LeanTween. OnDisable cancels the tween,
 * hides the arrow and puts it back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class PetSelectArrow : MonoBehaviour
{
    private Image       _ImgArrow;
    private Vector3     _OriginalPosition;

    void Start()
    {
        _OriginalPosition   = Vector3.zero;
        
        StartCoroutine ("_InitializePosition");
    }

    private IEnumerator _InitializePosition()
    {
        // The position is read only after the current frame ends, rather than during Start.
        yield return GameGlobal.EndFrame;
        // This takes the second Image found, so at least two must exist among this object and its
        // children.
        _ImgArrow           = GetComponentsInChildren<Image> () [1];
        _OriginalPosition   = _ImgArrow.transform.position;
        _ImgArrow.gameObject.SetActive (false);
    }

    public void DoStart()
    {
        StartCoroutine ("_StartAnimation");
    }

    private IEnumerator _StartAnimation()
    {
        yield return GameGlobal.EndFrame;

        // If DoStart runs before initialization, both the initialization and the retry wait for
        // the frame end, so the retry sees the cached arrow.
        if (_ImgArrow == null)
        {
            StartCoroutine ("_InitializePosition");
            DoStart ();
            yield break;
        }

        _ImgArrow.gameObject.SetActive (true);
        _ImgArrow.transform.position = _OriginalPosition;

        Vector2 size = _ImgArrow.transform.GetComponent<RectTransform> ().sizeDelta;
        // The target height is this object's y plus the arrow's height; with a height of 40, the
        // arrow bounces up to 40 above the container. Each leg takes 0.5 seconds and repeats.
        LeanTween.moveY(_ImgArrow.gameObject, transform.position.y + size.y, 0.5f).setEase(LeanTweenType.easeOutBack).setLoopPingPong ();
    }

    private void OnDisable()
    {
        if (_ImgArrow == null)
        {
            return;
        }

        _ImgArrow.gameObject.SetActive (false);
        // The tween is cancelled before the position is restored, so it cannot move the arrow
        // afterwards.
        LeanTween.cancel (_ImgArrow.gameObject);
        _ImgArrow.transform.position = _OriginalPosition;
    }
}
