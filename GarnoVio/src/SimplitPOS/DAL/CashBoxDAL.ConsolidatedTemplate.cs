/*
 * Builds the consolidated cash-box template for one date and back office, either by restoring a
 * stored consolidation or by assembling one from encrypted cash-box rows. The restore path
 * decrypts a single stored payload. The build path runs one multi-result query and decrypts its
 * header, denomination and detail tables group by group through CipherServices, parsing them with
 * the private helpers. Totals and lists are collected inside the lambdas and written into the DTO
 * afterwards, so the order of the three blocks matters for baseCash. Both paths then attach manual
 * extracts, manual income and currency symbols.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.LINQ;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Data;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using App.Data;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Errors are reported through DTO.Info rather than thrown, so callers must check Info
        /// before trusting Data.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated> TemplateConsolidated(string sKey, string iDate, string boffice, bool isExpress, string lang = "ES")
        {
            // Sets the thread to the es-VE culture before any parsing or formatting, so
            // culture-sensitive conversions follow its rules; the setting stays on the thread
            // after the method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            OK();
            var DTO = new TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated>();
            List<CashBoxEncrypt> cashBoxEncrypts = new List<CashBoxEncrypt>();
            List<CashBoxDenomEncrypt> cashBoxDenomEncrypts = new List<CashBoxDenomEncrypt>();
            List<CashBoxDetEncryptV2> cashBoxDetEncrypts = new List<CashBoxDetEncryptV2>();
            GetSaintValues getSaintValues = new GetSaintValues();
            List<GetDenominationDetailC> denominationDetail = new List<GetDenominationDetailC>();
            List<GetPaymentInstrumentC> paymentInstrument = new List<GetPaymentInstrumentC>();
            string sOrigin = "";
            // These accumulators are filled inside the TForEach lambdas below and copied into
            // DTO.Data only after all three result sets are handled.
            decimal totalBalance = 0;
            decimal exchangeRate = 0;
            decimal amount = 0;
            decimal auditedAmount = 0;
            decimal baseCash = 0;
            try
            {
                string sqlCashBoxCons = CashBoxQuery.GetTaSpCashBoxCons;
                // The date replaces the placeholder as text rather than being bound as a
                // parameter, hence the escaping.
                sqlCashBoxCons = sqlCashBoxCons.Replace(C.REP_IDATE, EscapeSqlValue(iDate));
                string cnx = TFuncSP.GetCnx(sKey);
                // The two flags come out as true and false from the constants 1 and 0.
                var doubleCheckConsolidated = Get_List_SqlServer<CashBoxCons>(cnx, sqlCashBoxCons, P_ConfigFile.cd_Linux != 0, P_ConfigFile.cd_Logger != 0);
                // A non-empty result means a consolidation for this date is already stored; only
                // its first row is used and the full query below is skipped.
                if (doubleCheckConsolidated.Count > 0)
                {
                    // The stored key is decrypted into the whole template, and its denominations
                    // are then sorted by amount, largest first, matching the build path.
                    DTO.Data = THelperJson.TDeserializeObjectOrDefault<TemplateConsolidated>(THelper_Encrypt_Compress.TDecrypting(doubleCheckConsolidated[0].key));
                    DTO.Data.denominationDetail = DTO.Data.denominationDetail.OrderByDescending(item => item.amount).ToList();
                    DTO.Data.id = doubleCheckConsolidated[0].id;
                }
                else
                {
                    string sql = CashBoxQuery.GetCashBoxCons;
                    sql = sql.Replace(C.REP_IDATE, EscapeSqlValue(iDate));
                    sql = sql.Replace(C.REP_ID_BOFFICE, EscapeSqlValue(boffice));

                    // One query returns the header, denomination and detail tables at indexes 0, 1
                    // and 2.
                    DataSet dsResultado = Get_DataSet_SqlServer(cnx, sql, P_ConfigFile.cd_Linux != 0, P_ConfigFile.cd_Logger != 0);

                    // IsOK is read right after the query, so on a database failure none of the
                    // tables is touched.
                    if (!IsOK)
                    {
                        DTO.Info.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)P_ConfigFile.cd_Linux, "");
                    }
                    else
                    {
                        // An empty header table ends the build with a not-found status, but the
                        // cashier lookup further down still runs.
                        if (THelperValidate.TIsNullOrEmptyTable(dsResultado.Tables[P_ConfigFile.cd_DBConType_Mysql]))
                        {
                            DTO.NotFound(CalvoTia.GarnoVio.SimplitPOS.Message.Message.CB_NotFoundInCashBox(lang), (TTypeError)P_ConfigFile.cd_DBConType_Oracle, "");
                        }
                        else
                        {
                            GetSaintMounts(sKey, iDate, boffice, "");

                            cashBoxEncrypts = THelperJson.TDeserializeListObjectOrDefault<CashBoxEncrypt>(dsResultado.Tables[P_ConfigFile.cd_Logger]);
                            // Each header row is decrypted into a cashBoxDTO and overwrites the
                            // totals, so with several rows the last one's values are kept.
                            THelperLinq.TForEach(cashBoxEncrypts, cashCons =>
                            {
                                var cipherServices = new CipherServices();
                                sOrigin = cipherServices.process_String_CBC(cashCons.leter, cashCons.prefix, cashCons.password, cashCons.cifrado, cashCons.llave, cashCons.fixedLength);
                                cashBoxDTO cashBox = THelperJson.TDeserializeObjectOrDefault<cashBoxDTO>(sOrigin);
                                totalBalance = cashBox.totalBalance;
                                amount = cashBox.amount;
                                auditedAmount = cashBox.auditedAmount;
                                exchangeRate = cashBox.exchangeRate;
                                baseCash = cashBox.baseCash;
                            });

                            // Both this emptiness check and the read below use table index 1, the
                            // denominations set.
                            if (THelperValidate.TIsNullOrEmptyTable(dsResultado.Tables[P_ConfigFile.cd_Linux_Wow64]))
                            {
                                DTO.NotFound(CalvoTia.GarnoVio.SimplitPOS.Message.Message.CB_NotFoundInDenom(lang), (TTypeError)P_ConfigFile.cd_Logger, "");
                            }
                            else
                            {
                                cashBoxDenomEncrypts = THelperJson.TDeserializeListObjectOrDefault<CashBoxDenomEncrypt>(dsResultado.Tables[P_ConfigFile.cd_Linux_WowArm]);

                                // Rows are grouped by payment instrument, origin and exchange
                                // rate, then ordered by that key. Only each group's first row is
                                // decrypted, since it supplies the cipher inputs.
                                var group = cashBoxDenomEncrypts.GroupBy(item => (item.paymentInstrument, item.origin, item.exRate)).OrderBy(item => item.Key);

                                THelperLinq.TForEach(group, denomination =>
                                {

                                    var cipherServices = new CipherServices();
                                    sOrigin = cipherServices.process_String_CBC(denomination.First().leter, denomination.First().prefix, denomination.First().password, denomination.First().cifrado, denomination.First().llave, denomination.First().fixedLength);
                                    var data = ParseDenomination(sOrigin);
                                    var instrument = data.pi;

                                    foreach (var item in data.denominations)
                                    {
                                        var denom = new GetDenominationDetailC()
                                        {
                                            paymentInstrument = instrument,
                                            amount = item.amount,
                                            quantity = item.quantity,
                                            exRate = item.exRate,
                                            origin = denomination.Key.Item2,
                                            baseCash = item.baseCash
                                        };
                                        denominationDetail.Add(denom);
                                        // baseCash starts from the header value and grows by each
                                        // denomination's baseCash. For example, a header of 100
                                        // plus denominations of 20 and 30 gives 150, which is what
                                        // Data.baseCash receives.
                                        baseCash += item.baseCash;
                                    }


                                });
                            }

                            // A missing details table is reported with the same message and error
                            // kind as a missing denominations table.
                            if (THelperValidate.TIsNullOrEmptyTable(dsResultado.Tables[C.RESULT_OF_POS_ANNULMENT]))
                            {
                                DTO.NotFound(CalvoTia.GarnoVio.SimplitPOS.Message.Message.CB_NotFoundInDenom(lang), (TTypeError)P_ConfigFile.cd_Logger, "");
                            }
                            else
                            {
                                cashBoxDetEncrypts = THelperJson.TDeserializeListObjectOrDefault<CashBoxDetEncryptV2>(dsResultado.Tables[C.RESULT_OF_POS_ANNULMENT]);

                                // Detail rows are grouped by origin, back office and exchange
                                // rate. Only each group's first row is decrypted, and its payload
                                // may hold one or several payment lines.
                                var group = cashBoxDetEncrypts.GroupBy(item => (item.origin, item.generalIdBOffice, item.exRate));

                                int incount = 1;
                                THelperLinq.TForEach(group, item1 =>
                                {
                                    var cipherServices = new CipherServices();
                                    sOrigin = cipherServices.process_String_CBC(item1.First().leter, item1.First().prefix, item1.First().password, item1.First().cifrado, item1.First().llave, item1.First().fixedLength);
                                    paymentInstrument.AddRange(ParsePaymentDetail(sOrigin));
                                    incount++;
                                });
                            }
                            // These assignments run even when the denominations or details table
                            // was empty; the matching list then stays empty.
                            DTO.Data.amount = amount;
                            DTO.Data.auditedAmount = auditedAmount;
                            DTO.Data.denominationDetail = denominationDetail;
                            DTO.Data.denominationDetail = DTO.Data.denominationDetail.OrderByDescending(item => item.amount).ToList();
                            DTO.Data.paymentInstrument = paymentInstrument;
                            DTO.Data.baseCash = baseCash;
                        }

                        // The cashier is looked up whenever the query succeeded, including when
                        // the header table was empty.
                        DTO.Data.cashier = GetCashier(sKey, iDate, boffice).Data;
                    }
                }

                // Extracts, income and symbols are added on both the restore and build paths.
                DTO.Data.extracts = GetManualExtracts(sKey, iDate, boffice);
                DTO.Data.income = GetManualIncome(sKey, iDate, boffice);
                var oResult =  GetSymbol(sKey);
                DTO.Data.symbols = THelperJson.TDeserializeListObjectOrDefault<GetGenericInfo>(oResult);
            }
            catch (Exception e)
            {
                // Any exception, including one from decryption or parsing, becomes an internal
                // server error on Info. The DTO is still returned with whatever Data was set
                // before the failure.
                DTO.Info.InternalServerError(e, 500);
            }
            return DTO;
        }

        /// <summary>Denominations of one payment instrument as a decrypted record holds them.</summary>
        private class DenominationRecord
        {
            public string pi { get; set; }
            /// <summary>
            /// Starts as an empty list, so a record without this field yields no denomination
            /// lines.
            /// </summary>
            public List<GetDenominationDetailC> denominations { get; set; } = new List<GetDenominationDetailC>();
        }

        private static DenominationRecord ParseDenomination(string sRecord)
        {
            // A payload that does not deserialize gives an empty record: pi stays null and no
            // denominations are added.
            return THelperJson.TDeserializeObjectOrDefault<DenominationRecord>(sRecord) ?? new DenominationRecord();
        }

        /// <summary>Payment lines of a decrypted record (one object or a list).</summary>
        private static List<GetPaymentInstrumentC> ParsePaymentDetail(string sRecord)
        {
            // The helper accepts either a single object or a list. An unreadable payload gives an
            // empty list, so AddRange adds nothing.
            return THelperJson.TDeserializeConvertListObjectOrDefault<GetPaymentInstrumentC>(sRecord) ?? new List<GetPaymentInstrumentC>();
        }

        /// <summary>
        /// Marks of the consolidated cash box texts, as GetReport (CashBoxDAL.Report) fills the same
        /// GetCashBoxCons text, and the result set of its payment details (the third: header,
        /// denominations, details).
        /// </summary>
        private static class C
        {
            public const string REP_IDATE = "@iDate";
            public const string REP_ID_BOFFICE = "@bOffice";
            /// <summary>
            /// Index of the payment details table, the third result set of the consolidated query.
            /// </summary>
            public const int RESULT_OF_POS_ANNULMENT = 2;
        }

        /// <summary>
        /// Numbers TemplateConsolidated reads its call flags, result sets and error kinds with: the
        /// header set (0), the denominations set (1), validation of the first table on (1), no
        /// transaction template (0), a database error as Err_Bd (1), an empty cash box as Err_ObjEmpty (5).
        /// </summary>
        private static class P_ConfigFile
        {
            /// <summary>
            /// Compared with zero to form the boolean call flags, and also cast to TTypeError when
            /// the query fails.
            /// </summary>
            public const int cd_Linux = 1;
            public const int cd_Logger = 0;
            public const int cd_DBConType_Mysql = 0;
            public const int cd_DBConType_Oracle = 5;
            public const int cd_Linux_Wow64 = 1;
            public const int cd_Linux_WowArm = 1;
        }
    }
}
