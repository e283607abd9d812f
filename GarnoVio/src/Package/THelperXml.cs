/*
 * Converts between XML and JSON with Json.NET, either to a JSON string or on to typed objects and
 * lists, and turns JSON strings or objects back into an XmlDocument. The XML-to-object paths first
 * build JSON through TSerializeXmlToJsonOrDefault, with the root element dropped, then bind that
 * JSON to T. Every public method runs under one of two static locks. Null or empty input gives ""
 * for JSON results and null otherwise, while malformed XML or JSON still throws from the parser.
 */
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Web;
using System.Collections.Generic;
using GarnoVio.Package;

namespace GarnoVio.Package
{
    public static class THelperXml
    {
        /// <summary>
        /// The deserialize paths take this lock and then oLockSerialize inside it, while the
        /// serialize paths never take this one, so the nesting always runs in the same order.
        /// </summary>
        private static readonly object oLockDeserialize = new object();
        private static readonly object oLockSerialize = new object();

        #region Convertor Xml To Json

        public static string TSerializeXmlToJsonOrDefault(this string sXml)
        {
            lock (oLockSerialize)
            {
                if (THelperValidate.TIsNullOrEmpty(sXml))
                {
                    return "";
                }
                else
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(sXml);
                    // The final true drops the root element, so <Root><A>1</A></Root> becomes an
                    // object holding only A.
                    return JsonConvert.SerializeXmlNode(xmlDocument, Newtonsoft.Json.Formatting.Indented, true);
                }
            }
        }

        public static string TSerializeXmlToJsonOrDefault(this XmlDocument oObj)
        {
            lock (oLockSerialize)
            {
                if (THelperValidate.TIsNull(oObj))
                {
                    return "";
                }
                else
                {
                    return JsonConvert.SerializeXmlNode(oObj, Newtonsoft.Json.Formatting.Indented, true);
                }
            }
        }

        public static T TDeserializeObjectXmlToJsonOrDefault<T>(this XmlDocument oObj) where T : class
        {
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNull(oObj))
                {
                    return null;
                }
                else
                {
                    // T is bound to the root's children, not to the root element itself.
                    return  JsonConvert.DeserializeObject<T>(oObj.TSerializeXmlToJsonOrDefault());
                }
            }
        }

        public static T TDeserializeObjectXmlToJsonOrDefault<T>(this string sXml) where T : class
        {
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNullOrEmpty(sXml))
                {
                    return null;
                }
                else
                {
                    return JsonConvert.DeserializeObject<T>(sXml.TSerializeXmlToJsonOrDefault());
                }
            }
        }

        public static List<T> TDeserializeListObjectXmlToJsonOrDefault<T>(this XmlDocument oObj) where T : class
        {
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNull(oObj))
                {
                    return null;
                }
                else
                {
                    // After the root is dropped, the repeated item elements sit under a single
                    // property, so its value is read as the list.
                    return TDeserializeItemsOrDefault<T>(oObj.TSerializeXmlToJsonOrDefault());
                }
            }
        }

        /// <summary>
        /// Example: &lt;Items&gt;&lt;Item/&gt;&lt;Item/&gt;&lt;/Items&gt; gives {"Item":[...]} and
        /// unwraps to a two-element array, so the list has two items. A single &lt;Item&gt; gives
        /// an object, which becomes a one-item list.
        /// </summary>
        private static List<T> TDeserializeItemsOrDefault<T>(string sJson) where T : class
        {
            JToken oToken = JToken.Parse(sJson);
            // Only one level is unwrapped. A root with several different child names stays an
            // object and is bound as a single T.
            if (oToken.Type == JTokenType.Object && ((JObject)oToken).Count == 1)
            {
                oToken = ((JProperty)oToken.First).Value;
            }
            // Both an array and a lone object produce a list, so callers never get a bare T.
            return oToken.Type == JTokenType.Array ? oToken.ToObject<List<T>>() : new List<T> { oToken.ToObject<T>() };
        }

        public static List<T> TDeserializeListObjectXmlToJsonOrDefault<T>(this string sXml) where T : class
        {
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNullOrEmpty(sXml))
                {
                    return null;
                }
                else
                {
                    return TDeserializeItemsOrDefault<T>(sXml.TSerializeXmlToJsonOrDefault());
                }
            }
        }

        #endregion

        #region Conversor Json To Xml

        /// <summary>
        /// Convierte un string (Json) a un tipo XmlDocument con la raiz personalizada 
        /// </summary>
        public static XmlDocument TDeserializeObjectJsonToXmlOrDefault(this string sJson, string sRoot = "")
        {
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNullOrEmpty(sJson))
                {
                    return null;
                }
                else
                {
                    if (THelperValidate.TIsNullOrEmpty(sRoot))
                    {
                        // Without a root name, Json.NET needs a JSON object with exactly one
                        // property to use as the root element, and other shapes throw.
                        return JsonConvert.DeserializeXmlNode(sJson);
                    }
                    else
                    {
                        // sRoot becomes the wrapping element, so JSON with several top-level
                        // properties can still be converted.
                        return JsonConvert.DeserializeXmlNode(sJson, sRoot);
                    }
                }
            }
        }

        /// <summary>
        /// Convierte un objeto a un XMLDocument con la raiz personalizada
        /// </summary>
        public static XmlDocument TDeserializeObjectJsonToXmlOrDefault(this object oObj, string sRoot = "")
        {
            // A string receiver binds to the string overload above, because it is the more
            // specific one, so this path only sees non-string objects.
            lock (oLockDeserialize)
            {
                if (THelperValidate.TIsNull(oObj))
                {
                    return null;
                }
                else
                {
                    if (THelperValidate.TIsNullOrEmpty(sRoot))
                    {
                        // The text returned by TSerializeObjectOrDefault is parsed here as JSON,
                        // so it carries the same single-root rule as the string overload.
                        return JsonConvert.DeserializeXmlNode(oObj.TSerializeObjectOrDefault());
                    }
                    else
                    {
                        return JsonConvert.DeserializeXmlNode(oObj.TSerializeObjectOrDefault(), sRoot);
                    }
                }
            }
        }

        #endregion
    }
}
