/*
 * Serializable support log entry with customer and operator ids and names, message text and three
 * generic string fields Info1 to Info3; the int fields read as zero when absent.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class SupportLog
    {
        public int LogId;
        public DateTime Time;
        public string LogType;
        public int CustomerUserId;
        public string CustomerName;
        public int OperatorId;
        public string OperatorName;
        public string Message;
        public string Info1;
        public string Info2;
        public string Info3;
    }
}
