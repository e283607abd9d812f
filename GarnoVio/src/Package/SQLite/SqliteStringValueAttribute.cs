/*
 * Attaches a string to an enum member or any other target, which the enum extension reads through
 * Value, taking the first when several are applied. The parameterless constructor leaves Value
 * null.
 */
using System;

namespace GarnoVio.Package.SQLite
{
    [AttributeUsage(System.AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class SqliteStringValueAttribute : Attribute
    {
        private string _sValue;

        public SqliteStringValueAttribute()
        {

        }
        public SqliteStringValueAttribute(string sValue)
        {
            _sValue = sValue;
        }

        public string Value
        {
            get { return _sValue; }
        }

        ~SqliteStringValueAttribute()
        {

        }

    }

}
