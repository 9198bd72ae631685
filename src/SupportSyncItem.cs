/*
 * Serializable support sync entry: SyncName and SyncType with customer, operator, own-info,
 * feedback, log, note and command payloads, each omitted from the XML when null.
 */
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportSyncItem
    {
        public int ItemId;
        public string SyncName;
        public string SyncType;
        public SupportCustomer Customer;
        public SupportOperator Operator;
        public SupportMyInfo MyInfo;
        public SupportFeedback Feedback;
        public SupportLog Log;
        public SupportNote Note;
        public ChatCommand Command;
    }
}
