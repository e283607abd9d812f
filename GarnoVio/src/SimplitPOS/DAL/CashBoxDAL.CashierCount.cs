/*
 * Builds and stores a cashier's cash count for a business date, then prints it as a PDF.
 * ArqueoCajero reads the cash register settings and gets a script bundle from Template. It also
 * reads the user's turn window. It then runs a fixed sequence of SQL executions through the
 * inherited Tran_Exec_SqlServer, covering header, terminal detail, currency, base amounts,
 * income/extract updates and denomination detail. The inherited IsOK flag is captured after each
 * step. A PDF is requested only if every step succeeded. The nested helpers supply the settings
 * group name and the PDF error number.
 */
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using System;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using static GarnoVio.Package.THelper;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Project;


namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Class DAL CashBoxDAL, contain all methods related to cash box
    /// and derived from TBase_ExecScript_DAL
    /// </summary>
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Arqueos the cajero.
        /// </summary>
        /// <param name="sKey">The s key.</param>
        /// <param name="IDate">The i date.</param>
        /// <param name="bOffice">The b office.</param>
        /// <param name="user">The user.</param>
        /// <returns>TInfoEstatus_DTO.</returns>
        public TInfoEstatus_DTO ArqueoCajero(string sKey, string IDate, string bOffice, string user,string lang="ES", bool isConfirm = false,int id=0)
        {
            TInfoEstatus_DTO retorno = new TInfoEstatus_DTO();
            try
            {
                //Traer los datos de coneccion
                var cnx = TFuncSP.GetCnx(sKey);
                var qriesInformation = "";
                ConfigSpDAL config = new ConfigSpDAL(sKey);
                GarnoVio.SimplitPOS.Model.ConfigModel.Conf configSp = new GarnoVio.SimplitPOS.Model.ConfigModel.Conf();
                // The call blocks on the task's Result. If the settings cannot be read, configSp
                // stays a default Conf, so both flags below come out false.
                var response = config.GetConfigSP(IDate, TEnum.GetStrEnum(ConfigGroup.Cash_register), isConfirm).Result;
                if (response.IsOK)
                {
                    configSp = response.Data.TDeserializeObjectOrDefault<GarnoVio.SimplitPOS.Model.ConfigModel.Conf>();
                }

                // Each flag is true only when the setting parses as a boolean and is true: "true"
                // or "True" gives true, while null, empty or "1" gives false.
                var ScriptFinal= Template(sKey, IDate, bOffice, user, bool.TryParse(configSp.find_A, out bool bFindA) && bFindA, bool.TryParse(configSp.aClosing, out bool bClosing) && bClosing, lang, id).Data;
                TurnDAL DAL = new TurnDAL(sKey);

                // Convert.ToDateTime throws on an unparseable IDate; the outer catch rethrows it
                // to the caller.
                var turn = DAL.GetDataTurn(user, Convert.ToDateTime(IDate), isConfirm);
                // A MinValue boundary is replaced by the current time, so with no turn data both
                // @W_INIT and @W_END get the same "now" timestamp.
                if (turn.Data.dateInit == DateTime.MinValue) { turn.Data.dateInit = DateTime.Now; }
                if (turn.Data.dateEnd == DateTime.MinValue) { turn.Data.dateEnd = DateTime.Now; }

                //Iniciar  transacion para anular el ultimo arqueo
                qriesInformation = Query.CashBoxQuery.Insert_RPTV2_ArqueoCaja;
                // Placeholders are plain text replacements in the template. The office value has
                // single quotes doubled, so O'K is written as O''K inside the SQL literal.
                qriesInformation = qriesInformation.Replace("@TNAME", ""); 
                qriesInformation = qriesInformation.Replace("@SCHEMAANDTNAME", "ArqueoCajero");
                qriesInformation = qriesInformation.Replace("@W_OFFICE", (bOffice ?? "").Replace("'", "''"));
                qriesInformation = qriesInformation.Replace("@FSDATETIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                qriesInformation = qriesInformation.Replace("@W_USER", ScriptFinal.user);
                qriesInformation = qriesInformation.Replace("@W_INIT", turn.Data.dateInit.ToString("yyyy-MM-dd HH:mm:ss"));
                qriesInformation = qriesInformation.Replace("@W_END", turn.Data.dateEnd.ToString("yyyy-MM-dd HH:mm:ss"));
                Tran_Exec_SqlServer(cnx, qriesInformation, isConfirm);
                // IsOK is captured right after each execution, before the next Tran_Exec_SqlServer
                // call, so each step's result is kept separately.
                var resInfo = IsOK;
                // Only instruments whose type is exactly "TERMINAL" feed the detail tab. They are
                // sorted by RateLocation, while the full list is re-sorted by value for the
                // currency tab.
                var queryInstrument = ScriptFinal.GetPaymentInstrument.ToList().TWhereIf(x => x.type == "TERMINAL").ToList();
                ScriptFinal.GetPaymentInstrument = ScriptFinal.GetPaymentInstrument.OrderBy(x => x.value).ToList();
                var income = ScriptFinal.income;
                var extracts = ScriptFinal.extracts;

                queryInstrument= queryInstrument.OrderBy(x => x.RateLocation).ToList();
                income = income.OrderBy(x => x.order).ToList();
                extracts = extracts.OrderBy(x => x.order).ToList();
                // Transaccion pestaña detalle de transacciones
                queryInstrument.ForEach(ScriptFinal.paymentInstrument);
                // In each group, the callbacks over the sorted list run before the paired script
                // is executed, so this order must be kept.
                Tran_Exec_SqlServer(cnx, ScriptFinal.insert, isConfirm);
                var resDetalle = IsOK;

                // Transaccion pestaña divisa
               ScriptFinal.GetPaymentInstrument.TForEach(ScriptFinal.divisa);
                var  resDivisa=Tran_Exec_SqlServer(cnx, ScriptFinal.InsertDivisa, isConfirm);
                var resDivisaRes= IsOK;
                // Each RateLocation is passed once, in ascending order. For example, locations 2,
                // 1, 2 become 1, 2.
                var rates = ScriptFinal.GetPaymentInstrument.Select(x => x.RateLocation).ToList().Distinct();
                rates = rates.OrderBy(x => x);
                rates.TForEach(ScriptFinal.RateAndBaseAmount);
                var resCurrentBaseAmount= Tran_Exec_SqlServer(cnx, ScriptFinal.updatePaymentMethodI, isConfirm);
                var resCurrentBaseAmountRes = IsOK;
                income.ForEach(ScriptFinal.incomePaymentMethod);
                extracts.ForEach(ScriptFinal.extractPaymentMethod);
                // The extract update runs only when the callbacks produced text, and its result is
                // ANDed into the base amount flag.
                if (!string.IsNullOrEmpty(ScriptFinal.updatePaymentMethodE))
                {
                    Tran_Exec_SqlServer(cnx, ScriptFinal.updatePaymentMethodE, isConfirm);
                    resCurrentBaseAmountRes = resCurrentBaseAmountRes && IsOK;
                }

                var quesryDenomination = ScriptFinal.GetDenominationDetail;
                // Denominations are grouped by payment number with the largest value first, e.g.
                // numPayment 1: 100, 50, 20, then numPayment 2.
                quesryDenomination = quesryDenomination.OrderBy(x => x.numPayment).ThenByDescending(x => x.value).ToList();
                quesryDenomination.TForEach(ScriptFinal.plusInfo);
                var resPlusinfo= Tran_Exec_SqlServer(cnx, ScriptFinal.plusInfoSql, isConfirm);
                var resPlusinfoRes= IsOK;

                // A failure in any of the steps skips printing and returns the print error
                // instead.
                if (resInfo && resDetalle && resDivisaRes && resCurrentBaseAmountRes && resPlusinfoRes)
                {           
                    TFreeForm_BLL FreeForm = new TFreeForm_BLL(sKey);
                    try
                    {
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "Files/");
                        string[] PJson_JsonData =
                        {
                                 TFuncSP.spwebfilespath()
                                 ,"Files/"
                                 ,user
                                 ,TFuncSP.Int2Str(1)
                                 ,DateTime.Now.ToString("yyyyMMddHHmmss")
                                 ,TFuncSP.Int2Str(1)
                        };
                        // The parts are joined with no separators. User u1 gives "<files
                        // path>Files/u11" followed by a 14-digit yyyyMMddHHmmss stamp and a final
                        // "1".
                        var jJsonDataAll = string.Concat(PJson_JsonData);

                        // The office is wrapped in commas, so office 07 is passed as ",07,".
                        var generatePdf = FreeForm.PrintFreeForm(ScriptFinal.cnxfId, jJsonDataAll, "", "", "", "", "", "," + bOffice + ",", "");

                        // Item1 equal to 0 is taken as success, and Item3 becomes the returned
                        // message. Any other value yields the PDF error with code
                        // InfoSystem.PDFError.
                        if (generatePdf.Item1==0)                                      
                        retorno.Mensaje=generatePdf.Item3;
                        else retorno. InternalServerError(TFuncSP.Int2Str(InfoSystem.PDFError), CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInSavePdf(lang),TTypeError.Information,"");


                    }
                    catch (Exception)
                    {
                        // Any exception during printing is turned into a status error rather than
                        // thrown.
                        retorno.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInPrintPdf(lang), TTypeError.Information, "");
                    }
                    finally
                    {
                        FreeForm = null;
                    }
                }
                else
                {
                    retorno.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInPrintPdf(lang), TTypeError.Information, "");
                }
            }
            catch (Exception) { throw; }
            // Errors are reported through retorno's status; only exceptions outside the printing
            // block reach the caller.
            return retorno;
        }

        /// <summary>Settings groups the cash count reads (GetConfigSP by group name).</summary>
        private enum ConfigGroup
        {
            /// <summary>
            /// Its name is the group key sent to GetConfigSP.
            /// </summary>
            Cash_register
        }

        /// <summary>
        /// GetStrEnum returns the member name, so ConfigGroup.Cash_register becomes
        /// "Cash_register".
        /// </summary>
        private static class TEnum
        {
            public static string GetStrEnum(Enum eValue) => eValue.ToString();
        }

        /// <summary>Error numbers of the cash count report (1: the PDF was not saved, as in GenerateReportUserCashBox).</summary>
        private static class InfoSystem
        {
            /// <summary>
            /// Converted with Int2Str and passed as the error number when PrintFreeForm returns a
            /// nonzero Item1.
            /// </summary>
            public const int PDFError = 1;
        }
    }
}
