/*
 * Defines the result types of chat calls: a base ChatResponse with status text and a cookie, and
 * four subclasses adding contacts, users, sync items or full connection state. XmlInclude on the
 * base lets a ChatResponse-typed value be read back as whichever subclass its XML names.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    /// <summary>
    /// Each subclass must be listed here; an unlisted one is rejected by XmlSerializer when it
    /// appears where ChatResponse is declared.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(ChatConnectionResponse))]
    [XmlInclude(typeof(ChatLoadContactsResponse))]
    [XmlInclude(typeof(ChatLoadUsersResponse))]    
    [XmlInclude(typeof(ChatSyncResponse))]
    public class ChatResponse
    {
        public string Status;
        public string StatusMessage;
        public ChatCookie Cookie;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatLoadContactsResponse : ChatResponse
    {
        public ChatContact[] Contacts;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatSyncResponse : ChatResponse
    {
        public ChatSyncItem[] Items;
        public string[] TypingUsers;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatLoadUsersResponse : ChatResponse
    {
        public ChatUser[] Users;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatConnectionResponse : ChatResponse
    {
        /// <summary>
        /// ServerTime is a value type, so it is written even when unset, as DateTime.MinValue.
        /// </summary>
        public DateTime ServerTime;
        public ChatMyInfo MyInfo;
        public ChatChannel Channel;
        public ChatMessage[] Messages;
        public ChatUser[] Users;
        public ChatContact[] Contacts;
    }
}
