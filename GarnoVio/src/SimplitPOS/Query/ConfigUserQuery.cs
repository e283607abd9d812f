/*
 * Holds procedure names for inserting and updating users, plus two SA_USER lookups.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    public class ConfigUserQuery
    {
        public ConfigUserQuery()
        {
        }

		public static string Tran_Insert_ConfigUser=> @"Tran_Insert_ConfigUser";
		/// <summary>
		/// Takes the user first and the company second, while GetInfoUser takes them in the
		/// opposite order.
		/// </summary>
		public static string Select_ConfigUser => @"Select * from Sa_User Where user_id = '{0}' and company_id = {1}";
		public static string Tran_Update_ConfigUser => @"Tran_Update_ConfigUser";
		public static string GetInfoUser => @"SELECT * FROM SA_USER WHERE COMPANY_ID={0} AND USER_ID='{1}'";
	}
}
