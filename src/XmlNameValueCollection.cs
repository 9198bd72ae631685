/*
 * Serializes a string name/value collection as the attributes of one XML element and reads it
 * back. Keys become attribute names, so Encode escapes any key that is empty, starts with a digit,
 * or holds characters other than letters and digits up to 0xFF, and Decode reverses this on read.
 * The static constructor fills the digit lookup table that Decode62 relies on.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.Web.Services;

namespace LorriVex.Chat.WinClient
{
    [Serializable]
    public class XmlNameValueCollection : NameValueCollection, IXmlSerializable
    {
        /// <summary>
        /// Digit alphabet where position is the digit value, so 'A' is 0, 'a' is 26 and '0' is 52.
        /// </summary>
        private static string Code62Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static Hashtable htchars;
        /// <summary>
        /// Builds the reverse map from each alphabet character to its digit value.
        /// </summary>
        static XmlNameValueCollection()
        {
            //use Hashtable to save the a-Z A-Z 0-9 's index infomation;
            htchars = new Hashtable();
            for (int i = 0; i < Code62Chars.Length; i++)
            {
                htchars.Add(Code62Chars[i], i);
            }
        }

        #region Private Function
        /// <summary>
        /// Characters above 0xFF are never simple even when they are letters, so they always get
        /// escaped.
        /// </summary>
        private static bool IsSimpleChar(char c)
        {
            if (c > 0xFF) return false;
            return char.IsLetterOrDigit(c);
        }

        /// <summary>
        /// Reads three base-62 digits starting at index, most significant first, and returns the
        /// character with that code.
        /// </summary>
        private static char Decode62(string str, int index)
        {
            int ireal = 0;
            int icode1 = (int)htchars[str[index]];
            ireal = icode1 * 62 * 62;

            int icode2 = (int)htchars[str[index + 1]];
            ireal += icode2 * 62;

            int icode3 = (int)htchars[str[index + 2]];
            ireal += icode3;

            return (char)(ireal);
        }
        /// <summary>
        /// An empty key becomes a lone underscore, which Decode maps back to the empty string.
        /// </summary>
        private static string Encode(string name)
        {
            if (name.Length == 0)
                return "_";
            bool needencode = false;
            if (char.IsDigit(name[0]))
            {
                needencode = true;
            }
            else
            {
                foreach (char c in name)
                {
                    if (!IsSimpleChar(c))
                    {
                        needencode = true;
                        break;
                    }
                }
            }
            // Because '_' is not simple, any name containing it is escaped, so Decode can treat
            // every '_' as the start of an escape.
            if (!needencode)
            {
                return name;
            }
            int index;
            StringBuilder sb = new StringBuilder();
            int code;
            int len = name.Length;
            for (index = 0; index < len; index++)
            {
                char c = name[index];
                // Only a digit in first position is escaped; later digits pass through.
                if (IsSimpleChar(c) &&
                    !(index == 0 && char.IsDigit(c)))
                {
                    sb.Append(c);
                    continue;
                }
                sb.Append('_');

                // Three digits cover every char because 62^3 is 238328; a space (32) gives low 32,
                // middle 0 and high 0, so it becomes "_AAg".
                code = c;
                int low = code % 62;
                // highpart is the multiple of 62*62 = 3844 in code, and high the top digit;
                // middle is the middle digit.
                int highpart = code - (code % (62 * 62));
                int middle = ((code - highpart) - low) / 62;
                int high = highpart / (62 * 62);

                sb.Append(Code62Chars[high]);
                sb.Append(Code62Chars[middle]);
                sb.Append(Code62Chars[low]);
            }
            return sb.ToString();
        }
        private static string Decode(string name)
        {
            if (name == "_") return "";
            if (name.IndexOf('_') == -1)
            {
                return name;
            }

            StringBuilder sb = new StringBuilder();
            int index;
            int len = name.Length;
            char c;
            for (index = 0; index < len; index++)
            {
                c = name[index];
                if (c != '_')
                {
                    sb.Append(c);
                }
                else
                {

                    // Each escape spans four characters, so adding 3 here plus the loop increment
                    // moves past all of them.
                    sb.Append(Decode62(name, index + 1));
                    index = index + 3;
                    continue;
                }
            }
            return sb.ToString();
        }
        #endregion

        #region IXmlSerializable implement
        /// <summary>
        /// Describes the type as a single named, empty complex type, compiled without a validation
        /// handler.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            System.Xml.Schema.XmlSchema schema = new System.Xml.Schema.XmlSchema();
            schema.Id = "ClientXmlNameValueCollection";

            System.Xml.Schema.XmlSchemaComplexType cpType = new System.Xml.Schema.XmlSchemaComplexType();
            cpType.Name = "XmlNameValueCollection";

            schema.Items.Add(cpType);
            schema.Compile(null);
            return schema;
        }
        /// <summary>
        /// Each key with a non-null value becomes one attribute on the element the caller has
        /// already opened.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            string value;
            foreach (string key in this.Keys)
            {
                value = this[key];

                if (value != null)
                    writer.WriteAttributeString(Encode(key), value);
            }
        }
        /// <summary>
        /// Each attribute value replaces any entry under its decoded key; the final Read advances
        /// the reader beyond this element's attributes.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            while (reader.MoveToNextAttribute())
            {
                this[Decode(reader.Name)] = reader.Value;
            }
            reader.Read();
        }
        #endregion
    }
}
