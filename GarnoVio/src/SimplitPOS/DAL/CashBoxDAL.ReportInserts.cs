/*
 * Builds a batch of report insert statements for a cash box. Each method takes a SQL template from
 * CashBoxQuery, replaces its #name# placeholder tokens with values from the cash box model objects
 * or lists it is given, and appends the result plus a semicolon to the shared SqlAEjecutar string.
 * None of these methods runs SQL, and the field is never cleared here. Statements therefore pile
 * up across calls, in the order the methods are called, until the batch is used.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package.DAL;
using GarnoVio.Package.LINQ;

namespace GarnoVio.SimplitPOS.DAL
{


    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
		// Batch of report statements the Insert_* methods append to, run later as one script.
		private string SqlAEjecutar = "";

		/// <summary>
		/// Doubles every single quote so that a text value can sit inside a quoted SQL literal
		/// without ending it early. For example, O'Neil becomes O''Neil. A null value becomes an
		/// empty string.
		/// </summary>
		private static string SqlText(string value) {
			return (value ?? "").Replace("'", "''");
		}

		public void Insert_IngresoAC(int currencyId, GarnoVio.PelvavexPOS.Model.CashBoxModel.Template idcashboxModel) {
			string query = "";

			// ifNull sums the totals of all instruments in the currency, and the other three sum
			// only the instruments whose reference is A, B or C. For example, rows with A=10, B=5,
			// C=2 and one other row of 3 give ifNull=20, ifNullA=10, ifNullB=5 and ifNullC=2.
			var ifNull = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId).Sum(a => a.total);
			var ifNullA = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId && a.reference == "A").Sum(a => a.total);
			var ifNullB = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId && a.reference == "B").Sum(a => a.total);
			var ifNullC = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId && a.reference == "C").Sum(a => a.total);

			query =  CashBoxQuery.Insert_RPTV2_TotalIngresoAC;
			query = query.Replace("#currencyId#", currencyId.ToString());
			// The number text is written with the invariant culture and commas are stripped, so a
			// host culture's group or decimal comma cannot split the value inside the SQL statement.
			query = query.Replace("#TotalIngreso#", System.Convert.ToString(ifNull, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));

			// When FondoNA is false, the three movement and egreso placeholders are written as a
			// literal 0. TotalIngreso still receives the full sum.
			if (idcashboxModel.FondoNA) {
				 query = query.Replace("#MovCompraVenta#", System.Convert.ToString(ifNullC, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
				 query = query.Replace("#TotalEgreso#", System.Convert.ToString(ifNullA, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
				 query = query.Replace("#TotalEgresoMan#", System.Convert.ToString(ifNullB, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
			} else {
				query = query.Replace("#MovCompraVenta#", "0");
				query = query.Replace("#TotalEgreso#", "0");
				query = query.Replace("#TotalEgresoMan#", "0");
			}
			// The semicolon separates this statement from the next one appended to the same batch.
			SqlAEjecutar += query  +";";
		}

		public void Insert_IngresoMovimientoCajaAC(List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> listCurrencyCashMovement)
		{
			string query = "";
			// Adds one statement per movement, so an empty list adds nothing to the batch.
			foreach (var item in listCurrencyCashMovement) {
				query = CashBoxQuery.Insert_RPTV2_MovimientoCajaIngresoAC;
				query = query.Replace("#currencyId#", item.currencyId.ToString());
				query = query.Replace("#NameBillete#", SqlText(item.name));
				query = query.Replace("#countIngreso#", item.amount.ToString());
				SqlAEjecutar += query + ";";
			}
		}

		/// <summary>
		/// Works like the income version but uses the egreso template. The movement amount still
		/// goes into the #countIngreso# token.
		/// </summary>
		public void Insert_EgresoMovimientoCajaAC(List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> listCurrencyCashMovement) {
			string query = "";
			foreach (var item in listCurrencyCashMovement) {
				query = CashBoxQuery.Insert_RPTV2_MovimientoCajaEgresoAC;
				query = query.Replace("#currencyId#", item.currencyId.ToString());
				query = query.Replace("#NameBillete#", SqlText(item.name));
				query = query.Replace("#countIngreso#", item.amount.ToString());
				SqlAEjecutar += query + ";";
			}
		}

		/// <summary>
		/// The audited amount is written into the #countIngreso# token, next to the denomination's
		/// name, unit value and audited quantity.
		/// </summary>
		public void Insert_DetalleDenomAC(List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetDenominationDetail> listDenominationDetail) {
			string query = "";
			foreach (var item in listDenominationDetail) {
				query = CashBoxQuery.Insert_RPTV2_DetalleDenomAC;
				query = query.Replace("#NameDenom#", SqlText(item.name.ToString()));
				query = query.Replace("#value#", item.value.ToString());
				query = query.Replace("#auditedQuantity#", item.auditedQuantity.ToString());
				query = query.Replace("#countIngreso#", item.auditedAmount.ToString());
				SqlAEjecutar += query + ";";
			}
		}

		public void Insert_FondoINegCDCD(int currencyId, GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated idcashboxModel) {
		}

		public void Insert_FondoEgresoIngresoCD(int currencyId, GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated idcashboxModel, List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> listIngreso, List<GarnoVio.PelvavexPOS.Model.CashBoxModel.ExtractsV2> listEgreso) {
			string query = "";
            // Adds one statement per reference A instrument in the currency.
            var ifNullA = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId && a.reference == "A");

			foreach (var grupoA in ifNullA)
            {
				query =  CashBoxQuery.Insert_RPTV2_FondoEgresoIngresoCD;

                // Every grupoA passed the currencyId filter, so these two cash totals are the same
                // for every row in one call. For example, income amounts of 100 and 50 give
                // amountB=150 on each row.
                var totIngEfec = listIngreso.TWhereIf(b => b.currencyId == grupoA.currencyId).Sum(a => a.amount);
                var totEgreEfec = listEgreso.TWhereIf(b => b.currencyId == grupoA.currencyId).Sum(a => a.amount);

				query = query.Replace("#NameBillete#", SqlText(grupoA.name));
				query = query.Replace("#amountA#", grupoA.amount.ToString());

				query = query.Replace("#amountB#", totIngEfec.ToString());
                query = query.Replace("#amountC#", totEgreEfec.ToString());

				SqlAEjecutar += query + ";";
            }
		}

		public void Insert_ConteoSistemaCD(int currencyId, GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated idcashboxModel, bool CajaCerrada) {

			string query = "";

            // Skips the instrument with that idPayment value and keeps every other instrument in
            // the requested currency.
            var GetPaymentInstrument = idcashboxModel.GetPaymentInstrument.TWhereIf(a => a.currencyId == currencyId && a.idPayment != "CA4895-64C64");
            foreach (var item in GetPaymentInstrument){
                query = CashBoxQuery.Insert_RPTV2_ConteoSistemaCD;

                if (item.idPayment != "CA4895-64C64")
                {

					query = query.Replace("#NameBillete#", SqlText(item.name));
					// The model fields do not match the token names: amount goes to TotalIngreso,
					// auditedAmount to TotalEgreso, saintAmount to countIngreso and difference to
					// TotalEgresoMan.
					query = query.Replace("#TotalIngreso#", System.Convert.ToString(item.amount, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
					query = query.Replace("#TotalEgreso#", System.Convert.ToString(item.auditedAmount, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
					query = query.Replace("#countIngreso#", System.Convert.ToString(item.saintAmount, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
					query = query.Replace("#TotalEgresoMan#", System.Convert.ToString(item.difference, System.Globalization.CultureInfo.InvariantCulture).Replace(",", ""));
					SqlAEjecutar += query + ";";
                }
            }
		}
    }

}
