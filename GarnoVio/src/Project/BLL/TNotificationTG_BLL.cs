/*
 * Links users to a notification channel, stores their permissions and audit policies, and sends
 * notifications. It does this through SQL Server queries taken from THelperApp templates and
 * through a remote notification API. Most public operations wrap their work in a Task that is
 * started before it is returned, and each task body rebuilds and returns the instance field
 * `_oResp`, so concurrent calls on one instance pass their results through that same field.
 * Queries are filled by replacing <<...>> placeholders, either directly with values or with {n}
 * markers whose values travel in an object array to the SQL helpers, and IsOK is read after each
 * call to decide success. The goal routine reads pending goal rows per category, builds a message,
 * saves it, posts it through PostApiGeneric and InvokeApi, and records it in history.
 */
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalvoTia.GarnoVio.SimplitPOS.Util;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Package.Api;
using System.Net;
using GarnoVio.Package.DTO;
using System.Diagnostics;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.TAuditPolitics_Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Builds on TBase_GarnoVioProject and uses its inherited members, such as BD, IsOK, Mensaje,
    /// OnTraza, BOffice and License, for database access, the status of the last SQL call, tracing,
    /// and the identity data placed in tokens and API payloads.
    /// </summary>
    public class TNotificationTG_BLL : TBase_GarnoVioProject
    {
        #region Variables SP
        /// <summary>
        /// Base address of the notification API, computed once when the instance is created;
        /// InvokeApi appends a method path such as MobileMain/JGarnoVioTG to it for every request.
        /// </summary>
        private string _URLApi = THelperApp.ArmUrlNotification();
        #endregion
        #region Contructores
        /// <summary>
        /// The constructors pass the optional key and language straight to the base constructor;
        /// apart from _URLApi, no other state is set up here.
        /// </summary>
        public TNotificationTG_BLL() : base() { }
        public TNotificationTG_BLL(string sKey) : base(sKey) { }
        public TNotificationTG_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        #endregion
        #region Metodos Publicos

        /// <summary>
        /// Registers a channel user: it refuses a userTG that already has a row, builds a token
        /// with SetInfoTG, and inserts the user row with that token, returning the token in Data on
        /// success.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostToken(GarnoVio.Project.Model.TNotificationTG_Model.PostToken oDto)
        {
            // The body runs only after Start is called below, so the caller receives a task that
            // is already scheduled and must await it to read the response.
            Task<TInfo_Anonymous_DTO> oHiloPostToken = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Replaces the shared response object so that no status or data from an earlier
                // call leaks into this one.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(THelperError.StartOn());

                try
                {
                    // GetUserTG returns null only when the detail query yields no row, so only a
                    // userTG that is not yet stored gets past this check.
                    if (THelperValidate.TIsNull(GetUserTG(oDto.userTG)))
                    {
                        var sTokenTG = SetInfoTG(oDto);
                        // An empty token means SetInfoTG produced nothing usable, and the code
                        // answers with the unknown-code error instead of inserting.
                        if (THelperValidate.TIsNullOrEmpty(sTokenTG).Equals(THelperApp.No))
                        {
                            //Generamos el Token
                            string Querytoken = THelperApp.Post_TaSpTgUser;
                            // The first three placeholders become {0}, {1} and {2}, which match
                            // the order of the object array passed to Tran_Exec_SqlServer; the
                            // token and the two remaining values are written into the query text
                            // itself.
                            Querytoken = Querytoken.Replace("<<tg_userId>>", "{0}")
                                .Replace("<<codUser>>", "{1}")
                                .Replace("<<stationId>>", "{2}")
                                .Replace("<<token>>", sTokenTG)
                                .Replace("<<tokenPwrd>>", THelper_Encrypt_Compress.TEncrypt("BAppToten002"))
                                .Replace("<<inactive>>", "BAppToten002");

                            // Each null field is turned into an empty string, so the array always
                            // holds exactly three entries, one for each marker.
                            int Result = Tran_Exec_SqlServer(BD, Querytoken, new object[] { oDto.userTG ?? "", oDto.codUser ?? "", oDto.stationId ?? "" });
                            // IsOK reflects the insert that just ran, not the earlier lookup in
                            // GetUserTG.
                            if (IsOK)
                            {
                                _oResp.Data = new
                                {
                                    token = sTokenTG,
                                    message = "Register complete."
                                };
                            }
                            else
                            {
                                _oResp.InternalServerError_EN("Register failed.");
                            }
                        }
                        else
                        {
                            _oResp.InternalServerError_EN("registration code unknown.");
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN("User already linked to the notification system.");
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                    // The tag in brackets identifies this operation in the trace; the caller only
                    // gets the generic severe message.
                    OnTraza("Error [TSP_TG_Register]: " + ex.Message);
                }
                finally
                {
                    OnTraza(THelperError.EndsOn());
                }

                return _oResp;
            });

            // Start queues the body on the current task scheduler; returning the task without
            // starting it would leave callers awaiting forever.
            oHiloPostToken.Start();
            return oHiloPostToken;
        }

        /// <summary>
        /// Lists every stored channel user, turning the stored columns data1 and data2 into the
        /// numeric status and tgid fields of each entry.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetUsers(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oHiloUsers = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(THelperError.StartOn());

                try
                {
                    // Runs the table-creation scripts first, so the read below has tables to query
                    // on a fresh database.
                    CheckTablesTG();
                    var Users = Get_List_SqlServer<TNotificationTG_Model.GetUserToken>(BD, THelperApp.Get_Users);

                    // The conversion runs before IsOK is checked; a value that cannot be decrypted
                    // or parsed throws and ends in the catch block with the severe message.
                    Users.ForEach(x =>
                    {
                        if (THelperValidate.TIsNullOrEmpty(x.data1).Equals(THelperApp.No))
                        {
                            // data1 holds an encrypted status; it is decrypted and then converted,
                            // so a decrypted "1" becomes status 1.
                            x.status = Convert.ToInt32(THelper_Encrypt_Compress.TDecrypting(x.data1));
                        }

                        if (THelperValidate.TIsNullOrEmpty(x.data2).Equals(THelperApp.No))
                        {
                            // data2 must be a plain integer string; anything non-numeric raises a
                            // FormatException here.
                            x.tgid = Convert.ToInt64(x.data2);
                        }
                    });

                    // A failed query and an empty result both give the same not-found answer,
                    // localised through lang.
                    if (IsOK)
                    {
                        if (Users.Count > THelperApp.EmptyList)
                        {
                            _oResp.Data = Users;
                        }
                        else
                        {
                            _oResp.NotFound_EN(Message.NotFoundInfo(lang));
                        }
                    }
                    else
                    {
                        _oResp.NotFound_EN(Message.NotFoundInfo(lang));
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                    OnTraza("Error [TSP_TG_Users]: " + ex.Message);
                }
                finally
                {
                    OnTraza(THelperError.EndsOn());
                }

                return _oResp;
            });

            oHiloUsers.Start();
            return oHiloUsers;
        }

        /// <summary>
        /// Returns the permission levels stored for one user; when there are none, or the query
        /// fails, it still answers OK with an empty list, so callers never need a not-found branch.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetUsersPolitc(string user, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oHiloUsers = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(THelperError.StartOn());

                try
                {
                    CheckTablesTG();

                    // The user value is written directly into the query text rather than passed as
                    // a {n} parameter.
                    var Users = Get_List_SqlServer<TNotificationTG_Model.Level>(BD, THelperApp.GetPermissonParm.Replace("<<userId>>", user));

                    if (IsOK)
                    {
                        if (Users.Count > THelperApp.EmptyList)
                        {
                            _oResp.Data = Users;
                        }
                        else
                        {
                            _oResp.Data = new List<object>();
                        }
                    }
                    else
                    {
                        // OK is set explicitly here because the failed query may have left the
                        // response in another state before the empty list is attached.
                        _oResp.OK();
                        _oResp.Data = new List<object>();
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                    OnTraza("Error [TSP_TG_PermissionGet]: " + ex.Message);
                }
                finally
                {
                    OnTraza(THelperError.EndsOn());
                }

                return _oResp;
            });

            oHiloUsers.Start();
            return oHiloUsers;
        }

        /// <summary>
        /// Replaces a user's whole permission set: the reset query and one insert per Level are
        /// joined into a single batch and run by one Tran_Exec_SqlServer call.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutPermissions(string user, List<GarnoVio.Project.Model.TNotificationTG_Model.Level> oList, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oHiloUsers = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    CheckTablesTG();

                    string Query = THelperApp.Reset_Permissions;
                    Query = Query.Replace("<<userId>>", user);
                    string Insert = "";
                    List<object> aCodParm = new List<object>();

                    // Each codParm goes in as a positional parameter, while modulo, parametro and
                    // the user are written into the text.
                    oList.ForEach(x =>
                    {
                        string InsertParm = THelperApp.Post_Permissions;
                        // The marker index is taken before Add, so it always equals the position
                        // of its value; with two levels coded "A" and "B" the inserts get {0} and
                        // {1} and aCodParm becomes ["A","B"].
                        InsertParm = InsertParm.Replace("<<CodParm>>", "{" + aCodParm.Count + "}");
                        aCodParm.Add(x.codParm ?? "");
                        InsertParm = InsertParm.Replace("<<modulo>>", x.modulo.ToString());
                        InsertParm = InsertParm.Replace("<<parametro>>", x.parametro.ToString());
                        InsertParm = InsertParm.Replace("<<userId>>", user);
                        Insert += InsertParm;
                    });
                    // With an empty oList only the reset query runs, which leaves the user with
                    // whatever the reset leaves behind and no new rows.
                    Query = Query + Insert;

                    int Result = Tran_Exec_SqlServer(BD, Query, aCodParm.ToArray());
                    if (IsOK)
                    {
                        _oResp.OK_EN(Message.UpdateSucces(lang));
                    }
                    else
                    {
                        // Mensaje carries the error text recorded by the base class for the failed
                        // batch.
                        _oResp.InternalServerError_EN(Mensaje);
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is not traced or returned here; callers see only the
                    // fixed text "Action error.".
                    _oResp.InternalServerError_EN("Action error.");
                }
                finally
                {
                }

                return _oResp;
            });

            oHiloUsers.Start();
            return oHiloUsers;
        }

        /// <summary>
        /// Builds the registration token by joining the channel user, BOffice, License and the
        /// current local time, encrypting the result and Base64-encoding it.
        /// </summary>
        private string SetInfoTG(TNotificationTG_Model.PostToken oDto)
        {
            string sInfo = "";
            try
            {
                // DateTime.Now makes the text differ between calls made at different times, so
                // registering the same user twice yields different tokens; the time format follows
                // the current culture.
                sInfo = "" + oDto.userTG + "" + BOffice + "" + License + "" + DateTime.Now.ToString();
                sInfo = THelperBase64.TBase64EncodeOrDefault(THelper_Encrypt_Compress.TEncrypt(sInfo));
            }
            catch (Exception)
            {
                // Rethrows so that PostToken's catch block handles the error and answers with the
                // severe message.
                throw;
            }

            return sInfo;
        }

        /// <summary>
        /// Looks up a stored channel user by userTG and returns the first matching row
        /// deserialized, or null when nothing matches.
        /// </summary>
        private TNotificationTG_Model.PostToken GetUserTG(string userTG)
        {
            TNotificationTG_Model.PostToken oUser = new TNotificationTG_Model.PostToken();
            try
            {
                // userTG is sent as parameter {0}, and a null value becomes an empty string before
                // the query runs.
                string Query = THelperApp.Get_UserDetail.Replace("<<tg_userId>>", "{0}");
                DataSet oData = Get_DataSet_SqlServer(BD, Query, new object[] { userTG ?? "" });

                // Only the first row is used; any further rows for the same userTG are ignored.
                if (oData.Tables[0].Rows.Count > THelperApp.EmptyList)
                {
                    oUser = THelperJson.TDeserializeObjectOrDefault<TNotificationTG_Model.PostToken>(oData.Tables[0].Rows[0]);
                }
                else
                {
                    oUser = null;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return oUser;
        }

        /// <summary>
        /// Checks whether a token's bot is active by reading its stored status, decrypting it and
        /// comparing it with THelperApp.No.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> VerifyToken(GarnoVio.Project.Model.TNotificationTG_Model.VerificateToken obj)
        {
            Task<TInfo_Anonymous_DTO> oHiloUsers = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(THelperError.StartOn());

                try
                {
                    // The token is sent as positional parameter {0} of the verify query.
                    var Response = Get_DataSet_SqlServer(BD, THelperApp.Get_VerifyToken.Replace("<<token>>", "{0}"), new object[] { obj.token });

                    if (IsOK)
                    {
                        // Row 0 is read without a row-count check; a token with no row raises an
                        // index error, which ends in the catch block with the severe message
                        // rather than "Register not found.".
                        if (THelper_Encrypt_Compress.TDecrypting(Response.Tables[0].Rows[0]["status"].ToString()).Equals(THelperApp.No))
                        {
                            _oResp.OK_EN("Active");
                        }
                        else
                        {
                            _oResp.InternalServerError_EN("Bot disabled");
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN("Register not found.");
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                    OnTraza("Error [TSP_TG_VerifyTokenGoals]: " + ex.Message);
                }
                finally
                {
                    OnTraza(THelperError.EndsOn());
                }

                return _oResp;
            });

            oHiloUsers.Start();
            return oHiloUsers;
        }

        /// <summary>
        /// Sends a notification: it applies the message template, stops early if the permission
        /// query finds a row, then stores the message with its recipient list and polls history
        /// until the sender reports back or obj.timeRequest milliseconds pass.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> SendNotification(GarnoVio.Project.Model.TNotificationTG_Model.SendNotification obj)
        {
            Task<TInfo_Anonymous_DTO> oHiloUsers = new Task<TInfo_Anonymous_DTO>(() =>
            {
                Random rnd = new Random();
                string uniqueSpId = rnd.Next(888888, 999999).ToString();
                Stopwatch stopWatch = new Stopwatch();
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // The template is applied only to a non-empty message, so an empty message
                    // stays empty.
                    if (obj.message != "")
                    {
                        obj.message = MessageTemplateNotification(obj);
                    }
                    string Query = THelperApp.Get_OwnPermission;
                    Query = Query.Replace("<<modulo>>", obj.modulo.ToString());
                    Query = Query.Replace("<<CodParm>>", "{1}");
                    Query = Query.Replace("<<parametro>>", obj.parametro.ToString());
                    Query = Query.Replace("<<userId>>", "{0}");

                    // userId and codParm fill markers {0} and {1}; calling ToString on either of
                    // them throws if it is null.
                    var GetPermission = Get_DataSet_SqlServer(BD, Query, new object[] { obj.userId.ToString(), obj.codParm.ToString() });

                    // Any row here ends the call at once with an OK status and the text
                    // "Authentication Required.", and nothing is sent.
                    if (GetPermission.Tables[0].Rows.Count > THelperApp.EmptyList)
                    {
                        _oResp.OK_EN("Authentication Required.");
                        return _oResp;
                    }

                    // Timing starts only after the permission check, so the timeRequest budget
                    // covers the recipient query, the insert and the polling loop.
                    stopWatch.Start();
                    Query = THelperApp.Get_UsersAuthorize;
                    Query = Query.Replace("<<modulo>>", obj.modulo.ToString());
                    Query = Query.Replace("<<CodParm>>", "{0}");
                    Query = Query.Replace("<<parametro>>", obj.parametro.ToString());

                    var Users = Get_List_SqlServer<TNotificationTG_Model.GetUsersAuthorize>(BD, Query, true, false, new object[] { obj.codParm.ToString() });

                    if (IsOK)
                    {
                        //Obtenemos la lista de usuarios a notificar
                        string lstTG_IdUser = "";
                        // Builds a pipe-separated list of recipient ids; data2 values "11" and
                        // "22" give "11|22|" here, and the next step trims this to "11|22".
                        Users.ForEach(x =>
                        {
                            lstTG_IdUser = lstTG_IdUser + x.data2 + "|";
                        });
                        // With no recipients the string is empty, and Substring with length -1
                        // throws ArgumentOutOfRangeException, which the catch block turns into the
                        // severe message.
                        lstTG_IdUser = lstTG_IdUser.Substring(0, lstTG_IdUser.Length - 1);

                        //Registramos el Mensaje.
                        Query = THelperApp.Post_TaSpTgNotify;
                        // The unique id comes from the request object and is passed as parameter
                        // {0}.
                        Query = Query.Replace("<<uniqueSpId>>", "{0}");
                        // The message and the recipient list are encrypted and written into the
                        // query text; only the unique id travels as a parameter.
                        Query = Query.Replace("<<message>>", THelper_Encrypt_Compress.TEncrypt(obj.message).ToString());
                        Query = Query.Replace("<<widthJson>>", THelper_Encrypt_Compress.TEncrypt(lstTG_IdUser).ToString());

                        var Response = Get_DataSet_SqlServer(BD, Query, new object[] { obj.uniqueSpId.ToString() });

                        if (IsOK)
                        {
                            // nCode from the first row of the insert result identifies the
                            // notification that the loop below waits for.
                            var nCode = Response.Tables[0].Rows[0]["nCode"].ToString();
                            // result marks a timeout, getout ends the loop, and Automatic defaults
                            // to true for the case where history never overrides it.
                            bool result = !THelperApp.Yes;
                            bool getout = !THelperApp.Yes;
                            bool Automatic = THelperApp.Yes;
                            string TotalUser = "";
                            string msg = "";

                            // The loop polls the history query back to back with no pause until a
                            // row appears or the elapsed time passes obj.timeRequest.
                            while (!getout.Equals(THelperApp.Yes))
                            {
                                Query = THelperApp.Get_NotifyHistory;
                                Query = Query.Replace("<<nCode>>", nCode.ToString());

                                // This overload takes no BD argument, unlike the other queries in
                                // this method.
                                Response = Get_DataSet_SqlServer(Query);

                                if (IsOK.Equals(false))
                                {
                                    // A failing query keeps the loop going until the deadline;
                                    // with timeRequest 3000 the loop gives up once more than 3
                                    // seconds have passed since the stopwatch started.
                                    if (stopWatch.Elapsed > TimeSpan.FromMilliseconds(obj.timeRequest))
                                    {
                                        getout = THelperApp.Yes;
                                        result = THelperApp.Yes;
                                    }
                                }
                                else
                                {
                                    // The first history row supplies the Automatic flag, the total
                                    // user count and the text shown to the caller, and it ends the
                                    // loop without setting the timeout flag.
                                    if (Response.Tables[0].Rows.Count > THelperApp.EmptyList)
                                    {
                                        Automatic = Convert.ToBoolean(Response.Tables[0].Rows[0]["Automatic"]);
                                        TotalUser = Response.Tables[0].Rows[0]["TotalUser"].ToString();
                                        msg = Response.Tables[0].Rows[0]["msg"].ToString();
                                        getout = THelperApp.Yes;
                                    }
                                    else if (stopWatch.Elapsed > TimeSpan.FromMilliseconds(obj.timeRequest))
                                    {
                                        getout = THelperApp.Yes;
                                        result = THelperApp.Yes;
                                    }
                                }
                            }

                            // A timeout takes precedence over any value read from history.
                            if (result) _oResp.InternalServerError_EN("Timeout Error");
                            else
                            {
                                if (Automatic.Equals(true))
                                {
                                    _oResp.OK_EN("Users reached: " + msg);
                                }
                                else
                                {
                                    // msg and TotalUser are appended with no separator between
                                    // them.
                                    _oResp.NotFound_EN("Authorized users not found" + msg + "" + TotalUser);
                                }
                            }
                        }
                        else
                        {
                            _oResp.InternalServerError_EN("Processing Error.");
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN("Data Error.");
                    }

                    stopWatch.Stop();
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                    stopWatch.Stop();
                }
                finally
                {
                }

                return _oResp;
            });

            oHiloUsers.Start();
            return oHiloUsers;
        }

        /// <summary>
        /// Starts CheckGoalsFromTemp on a task; lang does not affect the result.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTypeGoals(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oHiloGoals = new Task<TInfo_Anonymous_DTO>(CheckGoalsFromTemp);
            oHiloGoals.Start();
            return oHiloGoals;
        }

        /// <summary>
        /// Returns the audit policy stored for a user, decrypted from its key column, or a default
        /// policy with four blank entries when no row exists.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetPoliticsAuditByUser(int id, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oHiloPolitics = new Task<TInfo_Anonymous_DTO>(() =>
            {
                try
                {
                    string Query = THelperApp.GETTaspTgAuditPolitics;
                    Query = Query.Replace("<<userId>>", id.ToString());
                    // The user id is written into the query text, and the single row is read into
                    // a GetGenericKey.
                    var Politic = Get_Object_SqlServer<GetGenericKey>(BD, Query);

                    if (THelperValidate.TIsNull(Politic).Equals(THelperApp.No))
                    {
                        // The stored key is encrypted JSON: it is decrypted first and then
                        // deserialized into a PostPolitic.
                        PostPolitic oPolitic = Politic == null ? null : THelperJson.TDeserializeObjectOrDefault<PostPolitic>(THelper_Encrypt_Compress.TDecrypting(Politic.key));
                        _oResp.Data = oPolitic;
                    }
                    else
                    {
                        // The default always has the same shape, with four inactive blank entries,
                        // active false, an empty email and the requested userId, so callers can
                        // bind it like a stored policy.
                        List<AuditPolitic> oList = new List<AuditPolitic>();
                        oList.Add(new AuditPolitic { active = false, name = "", id = "", value = "" });
                        oList.Add(new AuditPolitic { active = false, name = "", id = "", value = "" });
                        oList.Add(new AuditPolitic { active = false, name = "", id = "", value = "" });
                        oList.Add(new AuditPolitic { active = false, name = "", id = "", value = "" });
                        _oResp.Data = new PostPolitic { active = false, email = "", userId = id, politics = oList };
                    }
                }
                catch (Exception)
                {
                    // The exception is rethrown, so the returned task faults and awaiting it
                    // rethrows; _oResp is not reset in this method, so Data is set on whatever
                    // response object the instance currently holds.
                    throw;
                }

                return _oResp;
            });

            oHiloPolitics.Start();
            return oHiloPolitics;
        }

        /// <summary>
        /// Synchronously reads every stored audit policy and returns one decrypted PostPolitic per
        /// row, or an empty list when the query returns null.
        /// </summary>
        public List<PostPolitic> GetPoliticsAudit()
        {
            List<PostPolitic> oPolitics = new List<PostPolitic>();
            try
            {
                string Query = THelperApp.GETTaspTgAuditPoliticsAll;
                var List = Get_List_SqlServer<GetGenericKey>(BD, Query);

                if (THelperValidate.TIsNull(List).Equals(THelperApp.No))
                {
                    List.ForEach(x =>
                    {
                        // A key that cannot be decrypted or deserialized contributes whatever
                        // TDeserializeObjectOrDefault returns for it.
                        oPolitics.Add(THelperJson.TDeserializeObjectOrDefault<PostPolitic>(THelper_Encrypt_Compress.TDecrypting(x.key)));
                    });
                }
            }
            catch (Exception)
            {
                throw;
            }

            return oPolitics;
        }
        #endregion

        #region GoalsFromTemp
        /// <summary>
        /// Starts the goal-notification run on a task and returns it without waiting.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CheckGoals()
        {
            Task<TInfo_Anonymous_DTO> oHiloGoals = new Task<TInfo_Anonymous_DTO>(ProcessGoals);
            oHiloGoals.Start();
            return oHiloGoals;
        }

        /// <summary>
        /// Runs the goal categories in a fixed order: general, customer, seller, category, item and
        /// service. Each category method catches its own errors, so a failure in one does not stop
        /// the next.
        /// </summary>
        private TInfo_Anonymous_DTO ProcessGoals()
        {
            try
            {
                // CheckTablesTG sits inside the same try block, so if it throws, no category runs
                // and the error is discarded.
                CheckTablesTG();
                string General = GetGoalsGeneral();
                GetGoalsGeneralCod();
                string Seller = GetGoalsGeneralSeller();
                string Category = GetGoalsGeneralCat();
                string Item = GetGoalsGeneralItem();
                string Serv = GetGoalsGeneralServ();
            }
            catch (Exception)
            {
            }

            // SaveHistoricalMessages replaces _oResp for every message, so the value returned here
            // is the one left by the last history save, or the previous response if nothing was
            // sent.
            return _oResp;
        }

        /// <summary>
        /// Returns the list of goal types: ids 1 to 6, each paired with a value taken from
        /// THelperApp.
        /// </summary>
        private TInfo_Anonymous_DTO CheckGoalsFromTemp()
        {
            int Action = 1;

            try
            {
                CheckTablesTG();
                List<GetGenericInfoI> oList = new List<GetGenericInfoI>();
                oList.Add(new GetGenericInfoI { id = 1, name = THelperApp.Get_TaSpTgGoalsGeneral_Amount });
                oList.Add(new GetGenericInfoI { id = 2, name = THelperApp.Get_TaSpTgGoals_General_transacctions });
                oList.Add(new GetGenericInfoI { id = 3, name = THelperApp.Get_TaSpTgGoals_General_units });
                oList.Add(new GetGenericInfoI { id = 4, name = THelperApp.Post_TaSpTgGoals_Customer });
                oList.Add(new GetGenericInfoI { id = 5, name = THelperApp.Post_TaSpTgGoals_Seller });
                oList.Add(new GetGenericInfoI { id = 6, name = THelperApp.Post_TaSpTgGoals_Category });
                _oResp.Data = oList;
            }
            catch (Exception ex)
            {
                throw;
            }

            return _oResp;
        }

        /// <summary>
        /// Processes general goals by sending the three general queries as one batch. For each row
        /// it builds the message, saves it, posts it to the API, records the history and then marks
        /// the row as notified.
        /// </summary>
        private string GetGoalsGeneral()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_General_Amount + "" + THelperApp.GetTaspTgGoals_General_transacctions + "" + THelperApp.GetTaspTgGoals_General_units;
                var List = Get_List_SqlServer<GetGoalsTableGeneral>(BD, Query);

                // An exception in any row ends the loop for all remaining rows, because the catch
                // block surrounds the whole ForEach.
                List.ForEach(x =>
                {
                    //Construimos el mensaje;
                    StrMessage = SetMessageFromGoal(x);
                    
                    //Guardamos la notificacion en en el sistema
                    this.SaveNotificationGoal(StrMessage, x);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    // Each row gets a one-element recipient list, and tgid comes from decrypting
                    // data2 and parsing the result as a long.
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    // The API response is not examined; history is saved whether or not the post
                    // succeeded.
                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    TInfo_Anonymous_DTO ApiResult = SaveHistoricalMessages(Users);
                    #endregion
                    
                    //Actualizamos datos de notificacion del temp
                    this.UpdateStatusFromMessage(x);
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Processes customer goals: each row's message starts with "Customer", and it is saved
        /// through SaveNotificationGoal_Cod with opc 1 before being posted and recorded.
        /// </summary>
        private string GetGoalsGeneralCod()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_Customer;
                var List = Get_List_SqlServer<GetGoalsTableGeneralCod>(BD, Query);

                List.ForEach(x =>
                {
                    //Construimos el mensaje;
                    StrMessage = SetMessageFromGoal(x, "Customer");
                    
                    //Guardamos la notificacion en en el sistema
                    var Item = this.SaveNotificationGoal_Cod(StrMessage, x, 1);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    SaveHistoricalMessages(Users);
                    #endregion
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Processes seller goals in the same way, using the prefix "Seller" and opc 2 when saving.
        /// </summary>
        private string GetGoalsGeneralSeller()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_Seller;
                var List = Get_List_SqlServer<GetGoalsTableGeneralCod>(BD, Query);

                List.ForEach(x =>
                {
                    //Construimos el mensaje
                    StrMessage = SetMessageFromGoal(x, "Seller");
                    
                    //Guardamos la notificacion en en el sistema
                    this.SaveNotificationGoal_Cod(StrMessage, x, 2);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    TInfo_Anonymous_DTO ApiResult = SaveHistoricalMessages(Users);
                    #endregion
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Processes category goals in the same way, using the prefix "Category" and opc 3 when
        /// saving.
        /// </summary>
        private string GetGoalsGeneralCat()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_Category;
                var List = Get_List_SqlServer<GetGoalsTableGeneralCod>(BD, Query);

                List.ForEach(x =>
                {
                    //Construimos el mensaje
                    StrMessage = SetMessageFromGoal(x, "Category");
                    
                    //Guardamos la notificacion en en el sistema
                    this.SaveNotificationGoal_Cod(StrMessage, x, 3);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    TInfo_Anonymous_DTO ApiResult = SaveHistoricalMessages(Users);
                    #endregion
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Processes item goals in the same way, using the prefix "Item" and opc 4 when saving.
        /// </summary>
        private string GetGoalsGeneralItem()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_Item;
                var List = Get_List_SqlServer<GetGoalsTableGeneralCod>(BD, Query);

                List.ForEach(x =>
                {
                    //Construimos el mensaje
                    StrMessage = SetMessageFromGoal(x, "Item");
                    
                    //Guardamos la notificacion en en el sistema
                    var Item = this.SaveNotificationGoal_Cod(StrMessage, x, 4);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    SaveHistoricalMessages(Users);
                    #endregion
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Processes service goals in the same way, using the prefix "Serv" and opc 5 when saving.
        /// </summary>
        private string GetGoalsGeneralServ()
        {
            string sMesage = "";
            string StrMessage = "";
            try
            {
                string Query = THelperApp.GetTaspTgGoals_Serv;
                var List = Get_List_SqlServer<GetGoalsTableGeneralCod>(BD, Query);

                List.ForEach(x =>
                {
                    //Construimos el mensaje
                    StrMessage = SetMessageFromGoal(x, "Serv");
                    
                    //Guardamos la notificacion en en el sistema
                    var Item = this.SaveNotificationGoal_Cod(StrMessage, x, 5);

                    #region POST
                    var Users = new List<TNotificationTG_Model.SendNotificationToApi>();
                    Users.Add(new TNotificationTG_Model.SendNotificationToApi
                    {
                        message = StrMessage,
                        tgid = Convert.ToInt64(THelper_Encrypt_Compress.TDecrypting(x.data2)),
                        boffice = this.BOffice,
                        nroLot = GetNroLot(),
                        withConfirm = false,
                        stageId = "stageUniqueId",
                        source = "POS"
                    });

                    var Response = PostApiGeneric<List<TNotificationTG_Model.SendNotificationToApi>>("SendNotification", Users);
                    TInfo_Anonymous_DTO ApiResult = SaveHistoricalMessages(Users);
                    #endregion
                });
            }
            catch (Exception ex)
            {
            }

            return sMesage;
        }

        /// <summary>
        /// Saves a general goal notification by filling the template with the goal's period fields,
        /// the message and the user, and returns the id read back as a scalar.
        /// </summary>
        public int SaveNotificationGoal(string message, GetGoalsTableGeneral obj)
        {
            int xRet = 0;
            try
            {
                string Query = THelperApp.GetStatusTaSPGoalSendMessage;
                Query = Query.Replace("<<descrip>>", obj.descrip);
                Query = Query.Replace("<<recurrency>>", obj.recurrency);
                Query = Query.Replace("<<message>>", message);
                Query = Query.Replace("<<day>>", obj.day);
                Query = Query.Replace("<<week>>", obj.week);
                Query = Query.Replace("<<month>>", obj.month);
                Query = Query.Replace("<<year>>", obj.year);
                Query = Query.Replace("<<userId>>", obj.idUserToken.ToString());
                // A null scalar gives THelperApp.EmptyList, and any exception is swallowed,
                // leaving the return value at 0.
                var Id = Get_Scalar_SqlServer(BD, Query);
                if (THelperValidate.TIsNull(Id).Equals(THelperApp.No))
                {
                    xRet = Convert.ToInt32(Id);
                }
                else
                {
                    xRet = THelperApp.EmptyList;
                }
            }
            catch (Exception ex)
            {
            }

            return xRet;
        }

        /// <summary>
        /// Saves a code-based goal notification; opc selects the table and key column, with 1 for
        /// customer, 2 for seller, 3 for category, 4 for item and 5 for service.
        /// </summary>
        public int SaveNotificationGoal_Cod(string message, GetGoalsTableGeneralCod obj, int opc)
        {
            int xRet = 0;
            try
            {
                var Query = "";
                Query = THelperApp.GetStatusTaSPGoalSendMessageColumn;

                // Any other opc value leaves the <<codigo>>, <<Table>> and <<Column>> placeholders
                // unreplaced in the query.
                if (opc == 1)
                {
                    Query = Query.Replace("<<codigo>>", obj.cod);
                    Query = Query.Replace("<<Table>>", "TaSpTgGoalsCust");
                    Query = Query.Replace("<<Column>>", "codCust");
                }
                else if (opc == 2)
                {
                    Query = Query.Replace("<<codigo>>", obj.cod);
                    Query = Query.Replace("<<Table>>", "TaSpTgGoalsSel");
                    Query = Query.Replace("<<Column>>", "codSel");
                }
                else if (opc == 3)
                {
                    Query = Query.Replace("<<codigo>>", obj.cod);
                    Query = Query.Replace("<<Table>>", "TaSpTgGoalsCategory");
                    Query = Query.Replace("<<Column>>", "codCategory");
                }
                else if (opc == 4)
                {
                    Query = Query.Replace("<<codigo>>", obj.cod);
                    Query = Query.Replace("<<Table>>", "TaSpTgGoalsItem");
                    Query = Query.Replace("<<Column>>", "codItem");
                }
                else if (opc == 5)
                {
                    Query = Query.Replace("<<codigo>>", obj.cod);
                    Query = Query.Replace("<<Table>>", "TaSpTgGoalsServ");
                    Query = Query.Replace("<<Column>>", "codServ");
                }
                // These replacements apply to every opc and mirror SaveNotificationGoal, so both
                // templates receive the same period fields.
                Query = Query.Replace("<<descrip>>", obj.descrip);
                Query = Query.Replace("<<recurrency>>", obj.recurrency);
                Query = Query.Replace("<<message>>", message);
                Query = Query.Replace("<<day>>", obj.day);
                Query = Query.Replace("<<week>>", obj.week);
                Query = Query.Replace("<<month>>", obj.month);
                Query = Query.Replace("<<year>>", obj.year);
                Query = Query.Replace("<<userId>>", obj.idUserToken.ToString());
                var Id = Get_Scalar_SqlServer(BD, Query);
                if (THelperValidate.TIsNull(Id).Equals(THelperApp.No))
                {
                    xRet = Convert.ToInt32(Id);
                }
                else
                {
                    xRet = THelperApp.EmptyList;
                }
            }
            catch (Exception ex)
            {
            }

            return xRet;
        }

        /// <summary>
        /// Marks a general goal row as notified, using the same description, recurrency, period and
        /// user keys as SaveNotificationGoal but no message; errors are swallowed.
        /// </summary>
        public void UpdateStatusFromMessage(GetGoalsTableGeneral obj)
        {
            try
            {
                string Query = THelperApp.UpdateStatusTaSPGoalSendMessage;
                Query = Query.Replace("<<descrip>>", obj.descrip);
                Query = Query.Replace("<<recurrency>>", obj.recurrency);
                Query = Query.Replace("<<day>>", obj.day);
                Query = Query.Replace("<<week>>", obj.week);
                Query = Query.Replace("<<month>>", obj.month);
                Query = Query.Replace("<<year>>", obj.year);
                Query = Query.Replace("<<userId>>", obj.idUserToken.ToString());
                var Result = Tran_Exec_SqlServer(BD, Query);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the text of a general goal message, choosing the wording by the goal id.
        /// </summary>
        public string SetMessageFromGoal(GetGoalsTableGeneral obj)
        {
            string Message = "";
            string StrDesMessage = "";

            // goal is rewritten in place as currency text under the current culture, so 1500
            // becomes "$1,500.00" under en-US; the caller's object keeps this formatted value.
            obj.goal = Convert.ToDecimal(obj.goal).ToString("C");

            // Ids below 3 use the sales wording, 3 to 5 the transactions wording, 6 and 7 the
            // units wording, and id 8 or above leaves the text empty.
            if (obj.id < 3) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<SALES>> goal";
            else if (obj.id < 6) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<TRANSACCIONES>> goal";
            else if (obj.id < 8) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<UNIDADES>> goal";

            Message = "<<MSG>>";
            Message = Message.Replace("<<MSG>>", StrDesMessage);
            Message = Message.Replace("<<recurrency>>", obj.recurrency);
            Message = Message.Replace("<<currency>>", obj.goalCurrency);
            Message = Message.Replace("<<goal>>", obj.goal);

            return Message;
        }

        /// <summary>
        /// Same wording rules as the general overload, with initMessage placed in front and
        /// separated by a space.
        /// </summary>
        public string SetMessageFromGoal(GetGoalsTableGeneralCod obj, string initMessage)
        {
            string Message = "";
            string StrDesMessage = "";

            obj.goal = Convert.ToDecimal(obj.goal).ToString("C");

            if (obj.id < 3) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<SALES>> goal.";
            else if (obj.id < 6) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<TRANSACCIONES>> goal.";
            else if (obj.id < 8) StrDesMessage = "This month you have reached <<POR_ALCANZAR>>% of your <<UNIDADES>> goal.";

            // With initMessage "Seller" and id 1, the result starts "Seller This month you have
            // reached".
            Message = "<<initMessage>> <<MSG>>";
            Message = Message.Replace("<<initMessage>>", initMessage);
            Message = Message.Replace("<<MSG>>", StrDesMessage);
            Message = Message.Replace("<<descripMaster>>", obj.descripMaster);
            Message = Message.Replace("<<recurrency>>", obj.recurrency);
            Message = Message.Replace("<<currency>>", obj.goalCurrency);
            Message = Message.Replace("<<goal>>", obj.goal);

            return Message;
        }

        /// <summary>
        /// Turns a notification request into its final text by template type, falling back to the
        /// original message for any other type or on any error.
        /// </summary>
        public string MessageTemplateNotification(TNotificationTG_Model.SendNotification obj)
        {
            try
            {
                string message = "";
                switch (obj.templateType)
                {
                    // For pending sales, userId 7, stationId "S1" and message "3" give "Pending
                    // Sales in device 7 with S1 has 3".
                    case (int)TemplateNotification.PendingSalesInDevice:
                        message = message + "Pending Sales in device " + obj.userId + "";
                        message = message + " with " + obj.stationId + "";
                        message = message + " has " + obj.message + "";
                        return message;
                    default:
                        return obj.message;
                }
            }
            catch (Exception)
            {
                return obj.message;
            }
        }
        #endregion

        #region ServicesAPI
        /// <summary>
        /// Serializes obj to JSON, encrypts it, and wraps it with the action name in a
        /// TJsonGeneric_Model that is posted to MobileMain/JGarnoVioTG.
        /// </summary>
        public (int Code, string Mensaje, string Data, HttpStatusCode httpCode, bool oEstatus) PostApiGeneric<T>(string sAction, T obj) where T : class
        {
            var vMet = new TJsonGeneric_Model();
            vMet.Action = sAction;
            vMet.Json = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
            return Post(@"MobileMain/JGarnoVioTG", vMet);
        }

        /// <summary>
        /// Serializes any object to JSON and sends it as a POST through InvokeApi.
        /// </summary>
        public (int Code, string Mensaje, string Data, HttpStatusCode httpCode, bool oEstatus) Post(string sMet, object obj)
            => InvokeApi(sMet, THelperJson.TSerializeObjectOrDefault(obj), "POST");

        /// <summary>
        /// Performs one HTTP call with Basic authorization and JSON in both directions, and returns
        /// the API's code and message, its data as a string, the HTTP status, and a flag that is
        /// true only when the code is 0.
        /// </summary>
        public (int Code, string Mensaje, string Data, HttpStatusCode httpCode, bool oEstatus) InvokeApi(string sMet,
            string sRequest, string sType)
        {
            // These defaults are returned unchanged if the request object cannot be set up.
            int sCode = (int)ErrorCode.NotFound;
            string sMensaje = "";
            string sData = "";
            HttpStatusCode httpStatus = HttpStatusCode.BadRequest;
            bool bEstatus = false;

            var oRequest = new TInvokeWS_45();

            try
            {
                // The Basic credentials are built from an empty user name and the password value
                // taken from THelperApp.
                var sUser = "";
                var sPwd = THelperApp.Get_LinPwd;

                oRequest.ContentType = GarnoVioContentType.Json;
                oRequest.Url = _URLApi + sMet;
                oRequest.TypeAuthorizationWS = TypeAuthorizationWS.Basic;
                oRequest.AuthorizationWS = THelperUrlBase64.SetAuthorizationWS(sUser, sPwd);
                oRequest.TypeRequestDataWS = TypeRequestDataWS.JSON;
                oRequest.TypeResponseDataWS = TypeResponseDataWS.JSON;

                // A request body is attached only for POST and PUT; GET sends none.
                switch (sType)
                {
                    case "POST":
                    case "PUT":
                        oRequest.StrRequest = sRequest;
                        break;
                    default:
                        break;
                }

                // Any other sType sends nothing, and the result comes from whatever state the
                // request object reports.
                switch (sType)
                {
                    case "GET":
                        oRequest.Get();
                        break;
                    case "POST":
                        oRequest.Post();
                        break;
                    case "PUT":
                        oRequest.Put();
                        break;
                    default:
                        break;
                }

                httpStatus = oRequest.HttpCode;

                // On a transport failure, the request's own error code and message become the
                // result.
                if (oRequest.IsOK.Equals(false))
                {
                    SetResult(oRequest.Error, oRequest.Mensaje, out sCode, out sMensaje, out bEstatus);
                }
                else
                {
                    // Anonymous template for the expected reply, an object with errorCode, message
                    // and data, used to deserialize the response text.
                    var oObject = new
                    {
                        errorCode = 0,
                        message = "",
                        data = new object()
                    };
                    var oRespone = THelperJson.TDeserializeObjectAnonymousOrDefault(oRequest.StrResponse, oObject);
                    SetResult(oRespone.errorCode, oRespone.message, out sCode, out sMensaje, out bEstatus);

                    // data is returned as its string form, or null when the reply has no data.
                    sData = oRespone.data?.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception gives the generic error code with the exception message and a
                // false status.
                SetResult((int)ErrorCode.Error, ex.Message, out sCode, out sMensaje, out bEstatus);
            }
            finally
            {
                // The request is disposed on every path, including after an exception.
                oRequest.Dispose();
                oRequest = null;
            }

            return (sCode, sMensaje, sData, httpStatus, bEstatus);
        }

        /// <summary>
        /// Copies the code and message to the outputs and sets the status flag, so code 0 gives
        /// true and any other value gives false.
        /// </summary>
        private static void SetResult(int nCode, string sMsg, out int sCode, out string sMensaje, out bool bEstatus)
        {
            sCode = nCode;
            sMensaje = sMsg;
            bEstatus = nCode == 0;
        }
        #endregion

        #region GenericService
        /// <summary>
        /// Records one history row per recipient and replaces the shared _oResp with a fresh
        /// response that shows an error only if a row fails.
        /// </summary>
        private TInfo_Anonymous_DTO SaveHistoricalMessages(List<TNotificationTG_Model.SendNotificationToApi> oUsers)
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(THelperError.StartOn());
            try
            {
                // An exception in one recipient stops the remaining inserts; rows already written
                // stay, since each insert runs as its own call.
                oUsers.ForEach(x =>
                {
                    var Query = THelperApp.SaveHistoricalTranMessage;
                    Query = Query.Replace("<<tgid>>", x.tgid.ToString());
                    Query = Query.Replace("<<userId>>", x.user.ToString());
                    Query = Query.Replace("<<nroLot>>", x.nroLot);
                    Query = Query.Replace("<<message>>", x.message);
                    Query = Query.Replace("<<boffice>>", x.boffice);
                    Query = Query.Replace("<<stageId>>", x.stageId);

                    Tran_Exec_SqlServer(BD, Query);
                });
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(THelperLanguage.GetMsgSevereMobile());
                OnTraza("Error: " + ex.Message);
            }
            finally
            {
                OnTraza(THelperError.EndsOn());
            }

            return _oResp;
        }

        /// <summary>
        /// Returns the lot number for an outgoing message, taken from a database scalar with a
        /// random fallback.
        /// </summary>
        public string GetNroLot()
        {
            Random rnd = new Random();
            // Random.Next excludes its upper bound, so the fallback lies between 5 and 19.
            int rNroLot = rnd.Next(5, 20);
            try
            {
                // As written, 88+1-88 is 1, any integer modulo 1 is 0, and adding 88 gives 88, so
                // a successful query returns "88".
                var Query = @"SELECT convert(int,RAND()*1000)%(88+1-88)+88 as Ok";
                var Response = Get_Scalar_SqlServer(BD, Query);

                if (IsOK)
                {
                    return Response.ToString();
                }
                else
                {
                    return rNroLot.ToString();
                }
            }
            catch (Exception ex)
            {
                return rNroLot.ToString();
            }
        }

        ~TNotificationTG_BLL()
        {
        }
        #endregion

        #region Execution Methods
        /// <summary>
        /// Runs the creation scripts for the user and permission tables, in that order, through the
        /// overload without BD; errors are rethrown to the calling operation's catch block.
        /// </summary>
        public void CheckTablesTG()
        {
            try
            {
                Tran_Exec_SqlServer(THelperApp.Create_TaSpTgUser);
                var a = Tran_Exec_SqlServer(THelperApp.Create_TaSpTgPermissions);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the notify creation script only when action is true, and discards any error it
        /// raises.
        /// </summary>
        public void CheckNotifyProd(bool action = true)
        {
            try
            {
                if (action)
                {
                    var a = Tran_Exec_SqlServer(THelperApp.Create_GarnoVio_Notify_Prod);
                }
            }
            catch (Exception ex)
            {
            }
        }        
        #endregion
    }
}
