/*
 * Converts between XML and JSON with Json.NET and maps either into objects. XmlToJson produces
 * indented JSON that keeps the root element as its top-level property; FromXml deserializes that
 * into T, and ListFromXml passes it to the private ListFromJson, which extracts the repeated
 * children under the root. JsonToXml goes the other way. Inputs that IsEmpty reports empty give ""
 * or null, and _asyncXmlLockObj is taken before _asyncXmlLockObj3 whenever both are held.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace App.Data
{
    internal static class XmlJsonExtensions
    {
        private static readonly object _asyncXmlLockObj = new object();
        private static readonly object _asyncXmlLockObj3 = new object();

        /// <summary>
        /// Xml字符转成json字符
        /// </summary>
        public static string XmlToJson(this string strXml)
        {
            lock (_asyncXmlLockObj3)
            {
                if (strXml.IsEmpty())
                {
                    return "";
                }
                var doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities the input
                // refers to.
                doc.XmlResolver = null;
                doc.LoadXml(strXml);
                // Passing false for omitRootObject keeps the root name as the outer property, e.g.
                // <items><item/></items> gives {"items":{"item":null}}; ListFromJson below depends
                // on that wrapper.
                return JsonConvert.SerializeXmlNode(doc, Newtonsoft.Json.Formatting.Indented, false);
            }
        }

        /// <summary>
        /// Xml转成json字符
        /// </summary>
        public static string XmlToJson(this XmlDocument strXml)
        {
            lock (_asyncXmlLockObj3)
            {
                if (strXml.IsEmpty())
                {
                    return "";
                }
                return JsonConvert.SerializeXmlNode(strXml, Newtonsoft.Json.Formatting.Indented, false);
            }
        }

        /// <summary>
        /// Xml的json字符转成Class
        /// </summary>
        public static T FromXml<T>(this XmlDocument strXml) where T : class
        {
            lock (_asyncXmlLockObj)
            {
                if (strXml.IsEmpty())
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<T>(strXml.XmlToJson());
            }
        }

        /// <summary>
        /// Xml的json字符转成Class
        /// </summary>
        public static T FromXml<T>(this string strJson) where T : class
        {
            lock (_asyncXmlLockObj)
            {
                if (strJson.IsEmpty())
                {
                    return null;
                }
                // Despite the parameter name, the string must be XML text, since it goes through
                // XmlToJson first.
                return JsonConvert.DeserializeObject<T>(strJson.XmlToJson());
            }
        }

        /// <summary>
        /// Xml的json字符转成集合对象
        /// </summary>
        public static System.Collections.Generic.List<T> ListFromXml<T>(this XmlDocument strXml) where T : class
        {
            lock (_asyncXmlLockObj)
            {
                if (strXml.IsEmpty())
                {
                    return null;
                }
                // This unqualified call binds to the private ListFromJson(string) of this class,
                // not to the JsonExtensions extension of the same name.
                return ListFromJson<T>(strXml.XmlToJson());
            }
        }

        /// <summary>
        /// Xml的json字符转成集合对象
        /// </summary>
        public static System.Collections.Generic.List<T> ListFromXml<T>(this string strJson) where T : class
        {
            lock (_asyncXmlLockObj)
            {
                if (strJson.IsEmpty())
                {
                    return null;
                }
                return ListFromJson<T>(strJson.XmlToJson());
            }
        }

        /// <summary>
        /// Reads the items under the root element of the root-wrapped JSON from XmlToJson.
        /// A single child element gives a one-item list.
        /// </summary>
        private static System.Collections.Generic.List<T> ListFromJson<T>(string json) where T : class
        {
            JToken node = null;
            // Properties starting with "?", such as the "?xml" entry from an XML declaration, are
            // skipped; if several others remain, the last one wins.
            foreach (var p in JObject.Parse(json).Properties())
            {
                if (!p.Name.StartsWith("?"))
                {
                    node = p.Value;
                }
            }
            // Descends into the root's single child name: {"items":{"item":[{..},{..}]}} yields an
            // array of two, {"items":{"item":{..}}} one object. A root with several different
            // child names keeps Count above one, so the whole root is read as one T.
            if (node is JObject wrapper && wrapper.Count == 1)
            {
                node = wrapper.First.First;
            }
            if (node is JArray array)
            {
                return array.ToObject<System.Collections.Generic.List<T>>();
            }
            var list = new System.Collections.Generic.List<T>();
            // An empty root element serializes to null, and no usable property leaves node null;
            // both give an empty list.
            if (node != null && node.Type != JTokenType.Null)
            {
                list.Add(node.ToObject<T>());
            }
            return list;
        }

        /// <summary>
        /// 根据Class的json字符 创建xmldoc
        /// </summary>
        public static XmlDocument JsonToXml(this string strJson, string decodeName = "")
        {
            lock (_asyncXmlLockObj)
            {
                if (strJson.IsEmpty())
                {
                    return null;
                }
                if (!decodeName.IsEmpty())
                {
                    // With decodeName, Json.NET wraps the content in a root element of that name,
                    // so JSON with several top-level properties becomes valid XML; without it, the
                    // JSON must supply a single root property.
                    return JsonConvert.DeserializeXmlNode(strJson, decodeName);
                }
                else
                {
                    return JsonConvert.DeserializeXmlNode(strJson);
                }
            }
        }

        /// <summary>
        /// 根据Class对象 创建xmldoc
        /// </summary>
        public static XmlDocument JsonToXml(this object entity, string decodeName = "")
        {
            lock (_asyncXmlLockObj)
            {
                if (entity.IsEmpty())
                {
                    return null;
                }
                if (!decodeName.IsEmpty())
                {
                    return JsonConvert.DeserializeXmlNode(entity.ToJson(), decodeName);
                }
                else
                {
                    // Serializing through ToJson first means null properties are dropped and dates
                    // use ToJson's default format in the resulting elements.
                    return JsonConvert.DeserializeXmlNode(entity.ToJson());
                }
            }
        }
    }
}
