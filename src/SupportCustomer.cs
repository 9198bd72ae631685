/*
 * Defines the serializable support-desk records: customers and sessions sharing
 * SupportCustomerBase, operators with a SupportMyInfo subtype that adds private properties,
 * feedback entries, notes, and the ChatCommand name-plus-arguments record also used by chat sync
 * items. Every type sets the same XML namespace, so its elements match those of the chat and
 * support responses. Each hierarchy declares XmlInclude on its base so derived instances serialize
 * through base-typed fields.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    /// <summary>
    /// Both subclasses are listed so a base-typed value may be serialized as either; the base is
    /// not abstract, so it can also be used directly.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(SupportSession))]
    [XmlInclude(typeof(SupportCustomer))]
    public class SupportCustomerBase
    {
        public Guid CustomerId;
        public int UserId;
        public string DisplayName;
        public DateTime BeginTime;
        public DateTime ActiveTime;
        public string IPAddress;
        public string Culture;
        public string Platform;
        public string Browser;
        public int OperatorId;
        public string OperatorName;
        public int LocationId;
        public ClientXmlNameValueCollection PublicProperties;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportCustomer : SupportCustomerBase
    {
        public string PathAndQuery;
        public string Status;
    }

    /// <summary>
    /// Adds no fields; it differs from SupportCustomerBase only by its XML type name.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportSession : SupportCustomerBase
    {
    }

    /// <summary>
    /// SupportMyInfo is included so the Operators array and SupportSyncItem.Operator can hold it.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(SupportMyInfo))]
    public class SupportOperator
    {
        public int UserId;
        public string DisplayName;
        public bool IsReady;
        public ClientXmlNameValueCollection PublicProperties;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportMyInfo : SupportOperator
    {
        public ClientXmlNameValueCollection PrivateProperties;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportFeedback
    {
        public int FeedbackId;
        public DateTime Time;
        public int UserId;
        public string DisplayName;
        public string Name;
        public string Email;
        public string Title;
        public string Message;
        public int LastReadOperatorId;
        public string LastReadOperatorName;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportNote
    {
        public int NoteId;
        public int OperatorId;
        public string OperatorName;
        public DateTime CreateTime;
        public DateTime UpdateTime;
        public string Title;
        public string Content;
        public string Color;
    }

    /// <summary>
    /// A null Arguments array is omitted, while an empty one is serialized as an empty element.
    /// </summary>
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatCommand
    {
        public string Name;
        public string[] Arguments;
    }
}
