/*
 * Prints an advance-payment summary ticket for a client on the non-fiscal printer. AdvancePay
 * builds a SQL query from placeholder templates, filling values through EscapeSqlLiteral, and
 * loads the balances with Get_DataSet_SqlServer. It then formats the ticket and prints it nCopia
 * times through PrintNoFiscal. The result is returned as a TInfoEstatus_DTO.
 */
using System;
using System.Data;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;

namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        public TInfoEstatus_DTO AdvancePay(GarnoVio.PerSimplitPos.Model.PostAdvac obj, string sKey, int nCopia = 2, string lang = "ES")
        {
            // The culture stays set on the calling thread after return, and it governs every
            // ToString("N2") and Convert.ToDecimal below.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ES-VE");
            string Query = "";
            string sTicket = "";
            TInfoEstatus_DTO BInfoEstatus_DTO = new TInfoEstatus_DTO();
            string sCnx = GarnoVio.SimplitPOS.TFuncSP.GetCnx(sKey);
            if (object.ReferenceEquals(obj, null))
            {
                BInfoEstatus_DTO.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.GenericException("UF"), TTypeError.GenericException, "");
            }
            else
            {
                DataSet ds;
                decimal d;
                // Without a saleId only the client placeholder is filled; with one, the
                // per-document query also receives seller, sale type, back office and amount.
                if (THelperValidate.TIsNullOrEmpty(obj.saleId))
                {
                    Query = GarnoVio.SimplitPOS.Query.AdvacementQuery.GetRptAdvance;
                    Query = Query.Replace("@CLIENT_ID", EscapeSqlLiteral(obj.clientId));
                }
                else
                {
                    Query = GarnoVio.SimplitPOS.Query.AdvacementQuery.GetRptAdvanceForDoc;
                    Query = Query.Replace("@SELLER_ID", EscapeSqlLiteral(obj.seller));
                    Query = Query.Replace("@CLIENT_ID", EscapeSqlLiteral(obj.clientId));
                    Query = Query.Replace("@SALE_ID", EscapeSqlLiteral(obj.saleId));
                    Query = Query.Replace("@SALES_TYPE", EscapeSqlLiteral(obj.salesType));
                    Query = Query.Replace("@CASH_BOFFICE", GarnoVio.SimplitPOS.TFuncSP.GetBoffice(sKey));
                    d = obj.amount;
                    // The amount is written into the query with a comma as decimal separator, so
                    // 12.5 becomes "12,5".
                    Query = Query.Replace("@DITAV_AMOUNT", d.ToString().Replace(".", ","));
                }
                ds = base.Get_DataSet_SqlServer(sCnx, Query);
                // When the query fails or returns no data, the freshly created DTO is returned
                // unchanged and nothing is printed.
                if (base.IsOK)
                {
                    if (!THelperValidate.TIsNullOrEmptyDataSet(ds))
                    {
                        string sClientName = ds.Tables[0].Rows[0]["CLIENT_NAME"].ToString();
                        decimal d1 = Convert.ToDecimal(ds.Tables[0].Rows[0]["CLIENT_BALANCE"]);
                        // Row 0 of both result tables is read, so the query text must return at
                        // least two tables that each hold a row.
                        decimal d2 = Convert.ToDecimal(ds.Tables[1].Rows[0]["CLIENT_BALANCE"]);
                        sTicket = $"{CompleteSpace(29, '=')}\r\n";
                        sTicket = sTicket + $"{CompleteSpace(10, '-')}Resumen de Anticipo{CompleteSpace(10, '-')}\r\n";
                        sTicket = sTicket + $"{CompleteSpace(29, '-')}\r\n";
                        if (!THelperValidate.TIsNullOrEmpty(obj.saleId))
                        {
                            sTicket = sTicket + $"Transaccion:     {obj.saleId}\r\n";
                        }
                        sTicket = sTicket + $"Cliente:       {obj.clientId}\r\n";
                        sTicket = sTicket + $"Nombre:        {sClientName}\r\n";
                        sTicket = sTicket + $"Vendedor:      {obj.seller}\r\n";
                        sTicket = sTicket + $"{CompleteSpace(29, '-')}\r\n";
                        sTicket = sTicket + $"Monto del Anticipo:      {CompleteSpace_40V2(11 + obj.amount.ToString("N2").Length, '0')}{obj.amount.ToString("N2")}\r\n";
                        // Saldo is the previous balance minus the advance: with d1 = 500 and
                        // amount = 120 it prints 380,00.
                        sTicket = sTicket + $"Saldo:                    {CompleteSpace_40V2(11 + (Convert.ToDecimal(d1) - Convert.ToDecimal(obj.amount)).ToString("N2").Length, '0')}{(Convert.ToDecimal(d1) - Convert.ToDecimal(obj.amount)).ToString("N2")}\r\n";
                        sTicket = sTicket + $"Saldo anterior:         {CompleteSpace_40V2(11 + d1.ToString("N2").Length, '0')}{d1.ToString("N2")}\r\n";
                        if (!THelperValidate.TIsNullOrEmpty(obj.saleId))
                        {
                            // Nuevo Saldo is the second table's balance minus the first's: with d2
                            // = 620 and d1 = 500 it prints 120,00.
                            sTicket = sTicket + $"Nuevo Saldo:              {CompleteSpace_40V2(11 + (Convert.ToDecimal(d2) - Convert.ToDecimal(d1)).ToString("N2").Length, '0')}{(Convert.ToDecimal(d2) - Convert.ToDecimal(d1)).ToString("N2")}\r\n";
                        }
                        // Each copy overwrites the status; a throwing print leaves the previous
                        // value, and nCopia of 0 prints nothing and keeps the initial DTO. The 1.5
                        // s pause follows every copy, including the last.
                        for (int i = 0; i < nCopia; i++)
                        {
                            try
                            {
                                BInfoEstatus_DTO = this.PrintNoFiscal(sTicket);
                            }
                            catch (Exception)
                            {
                            }
                            Thread.Sleep(1500);
                        }
                        // Only the status left by the last print that returned decides the
                        // outcome.
                        if (BInfoEstatus_DTO.IsOK)
                        {
                            BInfoEstatus_DTO.OK(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang));
                        }
                        else
                        {
                            BInfoEstatus_DTO.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang), TTypeError.NoShowMessage, "");
                        }
                    }
                }
            }
            return BInfoEstatus_DTO;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. A null value
        /// stays null, and String.Replace with null then removes the placeholder.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
