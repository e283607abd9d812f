/*
 * Gathers SQL for terminal setup: validating and reading Ta_SPConfig entries, checking an app
 * code/seed pair, listing fiscal correlatives and reading company details. Every member is static,
 * so no instance is needed.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
	public class ConfigSpQuery
	{
		public ConfigSpQuery()
		{
		}
		/// <summary>
		/// {0} is passed bare, and {1}–{3} are quoted.
		/// </summary>
		public static string validate_TaSPConfigSP => @"Exec Sp_Tran_ValidateTaSPConfigSP {0},'{1}','{2}','{3}'";

		public static string Tran_Insert_ConfigSp => @"Tran_Insert_ConfigSp";
		/// <summary>
		/// {0} is the company and {1} the terminal id, which is compared as text.
		/// </summary>
		public static string Select_ConfigSp => @"Select * from Ta_SPConfig Where company_id={0} and terminal_id = '{1}' ";
		public static string GetCountryCompany => @"Select top 1 country_code from sa_company where company_id={0}";
		/// <summary>
		/// cant is the number of matches, and 0 means the code/seed pair is not registered.
		/// </summary>
		public static string ExistApp => @"Select count(1) as cant from TaSPUpdateDownloadApp Where Code='{0}' and Seed = '{1}'";
		public static string Tran_InsertCorrel => @"Tran_InsertCorrel";
		/// <summary>
		/// The first half selects active correlatives with no machine, where null counts as blank.
		/// The second selects those whose machine equals {1}. UNION ALL keeps duplicates, so with a
		/// blank {1} every first-half row appears twice.
		/// </summary>
		public static string getvaluesCorrel => @"SELECT [dbo].[InitCap](FISCAL_TYPE) As FISCAL_TYPE,convert(varchar(10),A.Correl) as Correl,correl_id  FROM SA_CORRELATIVETYPE A  WHERE  A.COMPANY_ID={0} and a.is_active='S' and isnull(a.machine_id,'')='' 
                                    UNION ALL 
                                    SELECT [dbo].[InitCap](FISCAL_TYPE) As FISCAL_TYPE,convert(varchar(10),A.Correl) as Correl,correl_id   FROM SA_CORRELATIVETYPE A  WHERE  A.COMPANY_ID={0} and a.is_active='S' and isnull(a.machine_id,'')='{1}'";
		/// <summary>
		/// For each SA_DOCCORRELATIVETYPE row of company {0}, returns its type's fiscal name and
		/// the correlative of the row with the same CORRE_TYPE_ID and DOC_ID.
		/// </summary>
		public static string GetValuesCorrelColombia => @"SELECT (SELECT [dbo].[InitCap](FISCAL_TYPE) FROM SA_CORRELATIVETYPE WHERE CORRE_TYPE_ID=E.CORRE_TYPE_ID)As FISCAL_TYPE,E.CORRE_TYPE_ID,'correl'=convert(varchar(10),(SELECT D.CORREL FROM SA_DOCCORRELATIVETYPE D WHERE D.CORRE_TYPE_ID=E.CORRE_TYPE_ID AND D.DOC_ID=E.DOC_ID)) FROM SA_DOCCORRELATIVETYPE E WHERE E.COMPANY_ID={0}";
		/// <summary>
		/// afiliate_id falls back to 1 when it is null.
		/// </summary>
		public static string GetCompanyDetail => @"SELECT company_id,contributor_name,country_code,country_index,state_code,state_index,city_code,tax_payer_type,inscription,percent_tax,printing_correlative,
                                                client_type,contributor_rif,unique_taxpayer_reg,company_opening_date,ledger_number,certificate_no,contributor_address,branch_office,phone_1,phone_2
                                                ,phone_3,phone_4,cellular_phone_1,cellular_phone_2,cellular_phone_3,cellular_phone_4,warning_days,lasting_days,nex_payment,is_active,afiliate,isnull(afiliate_id,1) as 'afiliate_id',created_by,creation_date,modified_by,modification_date,mac_address,correl,contibutor_type,tpv_country,modulo_alcohol from sa_company where company_id={0}";
		public static string CreateSaClieAdic => @"EXEC [Sp_InsertSaClieAdic] {0}";

	}
}
