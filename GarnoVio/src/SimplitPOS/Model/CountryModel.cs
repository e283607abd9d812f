/*
 * Defines the request and response shapes for countries, offices and currency denominations as
 * classes nested in CountryModel, so callers name them as CountryModel.GetCountry and so on
 * without creating a CountryModel. The Key classes carry an id with a key string, the Get classes
 * describe answers, and the Post classes describe what is sent. GetCountryDetail and
 * PostCompanyDetail each embed a list of GetDenominationDetail, which point back to a country
 * through idCountry. None of the classes holds logic or shared state, and none validates its
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Modelo del Pais
    /// </summary>
    public class CountryModel
    {
        /// <summary>
        /// Empty constructor; none of the nested classes depends on an outer instance.
        /// </summary>
        public CountryModel()
        { }
        
        #region GetCountryKey

        /// <summary>
        /// The class name ends in a lowercase k, unlike its region label, so it is referenced as
        /// CountryModel.GetCountrykey.
        /// </summary>
        public class GetCountrykey {
            public int id { get; set; }
            public string key { get; set; }
            public bool active { get; set; }
        } // End Get Country Key

        #endregion

        #region GetCountry

        /// <summary>
        /// Respuesta de la Solicitud de lista de paises
        /// </summary>
        public class GetCountry
        {
            public int id { get; set; }
            public string name { get; set; }
            public string nomen { get; set; }
            public bool active { get; set; }
        } // End GetCountry Class

        #endregion

        #region GetCountryDetail

        /// <summary>
        /// Respuesta de la Solicitud de Detalle de pais
        /// </summary>
        public class GetCountryDetail
        {
            public int id { get; set; }
            public string currency { get; set; }
            /// <summary>
            /// Nothing in the class ties multiCurrency to secondIdCurrency, secondCurrency or
            /// factor; they can be set whatever the flag holds.
            /// </summary>
            public bool multiCurrency { get; set; }
            public int secondIdCurrency { get; set; }
            public string secondCurrency { get; set; }
            public decimal factor { get; set; }
            /// <summary>
            /// Public field rather than a property, created as an empty list, so a new instance can
            /// Add denominations at once; it is null only if null is assigned.
            /// </summary>
            public List<GetDenominationDetail> DenominationDetail = new List<GetDenominationDetail>();
            /// <summary>
            /// Hours are plain strings here, whereas PostCountry and GetCompanyDetail hold them as
            /// DateTime, so moving values between these shapes needs a conversion.
            /// </summary>
            public string initialHour { get; set; }
            public string finalHour { get; set; }
        } // End GetCountryDetail Class

        #endregion

        #region AddCountry

        /// <summary>
        /// Respuesta de la Solicitud de Detalle de pais
        /// </summary>
        public class AddCountry
        {
            public string jsonCountry { get { return ""; } }
        } // End AddCountry Class

        #endregion

        #region PostCountry

        public class PostCountry
        {
            public int id { get; set; }
            public int idCountry { get; set; }
            public string name { get; set; }
            public decimal value { get; set; }
            public bool active { get; set; }
            public string bOffice { get; set; }
            /// <summary>
            /// Only initialHour is nullable: it can stay null, while finalHour falls back to
            /// DateTime.MinValue when never set.
            /// </summary>
            public DateTime? initialHour { get; set; }
            public DateTime finalHour { get; set; }
        } // End PostCountry Class

        #endregion

        #region GetDenominationDetailKey

        public class GetDenominationDetailKey
        {
            public int id { get; set; }
            /// <summary>
            /// idCountry ties a denomination key to the country it belongs to.
            /// </summary>
            public int idCountry { get; set; }
            public bool active { get; set; }
            public string key { get; set; }
        } // End GetDenominationDetailKey Class

        #endregion

        #region AddDenomination

        /// <summary>
        /// Respuesta de la Solicitud de Detalle de pais
        /// </summary>
        public class AddDenomination
        {
            public string jsonDenomination { get { return ""; } }
        } // End AddDenomination Class

        #endregion

        #region GetCompanyDetailKey

        /// <summary>
        /// Modelo de Datos de oficinas para Solicitar los paises
        /// </summary>
        public class GetCompanyDetailkey
        {
            public int id { get; set; }
            public string key { get; set; }
            public string bOffice { get; set; }
            /// <summary>
            /// Unset DateTime properties hold DateTime.MinValue, not null.
            /// </summary>
            public DateTime upDate { get; set; }
            public DateTime regDate { get; set; }
        } // End GetCompanyDetailKey Class

        #endregion

        #region GetCompanyDetail

        /// <summary>
        /// Respuesta de la Solicitud de Detalle de pais y oficina
        /// </summary>
        public class GetCompanyDetail
        {
            public int id { get; set; }
            public int idCountry { get; set; }
            public string bOffice { get; set; }
            public DateTime initialHour { get; set; }
            public DateTime finalHour { get; set; }
            public DateTime upDate { get; set; }
            public DateTime regDate { get; set; }
        } // End GetCompanyDetail Class

        #endregion

        #region PostCompanyDetail

        public class PostCompanyDetail
        {
            public int id { get; set; }
            public int idCountry { get; set; }
            public string currency { get; set; }
            public bool multiCurrency { get; set; }
            public int secondIdCurrency { get; set; }
            public string secondCurrency { get; set; }
            /// <summary>
            /// factor is text here but decimal in GetCountryDetail and GetCountryComp; parsing it
            /// back depends on culture, for example "1,5" versus "1.5".
            /// </summary>
            public string factor { get; set; }
            public string bOffice { get; set; }
            public bool active { get; set; }
            public DateTime initialHour { get; set; }
            public DateTime finalHour { get; set; }
            /// <summary>
            /// Starts empty, like the list in GetCountryDetail, so denominations can be added
            /// without a null check.
            /// </summary>
            public List<GetDenominationDetail> DenominationDetail = new List<GetDenominationDetail>();
        } // End PostCompanyDetail Class

        #endregion

        #region Denomination

        public class GetDenominationDetail
        {
            public int id { get; set; }
            public int idCountry { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Decimal keeps base-10 amounts such as 0.05 exact, which a double would not.
            /// </summary>
            public decimal value { get; set; }
            public bool active { get; set; }
        }

        #endregion

        #region GetCountryComp

        public class GetCountryComp
        {
            public int id { get; set; }
            public string nomen { get; set; }
            public string key { get; set; }
            public decimal factor { get; set; }
            public bool multi { get; set; }
            /// <summary>
            /// id2, nomen2 and currency2 mirror id, nomen and currency; no code here requires them
            /// to be filled only when multi is true.
            /// </summary>
            public int id2 { get; set; }
            public string nomen2 { get; set; }
            public string currency { get; set; }
            public string currency2 { get; set; }
        } // End GetCountryComp Class

        #endregion
    }
}
