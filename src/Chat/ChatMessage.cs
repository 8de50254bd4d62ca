/*
 * Declares ChatMessage, a class with no members, and imports Lidgren.Network inside the namespace.
 */
namespace Chat
{
	 using Lidgren.Network;

    public class ChatMessage
    {
    }
}
