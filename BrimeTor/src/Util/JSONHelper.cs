/*
 * Wraps Newtonsoft.Json behind static helpers. Both SerializeObject overloads drop null members
 * and add X509CertificateJsonConverter, and the one-argument overload also lets serialization go
 * on past errors raised inside BouncyCastle objects. Deserializing to an object or a list uses
 * default settings, while the anonymous-type path adds the certificate converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace BrimeTor.Util
{
    public class JsonHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SerializeObject(object o)
        {
            // Output is indented and null members are dropped, so an object whose properties are
            // all null comes out as {}.
            JsonSerializerSettings activityLogSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                // BouncyCastle 2's objects (a time-stamp token) have members that throw (BigInteger.IntValueExact past an int) or loop: left out
                Error = (sender, e) => e.ErrorContext.Handled = e.CurrentObject?.GetType().Namespace.StartsWith("Org.BouncyCastle") == true,
                Converters = { new X509CertificateJsonConverter() }
            };

            string json = JsonConvert.SerializeObject(o, Formatting.Indented, activityLogSettings);
            return json;
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="o"></param>
        /// <param name="format">序列化格式</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SerializeObject(object o, Formatting format)
        {
            // These settings match the one-argument overload except for the error handler, so an
            // exception from any member, BouncyCastle ones included, reaches the caller.
            JsonSerializerSettings activityLogSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new X509CertificateJsonConverter() }
            };

            string json = JsonConvert.SerializeObject(o, format, activityLogSettings);
            return json;
        }

        /// <summary>
        /// Json转为单个实体类对象【推荐】
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            // This is a bare serializer with no certificate converter. The as-cast returns null
            // rather than throwing when the result is not a T.
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            T t = o as T;
            return t;
        }

        /// <summary>
        /// 反序列化json格式List数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> DeserializeJsonToList<T>(string json) where T : class
        {
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            // The top level of the JSON is expected to be an array, and T decides how each entry
            // is built.
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(List<T>));
            List<T> list = o as List<T>;
            return list;
        }

        /// <summary>
        /// 反序列化匿名类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <param name="anonymousTypeObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DeserializeAnonymousType<T>(string json, T anonymousTypeObject)
        {
            // The sample object only supplies the type T, and its values are not carried into the
            // result.
            T t = JsonConvert.DeserializeAnonymousType(json, anonymousTypeObject, new JsonSerializerSettings { Converters = { new X509CertificateJsonConverter() } });

            return t;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void test(string resp)
        {
            JObject joe = (JObject)JsonConvert.DeserializeObject(resp);
            string tmpVer = joe["TmpVer"].ToString();
            string emTpl = joe["emTpl"].ToString();
        }
    }
}
