/*
 * Maps enum members to SQLite strings: one overload returns the text of the member's
 * SqliteStringValueAttribute, the other returns the member's plain name.
 */
using System;
using System.Linq;
using System.Reflection;

namespace GarnoVio.Package.SQLite
{
    public static class EnumSqliteExtensions
    {
        public static string SqliteStringValueAttributeToString(this Enum oValue)
        {
            var oType    = oValue.GetType();
            var fieldInfo = oType.GetRuntimeField(oValue.ToString());
            // Only the first attribute is read; a member without one makes the cast yield null, so
            // reading Value throws.
            return (fieldInfo.GetCustomAttributes(typeof(SqliteStringValueAttribute), false).FirstOrDefault() as SqliteStringValueAttribute).Value;
        }

        public static string SqliteStringValueAttributeToString<T>(this Enum oEnum)
        {
            return Enum.GetName(typeof(T), oEnum);
        }
    }
}
