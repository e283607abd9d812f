/*
 * Lists active companies with location names, a print host name and a country abbreviation.
 * AddFilter narrows that list to one company.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    public static class ConfigEmpreQuery
    {
        public static string GetEmpresas => @"SELECT a.company_id,a.contributor_name,a.contributor_rif,a.client_type,a.contributor_address,a.tax_payer_type,a.mac_address,
(select top 1 pc_name from SA_TFHKACONFIGFILE where company_id=a.company_id)as address_print,c.country_name,b.state_name,d.city_name,
'country'=(select top 1 abrev from SA_COUNTRY where country_code=(select top 1 country_code from SA_COMPANY_CORREC where company_id=a.company_id))
FROM SA_COMPANY a, SA_STATE b,SA_COUNTRY c,SA_CITY d WHERE b.state_code=a.state_code and b.country_code=a.country_code and c.country_code=a.country_code and d.state_code=a.state_code and d.country_code=a.country_code and d.city_code=a.city_code and a.is_active='S'
";
        /// <summary>
        /// Starts with a space and uses alias a, so it only works when appended to GetEmpresas,
        /// continuing that query's WHERE clause with company id {0}.
        /// </summary>
        public static string AddFilter => @" and a.company_id={0}";

    }
}
