/*
 * Client-side subclass of XmlNameValueCollection that adds no behavior beyond the inherited
 * attribute serialization.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Web;

namespace LorriVex.Chat.WinClient
{
    [Serializable]
    public class ClientXmlNameValueCollection : XmlNameValueCollection
    {
        public ClientXmlNameValueCollection() : base()
        {
        }
    }       
}
