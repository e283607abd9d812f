using System.Data.SqlClient;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS {
	// The members of TFuncSP the sale print flow calls (SalesDAL.Printing, SalesDAL.NonFiscalPrint).
	public static partial class TFuncSP {
		/// <summary>
		/// Free-form print data of document sNumeroD on the key's ERP database: its number and its type
		/// (SAFACT.TipoFac of the latest document of that number, read with the number as a parameter;
		/// left empty when the database cannot be read, which the free-form printer reports).
		/// </summary>
		public static SalesModel.FreePrinter GetInfo(string sKey, string sNumeroD) {
			var oInfo = new SalesModel.FreePrinter { sNumeroD = sNumeroD };
			try {
				using (var oCn = new SqlConnection(GetCnx(sKey)))
				using (var oCmd = new SqlCommand("SELECT TOP 1 TipoFac FROM SAFACT WHERE NumeroD = @NumeroD ORDER BY FechaE DESC", oCn)) {
					oCmd.Parameters.AddWithValue("@NumeroD", sNumeroD ?? "");
					oCn.Open();
					oInfo.sTipoFact = oCmd.ExecuteScalar()?.ToString();
				}
			} catch (System.Exception) {
			}
			return oInfo;
		}
		/// <summary>
		/// Group of a payment form id, the part before its first '.' (SIST of SIST.IGTF; the whole id
		/// when it has none, "" for none). sNumeroD is the document the payment belongs to.
		/// </summary>
		public static string GetTipoDocByFpid(string sFpId, string sNumeroD) {
			if (string.IsNullOrEmpty(sFpId))
				return "";
			int nDot = sFpId.IndexOf('.');
			return nDot < 0 ? sFpId : sFpId.Substring(0, nDot);
		}
	}
}
