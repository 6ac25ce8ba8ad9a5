// Stand-in for the serialization .NET Framework's X509Certificate carries (ISerializable, which Json.NET
// uses): a certificate is written as {"RawData": base64 of its DER} and read back from that form.
// Mono throws PlatformNotSupportedException in both directions, so JsonHelper's JSON with a certificate
// in it (TrustWebPdfUtil.SetStampHttp's {SealList, Cert}, read back by the stamp service's SetStampList)
// fails there without this converter. The wire form is the one .NET Framework writes.
using System;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrimeTor.Util
{
    public class X509CertificateJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(X509Certificate).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("RawData");
            writer.WriteValue(Convert.ToBase64String(((X509Certificate)value).GetRawCertData()));
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JToken raw = JObject.Load(reader)["RawData"];
            byte[] data = raw == null || raw.Type == JTokenType.Null ? null : Convert.FromBase64String((string)raw);
            if (data == null)
            {
                return null;
            }
            return objectType == typeof(X509Certificate) ? new X509Certificate(data) : new X509Certificate2(data);
        }
    }
}
