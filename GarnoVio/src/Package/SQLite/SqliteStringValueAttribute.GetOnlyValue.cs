using System;
using SQLite;

namespace GarnoVio.Package.SQLite
{
    /// <summary>
    /// Holds a fixed text value, such as a file extension, on an enum member.
    /// </summary>
    public class SqliteStringValueAttribute : Attribute //Se crea un atributo personalizado
    {
        public SqliteStringValueAttribute(string value) //Este constructor crea el atributo que contiene el string
        {
            Value = value;
        }
        public string Value { get; }
    }    
}
