/*
 * Manages cash-box turns for a user: it reports whether a turn can be used right now, opens a turn
 * together with its cash-box record, closes the current turn and reads stored turns back. Every
 * query is a TurnQuery template whose placeholders are filled by string replacement, with user and
 * id values passed through SqlValue. Each turn is stored as a TurnModel that is serialized with
 * THelperJson and encrypted, and it is decrypted and deserialized again when read. The status,
 * open and close operations first derive a business day from the server clock and the company's
 * start and end hours returned by CashBoxDAL.GetCompanyDetail. They then call GetDataTurn, the
 * shared lookup, with that day. Outcomes go back as response DTOs, several of them decided by IsOK
 * read right after a query.
 */
using System;
using System.Linq;
using System.Reflection;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using GarnoVio.Package;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Each method creates its own CashBoxDAL with the parameterless constructor for company and
    /// cash-box calls, and passes this instance's Key to those calls explicitly.
    /// </summary>
    public class TurnDAL : TBaseProyectDAL
    {
        // Layer named in the trace lines of each method, written as "class layer method".
        private const string _classType = "DAL";

        /// <summary>
        /// The methods that trace call this on entry and again in their finally block, so each such
        /// call leaves a matching pair of lines. The exit line is written on every path, including
        /// returns from inside try or catch.
        /// </summary>
        private void OnTraza(string sClass, string sLayer, string sMethod) => OnTraza(sClass + " " + sLayer + " " + sMethod);

        // Date and time of the service's machine, in a form Convert.ToDateTime reads in any culture.
        private static class DataAccessLayer
        {
            internal static class Connection
            {
                /// <summary>
                /// The "s" pattern drops fractional seconds, so the value parsed back by
                /// Convert.ToDateTime is truncated to whole seconds. That parsed value is the
                /// server timestamp each operation starts from.
                /// </summary>
                internal static string GetDateTimeServer() => DateTime.Now.ToString("s");
            }
        }

        public TurnDAL() { }
        public TurnDAL(string sKey)
            : base(sKey) { }
        /// <summary>
        /// Método que obtiene el estatus actual de un turno de caja
        /// </summary>
        /// <param name="idUser"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO GetStatusTurn(string idUser)
        {
            // The status is decided in three stages. First the opening window is built for the
            // business day. If the clock lies outside that window, an out-of-window response is
            // returned without querying any turn. Otherwise the user's turn is looked up through
            // GetDataTurn and its stored status is mapped to one of three responses.
            DateTime dateCB, dateActual, initialHour, finalHour;
            string dateCB_DataBase = DataAccessLayer.Connection.GetDateTimeServer();
            TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
            TurnDetail oCash = new TurnDetail();
            TurnModel oCashModel = new TurnModel();
            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                dateCB = Convert.ToDateTime(dateCB_DataBase);
                // Combines the calendar date of the server timestamp with the time of day read
                // again from the clock; Hour, Minute and Second each read DateTime.Now separately.
                dateActual = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                CashBoxDAL oDALCashBox = new CashBoxDAL();
                var oinitialHour = oDALCashBox.GetCompanyDetail(Key);
                initialHour = oinitialHour.initialHour;
                finalHour = oinitialHour.finalHour;

                // Only the time of day of the company hours is kept. Their date parts are replaced
                // by the server date, so both bounds fall on the same day before the comparison
                // below; hours of 08:00 and 20:00 become 08:00 and 20:00 of the server's day.
                initialHour = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, oinitialHour.initialHour.Hour, oinitialHour.initialHour.Minute, oinitialHour.initialHour.Second);
                finalHour = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, oinitialHour.finalHour.Hour, oinitialHour.finalHour.Minute, oinitialHour.finalHour.Second);

                // The previous day becomes the business day only when the current time is earlier
                // than both bounds and also earlier than the server timestamp; every other case
                // uses today. With a 22:00 to 06:00 window and the clock at 02:00, the first two
                // tests hold, so the choice rests on the third. The chosen value keeps
                // DateTime.Now's time of day, not midnight.
                if (dateActual < initialHour && dateActual < finalHour && dateActual < dateCB)
                    dateCB = DateTime.Now.AddDays(-1);
                else
                    dateCB = DateTime.Now;

                ////Se vuelven asignar los valores , para tener publicad 
                initialHour = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, initialHour.Hour, initialHour.Minute, initialHour.Second);
                // The window and the current time are rebuilt on the chosen business day. For a
                // window that crosses midnight, the end and any time before the start move to the next day.
                finalHour = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, finalHour.Hour, finalHour.Minute, finalHour.Second);
                dateActual = new DateTime(dateCB.Year, dateCB.Month, dateCB.Day, dateActual.Hour, dateActual.Minute, dateActual.Second);
                // A start equal to the end is handled like an overnight window here, not as an
                // empty one.
                if (initialHour >= finalHour)
                {
                    finalHour = finalHour.AddDays(Convert.ToInt32(QCodes.turn_v_00012));
                    // Only a time earlier than the start is moved forward. At 23:00 in a 22:00 to
                    // 06:00 window, the time stays on the business day and is compared with the
                    // 22:00 start of that same day.
                    if (dateActual < initialHour)
                        dateActual = dateActual.AddDays(Convert.ToInt32(QCodes.turn_v_00012));
                }

                // With a window of 08:00 to 20:00 and the clock at 21:15, finalHour is earlier
                // than dateActual, so the out-of-window response is returned before any turn
                // query. At 12:00 both tests fail and the lookup below runs.
                if (initialHour > dateActual || finalHour < dateActual)
                {

                    // The idturn here comes from the freshly constructed TurnModel, since no turn
                    // has been read at this point.
                    _oResp.Response(QCodes.turn_c_02535, new { idturn = Convert.ToInt32(oCashModel.idturn), idcashbox = QCodes.turn_c_02535, details = "", status = QCodes.turn_c_02541 });
                    return _oResp;
                }

                //CASH BOX
                var oInfoTurn = GetDataTurn(idUser, dateCB, Convert.ToInt32(QCodes.turn_v_00002) == 1);
                // Callers in this class treat an Error equal to turn_v_00000 as a found turn. Any
                // other value gives the turn_c_25093 response, again with the idturn of the unread
                // model.
                if (oInfoTurn.Error != QCodes.turn_v_00000)
                {
                    _oResp.Response(QCodes.turn_c_25093, new { idturn = Convert.ToInt32(oCashModel.idturn), idcashbox = QCodes.turn_c_25093, details = "", status = QCodes.turn_c_25098 });
                }
                else
                {
                    // The first two status checks form an if/else-if pair and the third is
                    // separate. A status matching none of the three leaves _oResp as it was
                    // constructed, and that is what is returned.
                    oCashModel = oInfoTurn.Data;
                    // /********************validar existencia del turno************/
                    if (oCashModel.status == QCodes.turn_v_00016)
                    {
                        _oResp.Response(QCodes.turn_v_00012, new { idturn = Convert.ToInt32(oCashModel.idturn), idcashbox = QCodes.turn_c_77783, details = QCodes.turn_c_47726, status = QCodes.turn_c_77788 });
                    }
                    else if (oCashModel.status == QCodes.turn_v_00017)
                    {
                        _oResp.Response(QCodes.turn_c_89500, new { idturn = Convert.ToInt32(oCashModel.idturn), idcashbox = QCodes.turn_c_97064, details = QCodes.turn_c_90031, status = QCodes.turn_c_91926 });
                    }

                    //***INI VALIDACIONES PERSONALIZADAS PARA COMPANYS CON FUNCION MULTICASH

                    if (oCashModel.status == QCodes.turn_v_00018)
                    {
                        _oResp.Response(QCodes.turn_c_97370, new { idturn = Convert.ToInt32(oCashModel.idturn), idcashbox = QCodes.turn_c_97821, details = QCodes.turn_c_97083, status = QCodes.turn_c_15423 });
                    }
                }

                return _oResp;
            }
            catch (Exception ex)
            {
                // Any exception in the try is turned into a G00012 error and its message is
                // traced; this includes a failed timestamp parse or a failing company lookup.
                _oResp.InternalServerError_EN(QCodes.G00012);
                OnTraza($"{QError.Exception.ToString() + ",  "}{ex.Message}");
                return _oResp;
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Metodo que permite apertura un turno de caja
        /// </summary>
        /// <param name="oBody">Objeto que contiene los datos necesario para vincular un turno de caja</param>
        /// <returns>Respuesta de de información del apertura</returns>
        public TInfo_Anonymous_DTO OpenTurn(PostCashBoxTurn oBody)
        {
            // Opening runs in this order. First it derives the business day. Next it updates the
            // user's previous turn if one is found, and builds the new turn's insert. Then it
            // creates the cash-box record, and inserts the turn only if that call succeeded. The
            // previous-turn update is executed before the cash-box call and does not depend on its
            // outcome.
            TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
            TurnModel oCashModel = new TurnModel();
            int iSQLAssignCB = 0;
            DateTime dateActual;
            string dateCB_DataBase = DataAccessLayer.Connection.GetDateTimeServer();

            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                var dateCB = Convert.ToDateTime(dateCB_DataBase);   //date server
                var yearDate = dateCB.Year;     //YEAR
                var monthDate = dateCB.Month;   //MONTH
                var dayDate = dateCB.Day;       //DAY

                //obtener dato de empresa que esta en la base de datos
                dateActual = new DateTime(yearDate, monthDate, dayDate, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                CashBoxDAL oDALCashBox = new CashBoxDAL();
                var oinitialHour = oDALCashBox.GetCompanyDetail(Key);
                var initialHour = oinitialHour.initialHour;
                var finalHour = oinitialHour.finalHour;
                initialHour = new DateTime(yearDate, monthDate, dayDate, oinitialHour.initialHour.Hour, oinitialHour.initialHour.Minute, oinitialHour.initialHour.Second);
                finalHour = new DateTime(yearDate, monthDate, dayDate, oinitialHour.finalHour.Hour, oinitialHour.finalHour.Minute, oinitialHour.finalHour.Second);

                // The same business-day rule as GetStatusTurn is applied, but no window check
                // follows, so opening proceeds at any hour.
                if (dateActual < initialHour && dateActual < finalHour && dateActual < dateCB)
                    dateCB = DateTime.Now.AddDays(-1);
                else
                    dateCB = DateTime.Now;

                //***********obtener ultimo turno*********//
                var oInfoTurn = GetDataTurn(oBody.user, dateCB, Convert.ToInt32(QCodes.turn_v_00003) == 1);
                string SQLQuery = "";
                // A found previous turn gets dateEnd set to the clock and status turn_v_00004. It
                // is then re-serialized, encrypted and written with PutCashBoxTurn, keyed by the
                // user stored in that turn and the business day.
                if (oInfoTurn.Error == QCodes.turn_v_00000)
                {
                    oInfoTurn.Data.dateEnd = DateTime.Now;
                    oInfoTurn.Data.status = QCodes.turn_v_00004;
                    SQLQuery = TurnQuery.PutCashBoxTurn;
                    SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(oInfoTurn.Data.idUser)); //---turi_user
                    // The turn's fields live only in this encrypted payload; the readers below
                    // decrypt it and deserialize it back into TurnModel.
                    SQLQuery = SQLQuery.Replace(QCodes.turn_c_72788, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oInfoTurn.Data)));
                    SQLQuery = SQLQuery.Replace(QCodes.turn_c_02160, dateCB.ToString(QCodes.turn_c_57921));
                    Tran_Exec_SqlServer(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00006) == 1);
                }

                // The new turn takes the clock as its start, the business day, the body's user and
                // status turn_v_00007; dateEnd is not assigned here.
                oCashModel.dateInit = DateTime.Now;
                oCashModel.dateCB = dateCB;
                oCashModel.idUser = oBody.user;
                oCashModel.status = QCodes.turn_v_00007;

                //monitoreo
                SQLQuery = TurnQuery.PostCashBoxTurn;
                SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(oBody.user)); //---turi_user
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_72788, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oCashModel)));
                // This insert formats the business day with turn_v_00008, while the update above
                // and the lookups use turn_c_57921.
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_02160, oCashModel.dateCB.ToString(QCodes.turn_v_00008)); //---turi_date
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_50393, SqlValue(oBody.stationId));

                /******* Apertura de caja en tblCashBox******/
                CashBoxDAL oDALCashBox2 = new CashBoxDAL();
                // The cash-box request is built from the same body through THelperJson; its two
                // date fields are then set to the business day.
                PostCashBox PostCashBoxRequest = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(oBody, Convert.ToInt32(QCodes.turn_v_00009) == 1);
                PostCashBoxRequest.fDate = dateCB;
                PostCashBoxRequest.iDate = dateCB;
                var oCashBoxModel = oDALCashBox2.PostCashBox(Key, PostCashBoxRequest, Convert.ToInt32(QCodes.turn_v_00001) == 1, lang: QCodes.turn_c_01926);

                // The turn insert runs only when the cash-box call reports success on its own DAL
                // instance. This instance's IsOK, read right after the insert, then chooses
                // between Created and the G00086 error.
                if (oDALCashBox2.IsOK)
                {
                    int iSQLOpenTurn = Tran_Exec_SqlServer(BD, SQLQuery);

                    if (!IsOK)
                    {//No existe cajón en el momento
                        _oResp.InternalServerError_EN(QCodes.G00086, QCodes.turn_c_07387);
                    }
                    else
                    {
                        _oResp.Created_EN(QCodes.turn_c_85170);
                    }
                }
                else
                {
                    // On a cash-box failure no turn row is inserted and the turn_c_16145 error is
                    // returned.
                    _oResp.InternalServerError_EN(QCodes.turn_c_16145, QCodes.turn_c_07387);
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a G00012 error; the response is returned after the finally
                // block writes the exit trace.
                _oResp.InternalServerError_EN(QCodes.G00012);
                OnTraza($"{QError.Exception.ToString() + ",  "}{ex.Message}");
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
            return _oResp;
        }
        /// <summary>
        /// Método que cierra el turno de caja actual del usuario
        /// </summary>
        /// <param name="idUser"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO CloseTurn(string idUser)
        {
            // Closing has no try block and no trace lines, so exceptions from the timestamp parse,
            // the company lookup or the query reach the caller. The business day is computed
            // inline with the same three-test rule used by the other operations.
            string dateCB_DataBase = DataAccessLayer.Connection.GetDateTimeServer();
            var dateactualNormal = Convert.ToDateTime(dateCB_DataBase);   //date server
            var yearDate = dateactualNormal.Year;     //YEAR
            var monthDate = dateactualNormal.Month;   //MONTH
            var dayDate = dateactualNormal.Day;       //DAY
            DateTime dateActual = new DateTime(yearDate, monthDate, dayDate, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            CashBoxDAL oDALCashBox = new CashBoxDAL();
            var oinitialHour = oDALCashBox.GetCompanyDetail(Key);
            var initialHour = new DateTime(yearDate, monthDate, dayDate, oinitialHour.initialHour.Hour, oinitialHour.initialHour.Minute, oinitialHour.initialHour.Second);
            var finalHour = new DateTime(yearDate, monthDate, dayDate, oinitialHour.finalHour.Hour, oinitialHour.finalHour.Minute, oinitialHour.finalHour.Second);
            var dateCB = (dateActual < initialHour && dateActual < finalHour && dateActual < dateactualNormal) ? DateTime.Now.AddDays(-1) : DateTime.Now;

            // Closing searches with the business day, using the same rule applied when opening.
            var oInfoTurn = GetDataTurn(idUser, dateCB, Convert.ToInt32(QCodes.turn_v_00010) == 1);
            // When no turn is found, the response is returned as constructed, with nothing set on
            // it here.
            if (oInfoTurn.Error == QCodes.turn_v_00000)
            {
                oInfoTurn.Data.dateEnd = DateTime.Now;
                // The closing status is turn_v_00011, unlike the turn_v_00004 written over a
                // previous turn by OpenTurn.
                oInfoTurn.Data.status = QCodes.turn_v_00011;
                string SQLQuery = TurnQuery.PutCashBoxTurn;
                SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(oInfoTurn.Data.idUser));
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_72788, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oInfoTurn.Data)));
                // The close query is stamped with the business day.
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_02160, dateCB.ToString(QCodes.turn_c_57921));

                Tran_Exec_SqlServer(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00002) == 1);
                // Success reuses the turn_c_85170 code from OpenTurn; when the update does not
                // report success, nothing is set on the response.
                if (IsOK)
                    _oResp.Created_EN(QCodes.turn_c_85170);
            }
            return _oResp;
        }

        /******OBTENER TURNO actual DE USUARIO**/
        /// <summary>
        /// Método que obtiene los datos del turno de un usuario
        /// </summary>
        /// <param name="idUser">id del usuario</param>
        /// <param name="date">fecha utilizada para buscar el turno</param>
        /// <param name="lasTurn">buscar el ultimo turno</param>
        /// <returns></returns>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> GetDataTurn(string idUser, DateTime date, Boolean lasTurn = false)
        {
            // The window is built on the calendar day of date, ignoring its time, and the end is
            // shifted when the window is overnight. The lasTurn flag picks the query, and only the
            // first returned row is decrypted. Data is assigned on both the empty and the found
            // path, but not in the catch.
            var _oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel>();
            TurnDetail oCash = new TurnDetail();
            TurnModel oCashModel = new TurnModel();
            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                CashBoxDAL oDALCashBox = new CashBoxDAL();
                var oinitialHour = oDALCashBox.GetCompanyDetail(Key);
                var initialHour = oinitialHour.initialHour;
                var finalHour = oinitialHour.finalHour;

                initialHour = new DateTime(date.Year, date.Month, date.Day, oinitialHour.initialHour.Hour, oinitialHour.initialHour.Minute, oinitialHour.initialHour.Second);
                finalHour = new DateTime(date.Year, date.Month, date.Day, oinitialHour.finalHour.Hour, oinitialHour.finalHour.Minute, oinitialHour.finalHour.Second);

                if (initialHour >= finalHour)
                    finalHour = finalHour.AddDays(Convert.ToInt32(QCodes.turn_v_00012));
                // Both templates receive the same four placeholders: the escaped user, the date
                // and the two window bounds.
                var SQLQuery = lasTurn ? TurnQuery.GetOpenTurnUser : TurnQuery.GetCashBoxTurn;
                SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(idUser)); //---turi_user
                // The date placeholder uses format turn_c_57921, while the two bounds below use
                // G00064.
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_02160, date.ToString(QCodes.turn_c_57921)); //---turi_Cashbox
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_29170, initialHour.ToString(QCodes.G00064));
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_54090, finalHour.ToString(QCodes.G00064));

                var oList = Get_List_SqlServer<GetTurnEncrypt>(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00001) == 1);
                // When several rows come back only the first is used, so which turn wins depends
                // on the query's ordering.
                if (oList.Count <= Convert.ToInt32(QCodes.turn_v_00000))
                {
                    // On an empty result the model still carries the window bounds and the user,
                    // so a caller reading Data gets the window alongside the error.
                    oCashModel.dateInit = initialHour;
                    oCashModel.dateEnd = finalHour;
                    oCashModel.idUser = idUser;
                    _oResp.InternalServerError(QCodes.turn_c_34482, QCodes.turn_c_44979, TTypeError.TArgument);
                }
                else
                {
                    string DataDec = "";
                    DataDec = oList[Convert.ToInt32(QCodes.turn_v_00000)].keyTurn;
                    // idturn is taken from the row's column after deserialization, overriding any
                    // value inside the payload. An empty id is replaced by turn_c_95376.
                    oCashModel = THelperJson.TDeserializeObjectOrDefault<TurnModel>(THelper_Encrypt_Compress.TDecrypting(DataDec));
                    oCashModel.idturn = oList[Convert.ToInt32(QCodes.turn_v_00000)].idturn;
                    if (THelperValidate.TIsNullOrEmpty(oCashModel.idturn))
                        oCashModel.idturn = QCodes.turn_c_95376;
                }

                _oResp.Data = oCashModel; //--
                return _oResp;
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError(QCodes.G00012);
                OnTraza($"{QError.Exception.ToString() + ",  "}{ex.Message}");
                return _oResp;
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
        }

        /******OBTENER ventas por turno**/
        private TListGeneric_DTO<TInfoEstatus_DTO, TurnModel> getTurnsByDate(string user, DateTime date)
        {
            // Reads the GetCashBoxTurnPast rows for a user and date, and decrypts and deserializes
            // each one into the list in the order returned. An empty result gives a G00052 error
            // with no items.
            var _oResp = new TListGeneric_DTO<TInfoEstatus_DTO, TurnModel>();
            TurnDetail oCash = new TurnDetail();
            TurnModel oCashModel = new TurnModel();

            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                var SQLQuery = TurnQuery.GetCashBoxTurnPast;
                SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(user)); //---turi_user
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_02160, date.ToString(QCodes.turn_c_57921)); //---turi_Cashbox
                var oList = Get_List_SqlServer<GetGenericKey>(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00002) == 1);
                if (oList.Count <= Convert.ToInt32(QCodes.turn_v_00000))
                {
                    _oResp.InternalServerError(QCodes.G00052, QCodes.turn_c_44979, TTypeError.TArgument);
                }
                else
                {
                    THelperLinq.TForEach(oList, item =>
                    {
                        _oResp.Data.Add(THelperJson.TDeserializeObjectOrDefault<TurnModel>(THelper_Encrypt_Compress.TDecrypting(item.key)));
                    });

                }

                return _oResp;
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError(QCodes.G00012);
                OnTraza($"{QError.Exception.ToString() + ",  "}{ex.Message}");
                return _oResp;
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Obtiene id de una empresa
        /// </summary>
        /// <returns></returns>
        public GetCompanyTurn GetCompanyTurn()
        {
            // The placeholder here is the literal ":boffice_user", filled with the escaped value
            // TFuncSP.GetBoffice derives from Key. When IsOK holds, the first row's key is
            // decrypted into the result; otherwise an empty GetCompanyTurn is returned. Exceptions
            // are rethrown to the caller after the exit trace.
            GetCompanyTurn _oResp = new GetCompanyTurn();
            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                var SQLQuery = TurnQuery.GetTurnCompany;
                SQLQuery = SQLQuery.Replace(":boffice_user", SqlValue(TFuncSP.GetBoffice(Key)));
                var oList = Get_List_SqlServer<GetGenericKey>(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00013) == 1);
                if (IsOK)
                {
                    _oResp = THelperJson.TDeserializeObjectOrDefault<GetCompanyTurn>(THelper_Encrypt_Compress.TDecrypting(oList[Convert.ToInt32(QCodes.turn_v_00000)].key));
                }
                return _oResp;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
        }

        /***** OBTENER ventas por periodo***/

        TInfo_Anonymous_DTO getTurnsByDatePeriods(string user, DateTime date)
        {
            // _closed starts true and is cleared by any turn whose end year is at least
            // turn_v_00014, while each turn below that year sets OK turn_c_61411. If no turn
            // cleared the flag, including when the list is empty, error turn_c_31137 is set. If
            // every turn cleared it, the response is returned untouched. Exceptions pass to the
            // caller unchanged.
            Boolean _closed = true;
            var _oResp = new TInfo_Anonymous_DTO();

            try
            {
                var oList = getTurnsByDate(user, date);
                THelperLinq.TForEach(oList.Data, item =>
                {
                    if (item.dateEnd.Year >= Convert.ToInt32(QCodes.turn_v_00014))
                    {
                        _closed = false;
                    }
                    else
                    {
                        _oResp.OK_EN(QCodes.turn_c_61411);
                    }
                });
                if (_closed)
                {
                    _oResp.InternalServerError_EN(QCodes.turn_c_31137, QCodes.turn_c_44978);
                }
            }
            catch (Exception)
            {
                throw;
            }


            return _oResp;
        }

        /// <summary>
        /// Works like GetDataTurn, but it filters by cash-box id instead of a business-day date. It
        /// uses the GetCashBoxTurnMin2 template and two flags on the list call, and date defaults
        /// to the current clock.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> GetDataTurnMult(string idUser, string idcb, DateTime? odate = null, Boolean lasTurn = false)
        {
            var _oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel>();
            TurnDetail oCash = new TurnDetail();
            TurnModel oCashModel = new TurnModel();
            OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            try
            {
                // Only the calendar day of date is used; its time is discarded when the bounds are
                // built below.
                DateTime date = odate ?? DateTime.Now;

                CashBoxDAL oDALCashBox = new CashBoxDAL();
                var oinitialHour = oDALCashBox.GetCompanyDetail(Key);
                DateTime initialHour = oinitialHour.initialHour;
                DateTime finalHour = oinitialHour.finalHour;

                // An overnight schedule has its end moved forward so the range stays ordered.
                initialHour = new DateTime(date.Year, date.Month, date.Day, oinitialHour.initialHour.Hour, oinitialHour.initialHour.Minute, oinitialHour.initialHour.Second);
                finalHour = new DateTime(date.Year, date.Month, date.Day, oinitialHour.finalHour.Hour, oinitialHour.finalHour.Minute, oinitialHour.finalHour.Second);
                if (initialHour >= finalHour)
                    finalHour = finalHour.AddDays(Convert.ToInt32(QCodes.turn_v_00012));

                var SQLQuery = TurnQuery.GetCashBoxTurnMin2;
                SQLQuery = SQLQuery.Replace(QCodes.turn_v_00005, SqlValue(idUser)); //---turi_user
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_12704, SqlValue(idcb)); //---turi_Cashbox
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_29170, initialHour.ToString(QCodes.G00064));
                SQLQuery = SQLQuery.Replace(QCodes.turn_c_54090, finalHour.ToString(QCodes.G00064));

                var oList = Get_List_SqlServer<GetTurnEncrypt>(BD, SQLQuery, Convert.ToInt32(QCodes.turn_v_00015) == 1, Convert.ToInt32(QCodes.turn_v_00001) == 1);
                if (oList.Count <= Convert.ToInt32(QCodes.turn_v_00000))
                {
                    // An empty result sets the error and builds a model whose idturn is the
                    // requested cash-box id.
                    _oResp.InternalServerError(QCodes.turn_c_34482, QCodes.turn_c_44979, TTypeError.TArgument);
                    oCashModel = new TurnModel();
                    oCashModel.idturn = idcb;
                }
                else
                {
                    oCashModel = THelperJson.TDeserializeObjectOrDefault<TurnModel>(THelper_Encrypt_Compress.TDecrypting(oList[Convert.ToInt32(QCodes.turn_v_00000)].keyTurn));
                    // idturn is taken from the first row's column, with no replacement for an
                    // empty value, unlike GetDataTurn.
                    oCashModel.idturn = oList[Convert.ToInt32(QCodes.turn_v_00000)].idturn;
                    _oResp.Data = oCashModel; //--
                }

                return _oResp;
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError(QCodes.G00012);
                OnTraza($"{QError.Exception.ToString() + ",  "}{ex.Message}");
                return _oResp;
            }
            finally
            {
                OnTraza(MethodBase.GetCurrentMethod().DeclaringType.FullName, _classType, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Doubles every single quote, so a value such as a'b becomes a''b inside a quoted SQL
        /// literal. A null value returns null, and string.Replace with a null replacement removes
        /// the placeholder from the query text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        ~TurnDAL()
        {
        }
    }
}
