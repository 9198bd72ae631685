/*
 * Serializable client state carried in ChatResponse.Cookie; value-type fields such as ClientId,
 * Ticks and IsTyping are always written, defaulting to Guid.Empty, zero or false when unset.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatCookie
    {
        public Guid ClientId;
        public string Location;
        public int ChannelId;
        public int LocationId;
        public string GuestName;
        public string Password;
        public long Ticks;
        public bool IsTyping;
        public int InstantTargetUserId;
        public string Software;
    }
}
