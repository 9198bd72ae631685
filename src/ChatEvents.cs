/*
 * Declares the chat event callback signature, with three untyped payload arguments.
 */
namespace LorriVex.Chat.WinClient
{
    public delegate void ChatEventHandler(string name, string type, object info1,
        object info2, object info3);
}
