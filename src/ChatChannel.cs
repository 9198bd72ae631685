/*
 * XML-serializable channel record carried by ChatConnectionResponse and ChatSyncItem, its public
 * fields written as elements in the shared namespace.
 */
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatChannel
    {
        public string Location;
        public int ChannelId;
        public int LocationId;
        public string ChannelName;
        public bool AllowAnonymous;
        public bool Locked;
    }
}
