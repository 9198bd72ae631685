/*
 * Defines the chat identity hierarchy used in user lists, contacts and message senders: an
 * abstract base holding shared fields and three serializable subclasses, joined by XmlInclude so
 * XmlSerializer accepts any subtype wherever a base type is declared.
 */
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    /// <summary>
    /// Being abstract, ChatIdentity cannot be created on reading, so its XML must name a concrete
    /// subtype.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(ChatUser))]
    [XmlInclude(typeof(ChatMyInfo))]
    [XmlInclude(typeof(ChatContact))]
    public abstract class ChatIdentity
    {
        public string DisplayName;
        public int UserId;
        public string OnlineStatus;
        public string Software;
        public bool IsOperator;
        public ClientXmlNameValueCollection PublicProperties;
    }

    /// <summary>
    /// ChatMyInfo is listed here too, so ChatUser-typed fields such as ChatMessage.Sender can carry
    /// it.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(ChatMyInfo))]
    public class ChatUser : ChatIdentity
    {
        public bool IsAdmin;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatContact : ChatIdentity
    {
        public string RelationType;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatMyInfo : ChatUser
    {
        public ClientXmlNameValueCollection PrivateProperties;
    }
}
