/*
 * JSON helpers built on Newtonsoft.Json that serialize objects and read JSON back into typed
 * objects, anonymous shapes or lists. Null or empty input gives null or default instead of calling
 * the serializer. The object overloads convert one type into another by serializing with
 * TSerializeObjectOrDefault and deserializing the resulting text. All deserializers share one of
 * two locks, and serialization has its own, so calls within each group run one at a time across
 * threads.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GarnoVio.Package
{
    public static class THelperJson
    {
        /// <summary>
        /// Held during serialization; the two deserializer locks below are separate, so a
        /// serialization can run alongside a deserialization.
        /// </summary>
        private static readonly object lockerTHelperJson_TSerializeObjectOrDefault = new object();
        private static readonly object lockerTHelperJson_TDeserializeObjectOrDefault = new object();
        private static readonly object lockerTHelperJson_TDeserializeListObjectOrDefault = new object();

        /// <summary>
        /// Dates are written with sFormatDate, so the default drops fractional seconds and
        /// time-zone offset. Nulls and default values are still written as properties.
        /// </summary>
        public static string TSerializeObjectOrDefault(this object oObj, string sFormatDate = "yyyy-MM-dd HH:mm:ss")
        {
            lock (lockerTHelperJson_TSerializeObjectOrDefault)
            {
                return THelperValidate.TIsNull(oObj) ? null : JsonConvert.SerializeObject(oObj, Formatting.None, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Include,
                    DateFormatString = sFormatDate,
                    DefaultValueHandling = DefaultValueHandling.Include,
                    StringEscapeHandling = StringEscapeHandling.Default
                });
            }
        }
        /// <summary>Settings that write property names in camelCase (stations sent to the front end).</summary>
        public static readonly JsonSerializerSettings JsonCamelCase = new JsonSerializerSettings()
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
        };
        /// <summary>Returns null for a null object; written with the given settings.</summary>
        public static string TSerializeObjectOrDefault(this object oObj, JsonSerializerSettings oSettings)
        {
            lock (lockerTHelperJson_TSerializeObjectOrDefault)
            {
                return THelperValidate.TIsNull(oObj) ? null : JsonConvert.SerializeObject(oObj, Formatting.None, oSettings);
            }
        }
        /// <summary>
        /// Non-extension wrappers over the OrDefault methods with their default settings.
        /// </summary>
        public static string TSerializeObject(object oObj) { return TSerializeObjectOrDefault(oObj); }
        public static T TDeserializeObject<T>(string sJson) where T : class { return TDeserializeObjectOrDefault<T>(sJson); }
        public static T TDeserializeObjectOrDefault<T>(this string sJson) where T : class
        {
            lock (lockerTHelperJson_TDeserializeObjectOrDefault)
            {
                return THelperValidate.TIsNullOrEmpty(sJson) ? null : JsonConvert.DeserializeObject<T>(sJson);
            }
        }
        /// <summary>
        /// objAnonymous supplies only its type, which is the shape the JSON is read into; its
        /// values are not used.
        /// </summary>
        public static T TDeserializeObjectAnonymousOrDefault<T>(this string sJson, T objAnonymous)
        {
            lock (lockerTHelperJson_TDeserializeObjectOrDefault)
            {
                return THelperValidate.TIsNullOrEmpty(sJson) ? default(T) : JsonConvert.DeserializeAnonymousType(sJson, objAnonymous);
            }
        }
        /// <summary>
        /// The object is serialized with the default date format before being read back, so dates
        /// lose fractions and offsets in this conversion.
        /// </summary>
        public static T TDeserializeObjectAnonymousOrDefault<T>(this object oObj, T objAnonymous, bool bIsUnicoReg = false)
        {
            lock (lockerTHelperJson_TDeserializeObjectOrDefault)
            {
                // With bIsUnicoReg, the outer '[' and ']' of a serialized array are removed, so a
                // one-element array is read as its single object.
                return bIsUnicoReg ?
                    THelperValidate.TIsNull(oObj) ? default(T) : JsonConvert.DeserializeAnonymousType(TStripOuterBrackets(oObj.TSerializeObjectOrDefault()), objAnonymous) :
                    THelperValidate.TIsNull(oObj) ? default(T) : JsonConvert.DeserializeAnonymousType(oObj.TSerializeObjectOrDefault(), objAnonymous);
            }
        }
        /// <summary>
        /// Converts oObj into T by serializing it and reading the text back, so only matching JSON
        /// property names carry over. With bIsUnicoReg, a one-element list becomes a single T.
        /// </summary>
        public static T TDeserializeObjectOrDefault<T>(this object oObj, bool bIsUnicoReg = false) where T : class
        {
            lock (lockerTHelperJson_TDeserializeObjectOrDefault)
            {
                return bIsUnicoReg ?
                    THelperValidate.TIsNull(oObj) ? null : JsonConvert.DeserializeObject<T>(TStripOuterBrackets(oObj.TSerializeObjectOrDefault())) :
                    THelperValidate.TIsNull(oObj) ? null : JsonConvert.DeserializeObject<T>(oObj.TSerializeObjectOrDefault());
            }
        }
        private static string TStripOuterBrackets(string sJson)
        {
            // "[{\"a\":1}]" becomes "{\"a\":1}"; text not wrapped in brackets, or shorter than two
            // characters, comes back unchanged.
            return sJson.Length > 1 && sJson[0] == '[' && sJson[sJson.Length - 1] == ']' ? sJson.Substring(1, sJson.Length - 2) : sJson;
        }
        public static List<T> TDeserializeListObjectOrDefault<T>(this string sJson) where T : class
        {
            lock (lockerTHelperJson_TDeserializeListObjectOrDefault)
            {
                // Expects a JSON array, since the target type is List<T>.
                return THelperValidate.TIsNullOrEmpty(sJson) ? null : JsonConvert.DeserializeObject<List<T>>(sJson);
            }
        }
        public static List<T> TDeserializeConvertListObjectOrDefault<T>(this string sJson) where T : class
        {
            lock (lockerTHelperJson_TDeserializeListObjectOrDefault)
            {
                // A single object is wrapped so it reads as a one-element list: "{\"a\":1}"
                // becomes "[{\"a\":1}]". Only the first character is checked.
                if (!THelperValidate.TIsNullOrEmpty(sJson) && sJson.Substring(0, 1).ToString() != "[") sJson = "[" + sJson + "]";

                return !THelperValidate.TIsNullOrEmpty(sJson) ? JsonConvert.DeserializeObject<List<T>>(sJson) : null;
            }
        }
        public static List<T> TDeserializeListObjectOrDefault<T>(this object oObj) where T : class
        {
            lock (lockerTHelperJson_TDeserializeListObjectOrDefault)
            {
                // Round-trips oObj through JSON to build a List<T>, so oObj must serialize to an
                // array.
                return THelperValidate.TIsNull(oObj) ? null : JsonConvert.DeserializeObject<List<T>>(oObj.TSerializeObjectOrDefault());
            }
        }
    }
}
