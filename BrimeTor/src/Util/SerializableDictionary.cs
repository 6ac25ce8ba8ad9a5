using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrimeTor.Util
{
    /// <summary>
    /// A dictionary that XmlSerializer can write and read. Each entry is one child element named
    /// after its key, holding the value as text, as in the seal services' Map replies:
    /// &lt;Entry&gt;&lt;respCode&gt;0000&lt;/respCode&gt;&lt;images&gt;...&lt;/images&gt;&lt;/Entry&gt;.
    /// Keys that are not valid XML names are written encoded (XmlConvert) and decoded on reading.
    /// </summary>
    [XmlRoot("Entry")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                string name = XmlConvert.DecodeName(reader.LocalName);
                string text = reader.ReadElementContentAsString();
                TKey key = (TKey)System.Convert.ChangeType(name, typeof(TKey));
                TValue value = (TValue)System.Convert.ChangeType(text, typeof(TValue));
                this[key] = value;
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteElementString(XmlConvert.EncodeLocalName(System.Convert.ToString(pair.Key)),
                    System.Convert.ToString(pair.Value));
            }
        }
    }
}
