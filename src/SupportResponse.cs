/*
 * Defines the result types of support calls: a SupportResponse carrying status text, with
 * subclasses for sync items, a wait position and full connection state. Unlike ChatResponse it has
 * no cookie field. XmlInclude on the base lets a SupportResponse-typed value deserialize as any
 * listed subclass.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    [XmlInclude(typeof(SupportWaitResponse))]
    [XmlInclude(typeof(SupportSyncResponse))]
    [XmlInclude(typeof(SupportConnectionResponse))]
    public class SupportResponse
    {
        public string Status;
        public string StatusMessage;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportSyncResponse : SupportResponse
    {
        public SupportSyncItem[] Items;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportWaitResponse : SupportResponse
    {
        /// <summary>
        /// Position and LocationId are ints, so they are always written, as zero when unset.
        /// </summary>
        public int Position;
        public int LocationId;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportConnectionResponse : SupportResponse
    {
        public DateTime ServerTime;
        public SupportMyInfo MyInfo;
        public SupportOperator[] Operators;
        public SupportCustomer[] Customers;
        public SupportFeedback[] Feedbacks;
        public SupportNote[] Notes;
    }
}
