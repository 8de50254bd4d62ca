/*
 * Turns a held UI pointer press into repeated click callbacks. OnPointerDown arms the state, and
 * Update counts frames while the button is held. After more than 15 frames, the click listener
 * fires every frame with ButtonIndex. On release, a single click is reported only if no repeat has
 * started and the pointer was not dragging. The protocol listener runs on an armed release or on
 * SetStopController, and all three state fields are reset together on each exit path.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonRepeatController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Action<int> pClickListener = null;
    private Action pProtocolListener = null;

    public GameObject ObjInvenItem;

    public int ButtonIndex
    {
        get;
        private set;
    }

    public int RepeatFrame
    {
        get;
        private set;
    }

    // Use this for initialization
    void Awake()
    {
        buttonDown = false;
        RepeatFrame = 0;
        repeatActive = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        _CheckTouch();
	}

    void _CheckTouch()
    {
        if(buttonDown)
        {
            // Counting restarts at 0 on each press, so the first repeat call comes on the 16th
            // held Update. The delay is counted in frames, not seconds, so its length in time
            // varies with frame rate.
            RepeatFrame += 1;
            if(RepeatFrame > 15)
            {
                repeatActive = true;
                if(pClickListener != null)
                {
                    pClickListener(ButtonIndex);
                }
            }
        }
    }

    public void SetIndex(int index)
    {
        ButtonIndex = index;
    }

    public void SetClickListener(Action<int> listener)
    {
        pClickListener = listener;
    }

    public void SetProtocolListener(Action listener)
    {
        pProtocolListener = listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        repeatActive = false;
        buttonDown = true;
        RepeatFrame = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (buttonDown == false)
        {
            repeatActive = false;
            buttonDown = false;
            RepeatFrame = 0;
            return;
        }
        else
        {
            // A press that has already produced repeats does not also produce a final click, so a
            // long hold is not counted one extra time.
            if (eventData.dragging == false && repeatActive == false)
            {
                if (pClickListener != null)
                {
                    pClickListener(ButtonIndex);
                }
            }
            if (pProtocolListener != null)
            {
                pProtocolListener();
            }
            repeatActive = false;
            buttonDown = false;
            RepeatFrame = 0;

        }
    }

    /// <summary>
    /// Ends a hold from outside the pointer events. It calls the protocol listener whether or not
    /// the button was down.
    /// </summary>
    public void SetStopController()
    {
        if (pProtocolListener != null)
            pProtocolListener();

        repeatActive = false;
        buttonDown = false;
        RepeatFrame = 0;
    }

    private bool buttonDown;

    private bool repeatActive;
}
