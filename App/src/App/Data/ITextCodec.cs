/*
 * Declares a text contract that joins string encoding, escaping, quoting, trimming and sanitizing
 * with object serialization and generic parsing into one or many reference-type objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace App.Data
{
    interface ITextCodec
    {
        string Prefix { get; set; }
        string Encode(string text);
        string Decode(string text);
        string Serialize(object value);
        string Escape(string input);
        string Unescape(string input);
        string Describe(object value);
        string Trim(string text);
        string Format(object value);
        string Normalize(string text);
        string ToText(object value);
        string Sanitize(string text);
        string Quote(string text);
        /// <summary>
        /// Both flags default to true, so callers may pass text alone.
        /// </summary>
        T ParseOne<T>(string text,bool firstFlag=true, bool secondFlag = true) where T:class;
        List<T> ParseMany<T>(string text, bool firstFlag = true, bool secondFlag = true) where T:class;
    }
}
