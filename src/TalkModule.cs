/*
 * Shows a talk panel with a speaker name, text and two buttons. Skip forwards to
 * ForceScript.ScriptSkip and next to ForceScript.TalkSkip. Both buttons are hidden whenever the
 * panel is enabled, and SetTalkUI and SetSkipUI show them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkModule : MonoBehaviour {

    public Text TxtTalkName;
    public Text TxtTalkDesc;
    public Button[] Buttons;

    public const int EVENT_SKIP = 0;
    public const int EVENT_NEXT = 1;

    public static TalkModule Instance  { get; private set; }

	void Awake()
	{
        Instance = this;
        
		// A button's array index is its event value, so Buttons must hold skip at 0 and next at 1.
		for (int i=0;i<Buttons.Length;i++)
		{
            IntMessage msg = new IntMessage(i);
            Buttons[i].onClick.AddListener(() => {
                _OnClickButton(msg);
            });
		}
	}

    void OnEnable()
    {
        Buttons[EVENT_SKIP].gameObject.SetActive(false);
        Buttons[EVENT_NEXT].gameObject.SetActive(false);
    }

    void _OnClickButton(IntMessage message)
    {
		ForceScript pForce = ForceScript.Instance;

        switch (message.value)
        {
            case EVENT_SKIP:

                pForce.ScriptSkip();

                break;

            case EVENT_NEXT:

                pForce.TalkSkip();

                break;
        }
    }

    public void SetTalkUI(bool bActive, string name = null, string desc = null)
    {
        Buttons[EVENT_NEXT].gameObject.SetActive(bActive);

        // Text changes only while active, so hiding the panel keeps the previous text.
        if (bActive)
        {
            TxtTalkName.text = name;
            TxtTalkDesc.text = desc;
        }
    }

    public void SetSkipUI(bool bActive)
    {
        Buttons[EVENT_SKIP].gameObject.SetActive(bActive);
    }
}
