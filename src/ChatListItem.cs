/*
 * Colors a chat line by message type, then sets its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatListItem : MonoBehaviour
{
    public Text TxtChat;
                       
    public void RefreshInfo(CChatMessage message)
    {

        // Types not listed keep the Text's current color, which can be left over from a recycled
        // item's earlier message.
        switch (message.Type)
        {
            case CChatMessage.TYPE_PUBLIC:
                TxtChat.color = DefineColor.GREEN;
                break;
            case CChatMessage.TYPE_NOTICE:
                TxtChat.color = DefineColor.NOTICE;
                break;
            case CChatMessage.TYPE_GUILD:
            case CChatMessage.TYPE_ITEM:
                TxtChat.color = DefineColor.WHITE;
                break;
        }

        TxtChat.text = message.Message;
    }
}
