/*
 * Serializable chat message with sender, recipient and a ChatFont styling record; Sender and
 * ToUser are ChatUser-typed, so they may also hold ChatMyInfo through its XmlInclude.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LorriVex.Chat.WinClient
{
    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatMessage
    {
        public string MessageType;
        public DateTime MessageTime;
        public string MessageText;
        public string MessageHtml;
        public ChatUser Sender;
        public ChatUser ToUser;
        /// <summary>
        /// A null Font is left out of the XML rather than written empty.
        /// </summary>
        public ChatFont Font;
        public bool Whisper;
    }

    [XmlType(Namespace = "http://www.chatvendor.example/namespace/livechat/")]
    public class ChatFont
    {
        public bool Bold;
        public bool Italic;
        public bool Underline;
        public string FontName;
        public string FontColor;
        public string FontSize;
    }
}
