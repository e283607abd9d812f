/*
 * Handles the follow-up steps of a sale: replaying pending merchant settlements, reprinting a
 * delayed invoice, and posting loyalty advancements. Merchant work is dispatched by type from the
 * sale's merchant history. The delayed invoice is read from the spooler's SQLite store and marked
 * once it prints. Loyalty posting first runs a templated SQL Server statement, then hands a
 * PostAdvac to AdvacementDAL. Every query is built by replacing placeholders in a template, with
 * free text passed through EscapeSqlText, and every outcome is returned as a status DTO rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using GarnoVio.Package.SQLite;
using GarnoVio.Package;
using GarnoVio.Project.BLL;
using GarnoVio.Package.DTO;
using GarnoVio.Project;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.SimplitPOS.Controllers;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Spooler.DTO;
using GarnoVio.Project.Model;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Replays the merchant history for data.uniqueSpId in order and stops at the first handler
        /// that fails. If the history lookup returns a non-zero status, the loop is skipped and the
        /// method returns OK with nothing done.
        /// </summary>
        private TInfoEstatus_DTO TAlt_1(string  connectionString,string sessionId,Sales data)
        {
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            result.OK();
            try
            {
                // This one connection string is passed by ref to every handler, so whatever a
                // handler leaves in it is what the next merchant receives.
                string cnxSP = TFuncSP.GetCnx(connectionString);
                (int status, string msg, List<TMerchant_Model> Merchants) resultD = THelperApp.TGetMerchantHistoricBySale(data.uniqueSpId);
                if (resultD.status == 0)
                    foreach (var item in resultD.Merchants)
                    {
                        // The result is reset for each item, so a merchant that is skipped or has
                        // an unhandled type counts as success.
                        result.OK();
                        // A merchant already flagged as done in both StatusIF and StatusSQL is not
                        // processed again.
                        if (item.StatusIF && item.StatusSQL) continue;
                        if (item.Type == (int)TMerchantType.GiftCard)
                            result = TAlt_3_GiftCard(item, ref data, ref cnxSP);
                        else if (item.Type == (int)TMerchantType.AmazonPay)
                            result = TA_A_LLoadAmazon(item, ref data, ref cnxSP);

                        // The first failed handler ends the loop, and its result becomes the
                        // method's result.
                        if (!result.IsOK) break;
                    }
            }
            catch (Exception ex)
            {
                // The error type is the Desconocido merchant value, converted through byte into
                // TTypeError.
                result.InternalServerError(ex.Message, (TTypeError)(byte)TMerchantType.Desconocido);

            }
            return result;
        }

        /// <summary>
        /// Dado un retryId, permite reimprimir la factura despues de un proceso de retardo.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private TInfoEstatus_DTO TAlt_4(string connectionString, Sales data)
        {
            var dalLite = new TDBMSQLite();
            var result = new TInfoEstatus_DTO();
            try
            {

                // The retry id and the sale type both become quoted text in the SQLite query, so
                // both are escaped.
                string sql = TFuncSP.SelBillRetried;
                sql = sql.Replace("{RETRY_ID}", EscapeSqlText(data.retryId));
                sql = sql.Replace("{USER_SALES}", EscapeSqlText(data.retrySaleType));


                // The rows come from the spooler's SQLite database (THelperSpooler._sBD), not from
                // the SQL Server connection passed in.
                var lstB = dalLite.GetList<TblRetryFact>(THelperSpooler._sBD, sql);

                if (dalLite.Error == 0)
                {
                    // Only the first matching row is used. When no row matches, the result is
                    // returned as it was constructed, with no error set.
                    if (lstB.Count > 0)
                    {
                        // The stored Json is the complete print payload, and its Key identifies
                        // the print job.
                        PrintJson printSplit = THelperJson.TDeserializeObjectOrDefault<PrintJson>(lstB[0].Json);
                        using (var publicSpooler = new TPublic())
                        {
                            // The key is sent both plain and encrypted, and the trailing 0 is
                            // passed through unchanged to TPublic.Print.
                            TInfoEstatus_DTO resGrabar = publicSpooler.Print(printSplit.Key, THelper_Encrypt_Compress.TEncrypt(printSplit.Key), printSplit, 0);
                            if (resGrabar.IsOK)
                            {
                                string sqlUp = TFuncSP.UpdBillRetried;
                                sqlUp = sqlUp.Replace("{RETRY_ID}", EscapeSqlText(data.retryId));
                                sqlUp = sqlUp.Replace("{USER_SALES}", EscapeSqlText(data.retrySaleType));

                                // The row is updated only after a successful print. The success
                                // message reports the invoice number taken from the deserialized
                                // payload.
                                int resLite = dalLite.ExecuteTran(THelperSpooler._sBD, sqlUp);
                                result.OK($"El número de factura asociado a la transacción retardada es {printSplit.Fact.NumeroD}.");
                            }
                            else
                            {
                                result.InternalServerError("Error al procesar imprimir el Json invoice."
                                    , TTypeError.InternalDB);
                            }
                        }
                    }

                }
                else
                {
                    // This branch covers only a failed SQLite read; an empty result set does not
                    // reach it.
                    result.InternalServerError("Error al procesar el Json invoice.", TTypeError.InternalDB);
                }

            }
            catch (Exception ex)
            {
                result.InternalServerError(ex, TTypeError.InternalDB);
            }
            finally
            {
                dalLite = null;
            }

            return result;
        }

        /// <summary>
        /// Posts a loyalty advancement for the whole sale. The amount is cancelE + cancelT, so 10
        /// and 5.5 give 15.5. The document is the pipe-joined string
        /// FINANCING|Mensaje|LOYALTY|idLoyalty| and always ends with a pipe.
        /// </summary>
        private TInfo_Anonymous_DTO TAlt_5_Loyalty(string connectionString, Sales data, string idLoyalty, string languageISO = "ES", string description = "Pedido")
        {
            string sql = SalesQuery.TranIpaVtaBegin;
            StringBuilder sb = new StringBuilder();
            string cnxSP = TFuncSP.GetCnx(connectionString);
            var response = new TInfo_Anonymous_DTO();

            try
            {
                AdvacementDAL advacementDAL = new AdvacementDAL(connectionString);

                PostAdvac postAdvac = new PostAdvac()
                {
                    saleId = idLoyalty,
                    salesType = data.salesType,
                    amount = data.cancelE + data.cancelT,
                    netAmount = data.cancelE + data.cancelT,
                    asocAmount = data.totalAmount,
                    cancelA = data.cancelA,
                    cancelE = data.cancelE,
                    cancelT = data.cancelT,
                    clientId = data.clientId,
                    userId = data.userId,
                    operId = data.operationId,
                    document = $"{FINANCING}|{Mensaje}|{LOYALTY}|{idLoyalty}|",
                    seller = data.sellerId,
                    detPayAdv = new List<DetItPagAdv>(),
                };

                // The sale's payment lines are serialized to JSON and read back as DetItPagAdv,
                // which maps fields with matching names. With no payment lines, the list stays
                // empty.
                if (!THelperValidate.TIsNullOrEmpty(data.detItPag))
                    postAdvac.detPayAdv = (List<DetItPagAdv>)THelperJson.TDeserializeListObjectOrDefault<DetItPagAdv>(THelperJson.TSerializeObjectOrDefault(data.detItPag));

                sql = SalesQuery.PostAdvcIpavta;

                // The product, client and operation-type placeholders take fixed constants, so
                // this statement always records a points-only operation against the generic
                // product.
                sql = sql.Replace("{PRODID}", Constantes.LOGICO_ACTIVO);
                sql = sql.Replace("{BOFFICEID}", EscapeSqlText(data.bOffice));
                sql = sql.Replace("{SALESTYPE}", EscapeSqlText(data.salesType));
                sql = sql.Replace("{SALEID}", EscapeSqlText(idLoyalty));
                sql = sql.Replace("{CLIENTID}", Constantes.Producto_Generico);
                sql = sql.Replace("{OPERTYPE}", Constantes.OPERTYPE_SOLO_PUNTOS);

                // Invariant culture keeps the decimal separator a dot (15.5 rather than 15,5)
                // whatever the server locale is.
                sql = sql.Replace("{AMOUNT}", postAdvac.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sql = sql.Replace("{NETAMOUNT}", postAdvac.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));

                sql = sql.Replace("{FLAGTEST}", Constantes.LOGICO_ACTIVO);
                // The date is written with the time first, then day/month/year, with milliseconds
                // included.
                sql = sql.Replace("{DATE}", $"{data.dateE.ToString("HH:mm:ss.fff dd/MM/yyyy")}");
                sql = sql.Replace("{COUNTRYID}", EscapeSqlText(data.nomenCountry));
                sql = sql.Replace("{MONEYID}", LanguageCode.SpanishISO);



                // Success is read from the inherited IsOK flag after the call, not from the
                // returned count.
                int resultado = Tran_Exec_SqlServer(cnxSP, sql);
                if (IsOK)
                {
                    // The advancement is posted with EXPLICIT_COMMIT and waited on synchronously
                    // through .Result. It is posted only when the SQL Server step reported OK.
                    response = advacementDAL.PostAdvacement(postAdvac, languageISO, EXPLICIT_COMMIT).Result;
                }
                else
                {
                    // On failure, the inherited Mensaje carries the error text into the response.
                    response.InternalServerError_EN(Mensaje);
                }
            }
            catch (Exception e)
            {
                response.InternalServerError_EN(e.Message);
            }

            return response;
        }

        /// <summary>
        /// Per-payment variant of TAlt_5_Loyalty. Here amount comes from payItem.amount while
        /// netAmount is still cancelE + cancelT, and the payment detail is copied from detItPagO
        /// instead of detItPag.
        /// </summary>
        private TInfo_Anonymous_DTO TAlt_5_LoyaltyItem(string connectionString, DetItPag payItem, Sales data, string idLoyalty, string languageISO = "ES", string description = "Pedido")
        {
            string sql = SalesQuery.TranIpaVtaBegin;
            StringBuilder sb = new StringBuilder();
            string cnxSP = TFuncSP.GetCnx(connectionString);
            var response = new TInfo_Anonymous_DTO();

            try
            {
                AdvacementDAL advacementDAL = new AdvacementDAL(connectionString);

                PostAdvac postAdvac = new PostAdvac()
                {
                    saleId = idLoyalty,
                    salesType = data.salesType,
                    amount = payItem.amount,
                    netAmount = data.cancelE + data.cancelT,
                    asocAmount = data.totalAmount,
                    cancelA = data.cancelA,
                    cancelE = data.cancelE,
                    cancelT = data.cancelT,
                    clientId = data.clientId,
                    userId = data.userId,
                    operId = data.operationId,
                    seller = data.sellerId,
                    document = $"{FINANCING}|{Mensaje}|{LOYALTY}|{idLoyalty}|",
                    detPayAdv = new List<DetItPagAdv>(),
                };

                if (!THelperValidate.TIsNullOrEmpty(data.detItPagO))
                    postAdvac.detPayAdv = (List<DetItPagAdv>)THelperJson.TDeserializeListObjectOrDefault<DetItPagAdv>(THelperJson.TSerializeObjectOrDefault(data.detItPagO));

                // The amount text is formatted once and used for both {AMOUNT} and {NETAMOUNT}.
                string amountText = postAdvac.amount.ToString(System.Globalization.CultureInfo.InvariantCulture);

                sql = SalesQuery.PostAdvcIpavta
                    .Replace("{PRODID}", Constantes.LOGICO_ACTIVO)
                    .Replace("{BOFFICEID}", EscapeSqlText(data.bOffice))
                    .Replace("{SALESTYPE}", EscapeSqlText(data.salesType))
                    .Replace("{SALEID}", EscapeSqlText(idLoyalty))
                    .Replace("{CLIENTID}", Constantes.Producto_Generico)
                    .Replace("{OPERTYPE}", Constantes.OPERTYPE_SOLO_PUNTOS)
                    .Replace("{AMOUNT}", amountText)
                    .Replace("{NETAMOUNT}", amountText)
                    .Replace("{FLAGTEST}", Constantes.LOGICO_ACTIVO)
                    .Replace("{DATE}", data.dateE.ToString("HH:mm:ss.fff dd/MM/yyyy"))
                    .Replace("{COUNTRYID}", EscapeSqlText(data.nomenCountry))
                    .Replace("{MONEYID}", LanguageCode.SpanishISO);

                int resultado = Tran_Exec_SqlServer(cnxSP, sql);
                if (IsOK)
                    response = advacementDAL.PostAdvacement(postAdvac, languageISO, EXPLICIT_COMMIT).Result;
                else
                    response.InternalServerError_EN(Mensaje);
            }
            catch (Exception e)
            {
                response.InternalServerError_EN(e.Message);
            }

            return response;
        }

        /// <summary>
        /// Doubles every single quote, so a'b becomes a''b and stays inside a quoted SQL literal. A
        /// null input returns null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
