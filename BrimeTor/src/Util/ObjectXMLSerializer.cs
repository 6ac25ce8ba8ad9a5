using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BrimeTor.Util
{
    /// <summary>
    /// Saves and loads objects of type T as XML (XmlSerializer): settings files, the trusted
    /// certificate chain, the error-code table and the Map replies of the seal services.
    /// </summary>
    public class ObjectXMLSerializer<T> where T : class
    {
        public static void Save(T obj, string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                serializer.Serialize(writer, obj);
            }
        }

        public static T Load(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return LoadStream(fs);
            }
        }

        public static T LoadStream(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Reads an XML text. The declaration's encoding (e.g. GBK in the seal services' replies)
        /// is not applied: the text is already decoded.
        /// </summary>
        public static T LoadString(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            using (StringReader sr = new StringReader(xml))
            using (XmlReader reader = XmlReader.Create(sr, settings))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
