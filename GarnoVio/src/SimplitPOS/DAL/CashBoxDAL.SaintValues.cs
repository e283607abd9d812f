/*
 * Reads cash-box figures from SQL Server for a branch and a date, and writes one cash-box audit
 * row. The read methods share one pattern: set the thread culture, call OK(), resolve a connection
 * from a path or key, and work out a start/end window. The window comes either from GetTurno on
 * the company detail or, when the stored controlTurn setting is on, from the user's turn record.
 * Each then fills a CashBoxQuery template by plain text replacement, runs it through
 * Get_List_SqlServer, and checks the shared IsOK, Error, Mensaje and StatusCode state after each
 * call. Failures are copied into the response's Info, and any exception becomes a 500 status.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : GarnoVio.Package.DAL.TBase_ExecScript_DAL
    {


        /// <summary>
        /// Returns the GetSaintAmount rows for one branch and user over the user's turn window, or
        /// the company's day window. offset picks which turn lookup is used, and it must parse as
        /// an integer or the call ends in the 500 branch.
        /// </summary>
        private GarnoVio.Package.DTO.TListGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues> GetST(string cnxPathCountry, string fecha, string codsucu, string coduser = "", string offset = "0")

        {
            string fechaI = "", fechaF = "";
            // Convert.ToDateTime(fecha) below parses with the current culture, so setting es-VE
            // here fixes how day and month are read from fecha.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            // Called before any work so that the IsOK checks that follow refer to the steps of
            // this call.
            OK();
            var response = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>();
            var _Cxps = new List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>();
            string sqlQueryTurn = "";
            try
            {
                var sKey = TFuncSP.GetCnx(cnxPathCountry);
                //Get Company Detail
                var CompanyDetail = GetCompanyDetail(cnxPathCountry);
                //if error, return erro
                if (!IsOK)                {
                    // The base error state set by GetCompanyDetail is copied into the response,
                    // and no query is run.
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                // Item1 and Item2 are the start and end strings used as the default window when no
                // turn applies.
                var HoraTurn = GetTurno(fecha, CompanyDetail);
                var date = Convert.ToDateTime(fecha);
                ConfigSpDAL ConfigDal = new ConfigSpDAL(cnxPathCountry);
                //Obtenemos la configuración del métedo GetSaintMount's y en caso de serlo obtenemos los turnos

                Conf conf = THelperJson.TDeserializeObjectOrDefault<Conf>(ConfigDal.GetConfigSP(0, ConfigSp.KeyControlTurn).Result.Data);

                //If   controlTurn==   true 
                if (conf.controlTurn == true)
                {
                    TurnDAL turnDAL = new TurnDAL(cnxPathCountry);
                    TurnModel turn = new TurnModel();

                    if (Convert.ToInt32(offset) <= 0)
                    {
                        // An offset of "0" or any negative number reads the user's single turn for
                        // the date. A positive value such as "2" goes to GetDataTurnMult with that
                        // offset.
                        turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurn(coduser, date).Data);
                    }
                    else
                    {
                        turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurnMult(coduser, offset, date).Data);
                    }


                    // DateTime.MinValue is the default when the deserialized turn carries no date,
                    // so each bound falls back to the GetTurno value on its own. A turn with only
                    // dateInit gives a start from the turn and an end from GetTurno. The format
                    // has no leading zero on the hour and adds milliseconds.
                    fechaI = turn.dateInit == DateTime.MinValue ? HoraTurn.Item1 : turn.dateInit.ToString("yyyyMMdd H:mm:ss:fff");
                    fechaF = turn.dateEnd == DateTime.MinValue ? HoraTurn.Item2 : turn.dateEnd.ToString("yyyyMMdd H:mm:ss:fff");
                }
                else
                {
                    // With turn control off, the user and offset play no part in the window.
                    fechaI = HoraTurn.Item1; fechaF = HoraTurn.Item2;
                }
                sqlQueryTurn = CashBoxQuery.GetSaintAmount;
                // Placeholders are swapped as raw text in the template. The dates go in unescaped,
                // while the codes below have single quotes doubled.
                sqlQueryTurn = sqlQueryTurn.Replace("@firtsD", fechaI);
                sqlQueryTurn = sqlQueryTurn.Replace("@lastD", fechaF);
                // If codsucu or coduser is null, the ?. yields null, and string.Replace with a
                // null new value removes the placeholder from the text.
                sqlQueryTurn = sqlQueryTurn.Replace("@codsucu", codsucu?.Replace("'", "''"));
                sqlQueryTurn = sqlQueryTurn.Replace("@coduser", coduser?.Replace("'", "''"));
                // @cond1 is always filled with the literal 1 here.
                sqlQueryTurn = sqlQueryTurn.Replace("@cond1", 1.ToString());
                _Cxps = Get_List_SqlServer<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>(sKey, sqlQueryTurn, false, false);
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                response.Data = _Cxps;
            }
            catch (Exception ex)
            {
                response.Info.InternalServerError(ex, 500, "");
            }
            return response;
        }
        /// <summary>
        /// Same flow as GetST, including the turn and offset choice and the fallback per bound. The
        /// only difference is that it runs the GetSaintAmountTotalUser template, so the rows come
        /// from that query instead of GetSaintAmount.
        /// </summary>
        private GarnoVio.Package.DTO.TListGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues> GetST_UMAIN(string cnxPathCountry, string fecha, string codsucu, string coduser = "", string offset = "0")

        {
            string fechaI = "", fechaF = "";
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            OK();
            var response = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>();
            var _Cxps = new List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>();
            string sqlQueryTurn = "";
            try
            {
                var sKey = TFuncSP.GetCnx(cnxPathCountry);
                //Get Company Detail
                var CompanyDetail = GetCompanyDetail(cnxPathCountry);
                //if error, return erro
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                var HoraTurn = GetTurno(fecha, CompanyDetail);
                var date = Convert.ToDateTime(fecha);
                ConfigSpDAL ConfigDal = new ConfigSpDAL(cnxPathCountry);
                //Obtenemos la configuración del métedo GetSaintMount's y en caso de serlo obtenemos los turnos

                Conf conf = THelperJson.TDeserializeObjectOrDefault<Conf>(ConfigDal.GetConfigSP(0, ConfigSp.KeyControlTurn).Result.Data);

                //If   controlTurn==   true 
                if (conf.controlTurn == true) //Si el cliente maneja turnos, entonces se puede tomar en cuenta
                {
                    TurnDAL turnDAL = new TurnDAL(cnxPathCountry);
                    TurnModel turn = new TurnModel();

                    if (Convert.ToInt32(offset) <= 0)
                    {
                        turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurn(coduser, date).Data);
                    }
                    else
                    {
                        turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurnMult(coduser, offset, date).Data);
                    }

                    fechaI = turn.dateInit == DateTime.MinValue ? HoraTurn.Item1 : turn.dateInit.ToString("yyyyMMdd H:mm:ss:fff");
                    fechaF = turn.dateEnd == DateTime.MinValue ? HoraTurn.Item2 : turn.dateEnd.ToString("yyyyMMdd H:mm:ss:fff");
                }
                else
                {
                    fechaI = HoraTurn.Item1; fechaF = HoraTurn.Item2;
                }

                sqlQueryTurn = CashBoxQuery.GetSaintAmountTotalUser;
                sqlQueryTurn = sqlQueryTurn.Replace("@firtsD", fechaI);
                sqlQueryTurn = sqlQueryTurn.Replace("@lastD", fechaF);
                sqlQueryTurn = sqlQueryTurn.Replace("@codsucu", codsucu?.Replace("'", "''"));
                sqlQueryTurn = sqlQueryTurn.Replace("@coduser", coduser?.Replace("'", "''"));
                sqlQueryTurn = sqlQueryTurn.Replace("@cond1", 1.ToString());

                _Cxps = Get_List_SqlServer<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>(sKey, sqlQueryTurn, false, false);
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                response.Data = _Cxps;
            }
            catch (Exception ex)
            {
                response.Info.InternalServerError(ex, 500, "");
            }
            return response;
        }
        /// <summary>
        /// Método que obtiene lo extractos de caja basado en un periodo de tiempo(lapso de tiempo)
        /// </summary>
        public GarnoVio.Package.DTO.TListGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.Extracts> GetExtracts(string sKey, string fechaI, string fechaF, string codsucu = "", string coduser = "")
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            OK();
            var response = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.Extracts>();

            var sqlQuery = "";
            try
            {
                // If either bound is missing, both are replaced. Only the start or only the end
                // can never be kept.
                if (THelperValidate.TIsNullOrEmpty(fechaI) || THelperValidate.TIsNullOrEmpty(fechaF))
                {
                    // Invariant culture keeps the two-digit 24-hour format independent of the
                    // es-VE culture set above. The range runs from the first day to the last day
                    // of the current month.
                    fechaI = THelperDateTime.TFirstDayOfMonthFromDateTime(DateTime.Now).ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    fechaF = THelperDateTime.TLastDayOfMonthFromDateTime(DateTime.Now).ToString("yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                var sKEYCNN = TFuncSP.GetCnx(sKey);
                sqlQuery = CashBoxQuery.GetExtracts;
                // Here the dates are also quote-escaped, because they come straight from the
                // caller.
                sqlQuery = sqlQuery.Replace("@firtsD", fechaI?.Replace("'", "''"));
                sqlQuery = sqlQuery.Replace("@lastD", fechaF?.Replace("'", "''"));
                sqlQuery = sqlQuery.Replace("@codsucu", codsucu?.Replace("'", "''"));
                sqlQuery = sqlQuery.Replace("@coduser", coduser?.Replace("'", "''")); //agregando el usuario
                var extracts = Get_List_SqlServer<GarnoVio.PelvavexPOS.Model.CashBoxModel.Extracts>(sKEYCNN, sqlQuery, false, false);
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                response.Data = extracts;
            }
            catch (Exception ex)
            {
                response.Info.InternalServerError(ex, 500, "");
            }
            return response;
        }

        /// <summary>
        /// Método que obtiene del usuario una pertenencia o datos sumarios que hacen referencia a si son comisiona el vendedor o no
        /// </summary>
        public GarnoVio.Package.DTO.TListGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB> GetUser(string sKey, string fecha, string codsucu = "")
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            OK();
            var response = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>();
            var data = new List<GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>();
            string sqlQuery = "";
            try
            {
                var sKeyMain = TFuncSP.GetCnx(sKey);
                var CompanyDetail = GetCompanyDetail(sKey);
                //if error, return erro
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                // The parsed value is not used further, but an unparsable fecha throws here and
                // ends in the 500 branch.
                var date = Convert.ToDateTime(fecha);
                var HoraTurn = GetTurno(fecha, CompanyDetail);
                sqlQuery = CashBoxQuery.GetUser;
                sqlQuery = sqlQuery.Replace("@firtsD", HoraTurn.Item1);
                sqlQuery = sqlQuery.Replace("@lastD", HoraTurn.Item2);
                sqlQuery = sqlQuery.Replace("@codsucu", codsucu?.Replace("'", "''"));
                // Rows are first read as InfoUserCBKey so that COND can be rewritten before they
                // are exposed as InfoUserCB.
                var RECORD = Get_List_SqlServer<InfoUserCBKey>(sKeyMain, sqlQuery, false, false);

                // Each row's COND is replaced in place with the result of Encrypt.
                RECORD.ForEach(item => item.COND = Encrypt(item.COND));
                // A JSON round trip converts InfoUserCBKey rows into InfoUserCB by matching
                // property names. Properties that exist on only one side are dropped or left at
                // their default.
                data = THelperJson.TDeserializeListObjectOrDefault<GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>(THelperJson.TSerializeObjectOrDefault(RECORD));
                // This single check after the conversion also reports a failure from the query,
                // since nothing in between resets IsOK.
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                response.Data = data;
            }
            catch (Exception ex)
            {
                response.Info.InternalServerError(ex, 500, "");
            }
            return response;
        }

        /// <summary>
        /// Runs the same GetUser template as GetUser, but the window can come from iduser's turn,
        /// and rows are read straight into InfoUserCB with COND left as returned. iduser only
        /// selects the turn and is not put into the query.
        /// </summary>
        public GarnoVio.Package.DTO.TListGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB> GetSaintMounts(string sKey, string fecha, string codsucu = "", string iduser = "")
        {
            string fechaI = "", fechaF = "";
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-VE");
            OK();
            var response = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>();
            var data = new List<GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>();
            string sqlQuery = "";
            try
            {
                var sKeyMain = TFuncSP.GetCnx(sKey);
                var CompanyDetail = GetCompanyDetail(sKey);
                // The date is parsed before the IsOK check, so a bad fecha throws even when
                // GetCompanyDetail has already failed.
                var date = Convert.ToDateTime(fecha);
                //if error, return erro
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                // ConfigSpDAL and TurnDAL are built here with their parameterless constructors,
                // not from sKey as GetST does.
                ConfigSpDAL ConfigDal = new ConfigSpDAL();
                Conf conf = THelperJson.TDeserializeObjectOrDefault<Conf>(ConfigDal.GetConfigSP(0, ConfigSp.KeyControlTurn).Result.Data);
                if (conf.controlTurn == true)
                {
                    TurnDAL turnDAL = new TurnDAL();
                    // There is no offset here: only GetDataTurn is used.
                    TurnModel turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurn(iduser, date).Data);
                    var HoraTurn = GetTurno(fecha, CompanyDetail);
                    // Turn bounds use a two-digit hour without milliseconds, unlike the format in
                    // GetST and GetST_UMAIN.
                    fechaI = turn.dateInit == DateTime.MinValue ? HoraTurn.Item1 : turn.dateInit.ToString("yyyyMMdd HH:mm:ss");
                    fechaF = turn.dateEnd == DateTime.MinValue ? HoraTurn.Item2 : turn.dateEnd.ToString("yyyyMMdd HH:mm:ss");
                }
                else
                {
                    // The company detail is fetched a second time on this branch before GetTurno
                    // is called.
                    CompanyDetail = GetCompanyDetail(sKey);
                    var HoraTurn = GetTurno(fecha, CompanyDetail);
                    fechaI = HoraTurn.Item1; fechaF = HoraTurn.Item2;
                }
                sqlQuery = CashBoxQuery.GetUser;
                sqlQuery = sqlQuery.Replace("@firtsD", fechaI);
                sqlQuery = sqlQuery.Replace("@lastD", fechaF);
                sqlQuery = sqlQuery.Replace("@codsucu", codsucu?.Replace("'", "''"));
                data = Get_List_SqlServer<GarnoVio.PelvavexPOS.Model.CashBoxModel.InfoUserCB>(sKeyMain, sqlQuery, false, false);
                if (!IsOK)
                {
                    response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NO_CONTROLADO, "");
                    return response;
                }
                response.Data = data;
            }
            catch (Exception ex)
            {
                response.Info.InternalServerError(ex, 500, "");
            }
            return response;
        }

        /// <summary>
        /// Inserts one cash-box audit row through the supplied connection data and reports the
        /// outcome as a status DTO. Messages are localized by UserCode, which defaults to "ES".
        /// </summary>
        private GarnoVio.Package.DTO.TInfoEstatus_DTO Saveloaddata(Package.DTO.TDatosConex_DTO DataConec, GarnoVio.PelvavexPOS.Model.CashBoxModel.AuditCashBox _Aud, string UserCode = "ES")
        {
            var response = new GarnoVio.Package.DTO.TInfoEstatus_DTO();
            string sqlQuery = "";
            try
            {
                sqlQuery = CashBoxQuery.TranInsertCashBoxAudit;
                // bOffice and reason have single quotes doubled. type is a value written with
                // ToString, so it is not escaped.
                sqlQuery = sqlQuery.Replace("@bOffice", _Aud.bOffice?.Replace("'", "''"));
                sqlQuery = sqlQuery.Replace("@type", _Aud.type.ToString());
                sqlQuery = sqlQuery.Replace("@reason", _Aud.reason?.Replace("'", "''"));
                // The timestamp is not taken from _Aud. It is the SQL expression dateadd(hour, 1,
                // getdate()), so it is computed by the database server as its clock plus one hour.
                sqlQuery = sqlQuery.Replace("@createdAt", "dateadd(hour, 1, getdate())");
                Tran_Exec_SqlServer(DataConec, sqlQuery, false);
                // No OK() call comes before this method's work, so IsOK here reflects the state
                // left by Tran_Exec_SqlServer on top of whatever the caller had set.
                if (!IsOK)
                {
                    response.InternalServerError(500, Message.ErrorInCreate(UserCode), TTypeError.BD_ERROR, "");
                    return response;
                }

                response.OK(Message.Succes(UserCode));
            }
            catch (Exception)
            {
                // The exception itself is discarded, and only a generic localized message with a
                // BD_ERROR type is returned.
                response.InternalServerError(500, Message.ErrorMessage(UserCode), TTypeError.BD_ERROR, "");
            }
            return response;
        }
    }

}
