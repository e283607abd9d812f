/*
 * Reads cash-box data from SQL Server through the base class's query helpers, using a connection
 * string resolved from a key. Two lookups fill a query template with an id and a back-office code,
 * run it, trace start, error and end, and return a list; errors are traced rather than thrown.
 * ExistClose works out a time window for a date and then queries for a close inside it. The window
 * comes from the user's turn when the CashBox configuration enables turn control, and otherwise
 * from the company's turn hours. ExistClose answers with a flag plus any exception message, and
 * ImpTraza stamps a message with the current time and writes it to the log.
 */
using System;

using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using System.Threading;
using System.Globalization;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.PelvavexPOS.Util;
using System.Data.Common;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using static GarnoVio.SimplitPOS.Model.CountryModel;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using static GarnoVio.SimplitPOS.Model.ConfigModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        // Hidden value: the name of the trace file ImpTraza writes is hidden and not
        // decoded here; the member holds its type's default.
        private static readonly string c5585c362f56d009bc3337195bedf0463 = "";

        // Section of the configuration read for the cash box, the count at which a close exists,
        // and the formats of turn hours and trace stamps.
        private static class Enums
        {
            /// <summary>
            /// Section name passed to GetConfigSP to fetch the JSON that carries controlTurn.
            /// </summary>
            internal const string CashBox = "CashBox";
            /// <summary>
            /// Starting value of the close counter in ExistClose, and the threshold that counter
            /// must exceed to report a close.
            /// </summary>
            internal const int Exist = 0;
        }

        private static class Formats
        {
            /// <summary>
            /// Uses a 24-hour clock, so a turn starting at 8 PM is written "20:00:00" in the SQL
            /// window.
            /// </summary>
            internal const string HourMinuteAndSeconds = "HH:mm:ss";
            /// <summary>
            /// Timestamp format that ImpTraza appends to each trace message.
            /// </summary>
            internal const string DateTimeSpSave = "yyyy-MM-dd HH:mm:ss";
        }

         
        /// <summary>
        /// Replaces the #ID# and #boffice# markers of the extracts template, runs it on the
        /// connection for sKey and returns the list; boffice defaults to "00000". A failure is
        /// traced with its message and the list comes back, and "Fin" is traced on every path.
        /// </summary>
        public List<ExtractsV2> GetManualExtractsById(string sKey, int id,string boffice = "00000")
        {
            List<ExtractsV2> lCashbox = new List<ExtractsV2>();
            decimal montototal = 0;
            string cnx = TFuncSP.GetCnx(sKey);
            OnTraza("Inicio");
            try
            {
                string query = CashBoxQuery.Get_ExtractsManualById;
                query = query.Replace("#ID#", id.ToString());
                // Null becomes empty and each single quote is doubled, so "a'b" becomes "a''b" and
                // stays inside the SQL string literal.
                query = query.Replace("#boffice#", (boffice ?? "").Replace("'", "''"));
                var oData = Get_List_SqlServer<GetGenericKey>(cnx, query);

                if (IsOK)
                {
                    if (oData.Count > 0)
                    {
                        oData.TForEach(kvp =>
                        {
                           
                        });
                        
                    }


                }
                
            }
            catch (System.Exception e)
            {
                OnTraza("Error:" + e.Message);
            }
            finally
            {
                OnTraza("Fin");
            }
            return lCashbox;
        }




        /// <summary>
        /// Uses the same template, boffice quoting and tracing as GetManualExtractsById.
        /// </summary>
        public List<ExtractsV2> GetManualIncomeById(string sKey, int id, string boffice = "00000")
        {
            List<ExtractsV2> lCashbox = new List<ExtractsV2>();
            decimal montototal = 0;
            string cnx = TFuncSP.GetCnx(sKey);
            OnTraza("Inicio");
            try
            {
                string query = CashBoxQuery.Get_ExtractsManualById;
                query = query.Replace("#ID#", id.ToString());
                query = query.Replace("#boffice#", (boffice ?? "").Replace("'", "''"));
                var oData = Get_List_SqlServer<GetGenericKey>(cnx, query);

                if (IsOK)
                {
                    if (oData.Count > 0)
                    {
                        oData.TForEach(kvp =>
                        {

                        });

                    }


                }

            }
            catch (System.Exception e)
            {
                OnTraza("Error:" + e.Message);
            }
            finally
            {
                OnTraza("Fin");
            }
            return lCashbox;
        }



        /// <summary>
        /// Metodo para verificar si existe una caja cerrada.
        /// </summary>
        public (bool,string) ExistClose(string sKey, string user, string fecha,string idcb)
        {
            string fechaIni = "";
            string fechaExp = "";
            // Set before Convert.ToDateTime(fecha) so the date text is read in Spanish order, with
            // the day before the month.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
            OK();
            var oValues = new TListGeneric_DTO<TInfoEstatus_DTO, GetSaintValues>();
            List<GetSaintValues> lvaluesS = new List<GetSaintValues>();
            string query = "";
            int icashbox = Enums.Exist;
            try
            {
                string cnx = TFuncSP.GetCnx(sKey);
                GetCompanyDetail company = GetCompanyDetail(sKey);
                if (IsOK)
                {
                    // Item1 and Item2 are the start and end strings used when turn data is missing
                    // or turn control is off.
                    var dateTime24 = GetTurno(fecha, company);
                    var dateFecha = Convert.ToDateTime(fecha);
                    ConfigSpDAL cf = new ConfigSpDAL(sKey);
                    Conf config = THelperJson.TDeserializeObjectOrDefault<Conf>(cf.GetConfigSP(Enums.CashBox, "sKey", false).Result.Data, false);
                    if (config.controlTurn)
                    {
                        TurnDAL tuDal = new TurnDAL(sKey);
                        var dataTurn = new TurnModel();
                        // idcb must parse as an integer; a non-numeric value throws, and the catch
                        // returns (false, message). Zero or less picks the user's single turn, and
                        // a positive id picks the turn for that cash box.
                        if (Convert.ToInt32(idcb) <= 0)
                        {
                            dataTurn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(tuDal.GetDataTurn(user, dateFecha, false).Data, true);
                        }
                        else
                        {
                            dataTurn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(tuDal.GetDataTurnMult(user, idcb, dateFecha, true).Data, false);
                        }
                        fechaIni = dataTurn.dateInit.ToString(Formats.HourMinuteAndSeconds);
                        fechaExp = dataTurn.dateEnd.ToString(Formats.HourMinuteAndSeconds);
                        // A turn with no start or end (DateTime.MinValue) falls back to the
                        // company bounds from GetTurno.
                        fechaIni = dataTurn.dateInit == DateTime.MinValue ? dateTime24.Item1 : fechaIni;
                        fechaExp = dataTurn.dateEnd == DateTime.MinValue ? dateTime24.Item2 : fechaExp;
                    }
                    else
                    {
                        fechaIni  = dateTime24.Item1;
                        fechaExp = dateTime24.Item2;
                    }
                    

                }
                else
                {
                    // If the company lookup fails, the status goes into oValues and both bounds
                    // stay empty strings, so the query below runs with '' and ''.
                    oValues.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Error, "");
                }
                // Appends the quoted range to the base query. For example, start "08:00:00" and
                // end "20:00:00" give ...'08:00:00' and '20:00:00'.
                string[] navQuery = { CashBoxQuery.Get_GetExistClose + "'", fechaIni, "' and '", fechaExp, "'" };
                query = String.Concat(navQuery);
                var oData = Get_List_SqlServer<GetGenericKey>(cnx, query);
                if (IsOK)
                {
                    oData.ForEach(kvp =>
                    {
                    });
                    // Returns true only when icashbox is above Enums.Exist; a failed query gives
                    // (false, "").
                    if (icashbox > Enums.Exist)
                    {
                        return (true,"");
                    }
                    else
                    {
                        return (false,"");
                    }

                }
                else
                {
                    return (false, "");

                }
            }
            catch (System.Exception e)
            {
                return (false,e.Message);
            }
        }

        /// <summary>
        /// Appends a newline and the current time to the message, then writes it to the log file
        /// named by the static member, tagged with "CashBoxDAL.cs".
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            sMensaje += "\n" + DateTime.Now.ToString(Formats.DateTimeSpSave);
            THelperLog.LogWrite(c5585c362f56d009bc3337195bedf0463, sMensaje, false, false, "", "CashBoxDAL.cs");
        }

        ~CashBoxDAL()
        {
        }
    }
}
