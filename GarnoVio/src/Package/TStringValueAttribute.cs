using System;
using System.Linq;
using System.Reflection;

namespace GarnoVio.Package
{
    /// <summary>
    /// Holds a fixed text, such as an error description or a MIME type, on an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class TStringValueAttribute : Attribute
    {
        public TStringValueAttribute(string sValue)
        {
            Value = sValue;
        }
        public string Value { get; }
    }

    public static class TEnumExtensions
    {
        /// <summary>The member's number (an HTTP status, an error code).</summary>
        public static int TInt(this Enum oValue)
        {
            return Convert.ToInt32(oValue);
        }

        /// <summary>The error type's code, as the status keeps it.</summary>
        public static TTypeError CodigoTipoEror(this TTypeError oValue)
        {
            return oValue;
        }

        /// <summary>The member's value as another type (e.g. its byte code).</summary>
        public static T Convertir<T>(this Enum oValue)
        {
            return (T)Convert.ChangeType(oValue, typeof(T));
        }

        /// <summary>
        /// Text of the TStringValue attribute on the member with this value. A value that no member
        /// with the attribute holds (a member without it, or a number cast to the enum) gives its
        /// ToString().
        /// </summary>
        public static string TStringValueAttributeToString(this Enum oValue)
        {
            var oType = oValue.GetType();
            // Looked up by value, so a member that shares its value with another still finds the
            // one that carries the text.
            var oAttr = oType.GetRuntimeFields()
                             .Where(f => f.IsStatic && Equals(f.GetValue(null), oValue))
                             .Select(f => f.GetCustomAttributes(typeof(TStringValueAttribute), false).FirstOrDefault() as TStringValueAttribute)
                             .FirstOrDefault(a => a != null);
            return oAttr != null ? oAttr.Value : oValue.ToString();
        }
    }
}
