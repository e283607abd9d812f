/*
 * Holds two SQL texts: the client extras of company {0}, and a state and country lookup in the
 * company's country.
 */
namespace GarnoVio.SimplitPOS.Query
{
    public class FEQuery
    {
        public FEQuery()
        {
        }

		public static string GetAdicTable=> @"SELECT * FROM Sa_Clie_Adic WHERE Company_Id = {0}";
		/// <summary>
		/// State name and code resolve only when '{1}' is a state of company {0}'s country, else
		/// 'N/A'; country_code then falls back to the company's own.
		/// </summary>
		public static string GetCountryStateAndCity => @"SELECT 'state_name'=ISNULL((SELECT 'state_name'=state_name FROM SA_STATE WHERE country_code=(SELECT TOP 1 country_code FROM SA_COMPANY WHERE company_id={0}) AND state_code='{1}'),'N/A'),
'state_code'=ISNULL((SELECT state_code FROM SA_STATE WHERE country_code=(SELECT TOP 1 country_code FROM SA_COMPANY WHERE company_id={0}) AND state_code='{1}'),'N/A')
,'country_name'=ISNULL((SELECT country_name FROM SA_COUNTRY WHERE country_code=(SELECT TOP 1 country_code FROM SA_COMPANY WHERE company_id={0}) ),'N/A')
,'country_code'=ISNULL((SELECT 'country_code'=country_code FROM SA_STATE WHERE country_code=(SELECT TOP 1 country_code FROM SA_COMPANY WHERE company_id={0}) AND state_code='{1}'),(SELECT TOP 1 country_code FROM SA_COMPANY WHERE company_id={0}))";
	}
}
