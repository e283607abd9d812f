/*
 * Provides SQL for countries, currency denominations, exchange factors and company–country links,
 * plus names of procedures that store them. A country code {0} is quoted, and a company id {0} is
 * bare.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
  public static  class CountryQuery
    {
        /// <summary>
        /// Estatus maps is_active 'S' to 0 and 'N' to 1, and any other value yields NULL.
        /// </summary>
        public static string GetCountry => @"SELECT country_code, CASE is_active WHEN 'S' THEN 0 when 'N' THEN 1 end as Estatus FROM SA_COUNTRY WHERE is_active_deposit='S' AND is_special = 'N'";
        public static string GetCountryDetail => @"SELECT a.denominated_id,b.denomination_name,a.currency_id,a.value,a.object_type AS Tipo_Denominacion FROM SA_CURRENCY_DENOMINATION a INNER JOIN sa_denominated b ON(a.denominated_id=b.denominated_id) WHERE a.COUNTRY_CODE='{0}'";
        /// <summary>
        /// Adds denom_multiply to GetCountryDetail's columns. GetCountryDenom returns the same
        /// columns but keeps only rows with is_Active = 'S'.
        /// </summary>
        public static string GetDenominationDetail => @"SELECT a.denominated_id,b.denomination_name,a.currency_id,a.value,a.object_type AS Tipo_Denominacion,b.denom_multiply FROM SA_CURRENCY_DENOMINATION a INNER JOIN sa_denominated b ON(a.denominated_id=b.denominated_id) WHERE a.COUNTRY_CODE='{0}'";
        public static string GetCountryDenom => "SELECT a.denominated_id,b.denomination_name,a.currency_id,a.value,a.object_type AS Tipo_Denominacion,b.denom_multiply FROM SA_CURRENCY_DENOMINATION a INNER JOIN sa_denominated b ON " +
            "(a.denominated_id=b.denominated_id) WHERE a.COUNTRY_CODE='{0}' and a.is_Active = 'S'";
        /// <summary>
        /// The country is fixed to 'US', with {0} the local currency and {1} the foreign one.
        /// </summary>
        public static string GetFactor => @"SELECT factor_db,factor_cr FROM SA_COUNTRY_FACTOR WHERE country_code='US' AND currency_id_local='{0}' AND currency_id_forn='{1}'";
        /// <summary>
        /// Ordered newest effective_date first, so the first row is the latest factor.
        /// currency_id_local is replaced by its SA_CURRENCY symbol when one exists.
        /// </summary>
        public static string GetFactorConf => @"SELECT factor_db,factor_cr,factor_db_ant,factor_cr_ant,effective_date, ISNULL((SELECT TOP(1) symbol FROM SA_CURRENCY WHERE currency_id = currency_id_local), currency_id_local) as currency_id_local 
                                                                from sa_country_factor latest WHERE country_code = '{0}' AND is_administered = 'S' AND is_active = 'S' ORDER BY effective_date DESC";

        public static string TAddCurrencyDenom => @"TAddCurrencyDenom";

        public static string GetCompanyDetail => @"SELECT * FROM SA_COMPANY WHERE COMPANY_ID={0}";
        public static string TAddCompanyDetail => "TAddCompanyDetail";

        public static string TranPostCountryCompany => @"TranPostCountryCompany";
        public static string TranPostCurrencyDenomination => @"TranPostCurrencyDenomination";

        /// <summary>
        /// Returns every country linked to company {0}. GetCountryCompId takes one, with no ORDER
        /// BY deciding which.
        /// </summary>
        public static string GetCountryComp => "Select country_code from SA_COMPANY_COUNTRY WHERE COMPANY_ID={0}";
        public static string GetCountryCompId => "Select top 1 country_code from SA_COMPANY_COUNTRY WHERE COMPANY_ID={0}";

    }
}
