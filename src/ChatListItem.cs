using UnityEngine;
using UnityEngine.UI;

public class ChatListItem : MonoBehaviour
{
    public Text TxtChat;
                       
    public void RefreshInfo(CChatMessage message)
    {

        // Channels not listed keep whatever colour the reused text had before.
        switch (message.Type)
        {
            case CChatMessage.eTYPE_WORLD:
                TxtChat.color = DefineColor.GREEN;
                break;
            case CChatMessage.eTYPE_SYSTEM:
                TxtChat.color = DefineColor.NOTICE;
                break;
            case CChatMessage.eTYPE_NORMAL:
            case CChatMessage.eTYPE_TRADE:
                TxtChat.color = DefineColor.WHITE;
                break;
        }

        TxtChat.text = message.Message;
    }
}
