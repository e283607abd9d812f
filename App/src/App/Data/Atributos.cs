/*
 * Two attributes for annotating any code element, with repeated and inherited use allowed: one
 * holds author metadata strings and the other holds a single descriptive value. Both only store
 * text and have no other behavior.
 */
using System;

namespace App.Data {
    #region COMENTARIOS

    /// <summary>
    /// Atributo de Comentarios.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    sealed internal class AuthorInfoAttribute : Attribute {
        /// <summary>
        /// Each field stays null until its constructor or property sets it.
        /// </summary>
        string _sAutor;
        string _sFecha;
        string _sEmail;
        string _sTelefono;
        string _sSinopsis;
        string _sVersion;

        // Default Constructor
        public AuthorInfoAttribute() { }

        // Constructor
        public AuthorInfoAttribute
            (
                string sAutor
                , string sFecha = ""
                , string sSinopsis = ""
            ) {
            Autor = sAutor;
            Fecha = sFecha;
            Sinopsis = sSinopsis;
        }

        // Constructor
        public AuthorInfoAttribute
            (
                string sAutor
                , string sSinopsis = ""
            ) {
            // A call with exactly two strings binds here, not to the three-parameter constructor,
            // because C# prefers the overload that needs no default values; the second string
            // therefore becomes Sinopsis, not Fecha.
            Autor = sAutor;
            Sinopsis = sSinopsis;
        }

        // Propiedad Autor
        public string Autor {
            get { return _sAutor; }
            set { _sAutor = value; }
        }

        // Propiedad Fecha
        public string Fecha {
            get { return _sFecha; }
            set { _sFecha = value; }
        }

        // Propiedad Email
        public string Email {
            // Email, Telefono and Version have no constructor parameter, so an attribute usage
            // sets them only as named arguments.
            get { return _sEmail; }
            set { _sEmail = value; }
        }

        // Propiedad Telefono
        public string Telefono {
            get { return _sTelefono; }
            set { _sTelefono = value; }
        }

        // Propiedad Sinopsis
        public string Sinopsis {
            get { return _sSinopsis; }
            set { _sSinopsis = value; }
        }

        // Propiedad Version
        public string Version {
            get { return _sVersion; }
            set { _sVersion = value; }
        }

        ~AuthorInfoAttribute() { }
    }
    #endregion

    #region ARGUMENTOS
    /// <summary>
    /// Atributo de Argumentos.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    internal class DescriptionAttribute : Attribute {
        /// <summary>
        /// Protected so that subclasses can assign the value that the read-only Value property
        /// returns.
        /// </summary>
        protected string _sValue;

        /// <summary>
        /// With this constructor, Value returns null.
        /// </summary>
        public DescriptionAttribute() { }

        public DescriptionAttribute(string sValue) { _sValue = sValue; }

        public string Value {
            get { return _sValue; }
        }

        ~DescriptionAttribute() { }
    }
    #endregion
}
