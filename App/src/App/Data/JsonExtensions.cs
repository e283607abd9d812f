/*
 * Converts objects to and from JSON text with Json.NET through extension methods, returning "" or
 * null when IsEmpty reports the input empty. Each group of methods takes its own lock, so calls in
 * one group run one at a time across threads. The object overloads of FromJson and ListFromJson
 * serialize through ToJson first, taking its lock while still holding their own, then read the
 * text back as T or List<T>.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace App.Data
{
    internal static class JsonExtensions
    {
        /// <summary>
        /// Lock 1 guards FromJson, lock 2 the ListFromJson variants and lock 3 ToJson; in this file
        /// lock 3 is only ever taken inside lock 1 or 2.
        /// </summary>
        private static readonly object _asyncJsonLockObj1 = new object();
        private static readonly object _asyncJsonLockObj2 = new object();
        private static readonly object _asyncJsonLockObj3 = new object();

        /// <summary>
        /// Class 转成json字符
        /// </summary>
        public static string ToJson(this object entity, string dateTimeFormat = "yyyy-MM-dd HH:mm:ss")
        {
            lock (_asyncJsonLockObj3)
            {
                if (entity.IsEmpty())
                {
                    return "";
                }
                // Null-valued properties are left out, default values are kept, and DateTime
                // values use dateTimeFormat, 24-hour by default.
                return JsonConvert.SerializeObject(entity, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DateFormatString = dateTimeFormat, DefaultValueHandling = DefaultValueHandling.Include, StringEscapeHandling = StringEscapeHandling.Default });
            }
        }

        /// <summary>
        /// 根据json字符创建实例
        /// </summary>
        public static T FromJson<T>(this string strJson) where T : class
        {
            lock (_asyncJsonLockObj1)
            {
                if (strJson.IsEmpty())
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<T>(strJson);
            }
        }

        /// <summary>
        /// 转成Class
        /// </summary>
        public static T FromJson<T>(this object entity, bool dateTimeMinFix = false) where T : class
        {
            lock (_asyncJsonLockObj1)
            {
                if (!dateTimeMinFix)
                {
                    if (entity.IsEmpty())
                    {
                        return null;
                    }
                    // The round trip through JSON text maps any object onto T by matching property
                    // names, such as an anonymous object with the same members.
                    return JsonConvert.DeserializeObject<T>(entity.ToJson());
                }
                else
                {
                    if (entity.IsEmpty())
                    {
                        return null;
                    }
                    // Every '[' and ']' character is removed before parsing, so a one-element
                    // array such as [{"Id":1}] becomes {"Id":1} and reads as a single T.
                    return JsonConvert.DeserializeObject<T>(entity.ToJson().Replace("[", "").Replace("]", ""));
                }
            }
        }

        /// <summary>
        /// 创建实例集合
        /// </summary>
        public static List<T> ListFromJson<T>(this string strJson) where T : class
        {
            lock (_asyncJsonLockObj2)
            {
                if (strJson.IsEmpty())
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<List<T>>(strJson);
            }
        }

        /// <summary>
        /// 创建实例集合
        /// </summary>
        public static List<T> ListFromJsonWrapped<T>(this string strJson) where T : class
        {
            lock (_asyncJsonLockObj2)
            {
                // A bare object is wrapped so it parses as a list: {"Id":1} becomes [{"Id":1}],
                // while text already starting with '[' is left as is.
                if (!strJson.IsEmpty() && strJson.Substring(0, 1).ToString() != "[")
                {
                    strJson = "[" + strJson + "]";
                }
                if (strJson.IsEmpty())
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<List<T>>(strJson);
            }
        }

        /// <summary>
        /// 创建实例集合
        /// </summary>
        public static List<T> ListFromJson<T>(this object entity) where T : class
        {
            lock (_asyncJsonLockObj2)
            {
                if (entity.IsEmpty())
                {
                    return null;
                }
                // The entity must serialize to a JSON array for this to produce a list.
                return JsonConvert.DeserializeObject<List<T>>(entity.ToJson());
            }
        }
    }
}
