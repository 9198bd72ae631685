/*
 * Serializable chat sync entry: SyncName and SyncType plus message, info, user, contact, channel
 * and command payloads, each omitted from the XML when null.
 */
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatSyncItem
    {
        public int ItemId;
        public string SyncName;
        public string SyncType;
        public ChatMessage Message;
        public ChatMyInfo MyInfo;
        public ChatUser User;
        public ChatContact Contact;
        public ChatChannel Channel;
        public ChatCommand Command;
    }
}
