using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using GarnoVio.Project.Model;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Project;
using static GarnoVio.SimplitPOS.Model.UserRest;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Data-access class whose operations share the instance members _oResp, IsOK, MensajeDev, BD
    /// and Key. GetPasswordSaintEncrypt and GetPasswordSaintDecrypt are a matched pair.
    /// GetPoliticsRest supplies a default permission list, and GetSettingPolitics merges
    /// branch-wide settings into a user's list.
    /// </summary>
    public class UserDAL : TBaseProyectDAL
    {
        private DataSet _oDataSet;

        /// <summary>
        /// Name of the trace log written by ImpTraza. It is fixed once in the constructor, so an
        /// instance keeps writing the same file however long it lives.
        /// </summary>
        private string sFileNameLog;
        // Trace labels of a request and its answer, and the read options of the queries (the base class defaults).
        private const string SolicitudExt = "Solicitud", RespuestaExt = "Respuesta";
        private const bool _ToReTry = true, _no_Exec = false;

        /// <summary>
        /// The log name is "UserLog" plus the date and hour. "hh" is the 12-hour clock, so
        /// instances built at 09:15 and at 21:15 on the same day both get a name ending in "09".
        /// </summary>
        public UserDAL()
            : base()
        {
            sFileNameLog = "UserLog" + DateTime.Now.ToString("yyyyMMddhh");
        }

        /// <summary>
        /// Same as the parameterless constructor, but hands sKey to the base constructor.
        /// </summary>
        public UserDAL(string sKey)
           : base(sKey)
        {
            sFileNameLog = "UserLog" + DateTime.Now.ToString("yyyyMMddhh");
        }

        /// <summary>
        /// Creates a user. It checks the argument, scatters a long enough password into the user's
        /// three stored data strings, and fills the insert template. When UserRest is set it also
        /// appends the permission insert and the PIN block. Nothing runs against the database
        /// unless _oResp is still OK after every check.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostUser(GarnoVio.SimplitPOS.Model.User.PostUser postUser, string lang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // _oResp is an instance member rather than a local, so the reply is held on the
                // object while the task runs. LoginSP, GetUser and PostUserSync use locals
                // instead.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    // The checks are chained with else-if, so only the first failing one is
                    // reported. A null argument never reaches the property reads.
                    if (postUser is null)
                    {
                        _oResp.InternalServerError_EN("Ausencia de parametros");
                    }
                    else if (postUser.id.TIsEmpty())
                    {
                        _oResp.InternalServerError_EN(Message.EmptyArgument("Id "));
                    }
                    else if (postUser.name.TIsEmpty())
                    {
                        _oResp.InternalServerError_EN("name: " + "Argumento vacio");
                    }

                    if (_oResp.IsOK)
                    {
                        try
                        {
                            (string, string, string) Passwords = ("", "", "");
                            // A password of five characters or fewer, or a null one, leaves all
                            // three data strings empty. GetPasswordSaintEncrypt reads the existing
                            // row for postUser.id; if that query returns no row, Rows[0] throws
                            // and the inner catch reports the insert error.
                            if (postUser.password?.Length > 5)
                            {
                                Passwords = GetPasswordSaintEncrypt(postUser.password, postUser.id);
                            }

                            // Whether UserRest is present chooses both the template and whether
                            // the permission block is appended later.
                            string sQuery = THelperApp.PostUser;
                            bool type = false;
                            if (postUser.UserRest != null) 
                            { 
                                sQuery = THelperApp.PostUserRest;
                                type = true;
                            }
                            sQuery = sQuery.Replace("/*BOf*/", TFuncSP.GetBoffice(Key));
                            // EscapeSqlText doubles single quotes. A null value comes back as
                            // null, and string.Replace with a null replacement removes the
                            // placeholder, leaving an empty spot in the SQL.
                            sQuery = sQuery.Replace("/*id*/", EscapeSqlText(postUser.id));
                            sQuery = sQuery.Replace("/*name*/", EscapeSqlText(postUser.name));
                            sQuery = sQuery.Replace("/*email*/", EscapeSqlText(postUser.email));
                            sQuery = sQuery.Replace("/*phone*/", EscapeSqlText(postUser.phone));
                            sQuery = sQuery.Replace("/*mcsAppKey*/", EscapeSqlText(postUser.sellerId));
                            sQuery = sQuery.Replace("/*SData1*/", EscapeSqlText(Passwords.Item1));
                            sQuery = sQuery.Replace("/*SData2*/", EscapeSqlText(Passwords.Item2));
                            sQuery = sQuery.Replace("/*SData3*/", EscapeSqlText(Passwords.Item3));
                            sQuery = sQuery.Replace("/*Key*/", postUser.saintLevel.TSerializeObjectOrDefault().TEncrypt());
                            sQuery = sQuery.Replace("/*sTipoUser*/", postUser.saintLevel.IdLevel.ToString());


                            if (type)
                            {
                                // In this branch postUser.password also serves as the PIN. It must
                                // be no longer than Message.DefinedPinLength and not already used
                                // by another user of the branch.
                                string Userestquery = THelperApp.PostUserPoliticsRest; 
                                if (!postUser.password.TIsEmpty())
                                {
                                    if (postUser.password.Length > Message.DefinedPinLength)
                                    {
                                        _oResp.InternalServerError_EN(Message.InvalidPinForUser(lang));
                                        // Returns at once. The duplicate-PIN branch below instead
                                        // leaves _oResp in error, which the IsOK check before
                                        // execution also stops.
                                        return _oResp;
                                    }
                                    else if (ExistsUserPin(postUser.password)) 
                                    {
                                        _oResp.InternalServerError_EN(Message.PINRegisterdedAlready(lang));
                                    }
                                    else 
                                    { 
                                        // Appends a BEGIN ... END block holding the encrypted PIN
                                        // to the permission insert. The block is added only when
                                        // the PIN passed both checks.
                                        Userestquery = Userestquery + @"

/*Validar es PIN*/

                                    BEGIN
" + GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(postUser.password) + @"END";
                                    }
                                }
                                Userestquery = Userestquery.Replace("/*Key*/", GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(postUser.UserRest.TSerializeObjectOrDefault()));
                                Userestquery = Userestquery.Replace("/*Type*/", postUser.TipoUser.ToString());
                                Userestquery = Userestquery.Replace("/*active*/", (postUser.Active ? 1 : 0).ToString());
                                Userestquery = Userestquery.Replace("/*BOf*/", TFuncSP.GetBoffice(Key));
                                // The permission part is concatenated to the user insert, so both
                                // go to the database in a single call.
                                sQuery += Userestquery;
                            }

                            if (_oResp.IsOK)
                            {
                                int nResult = Tran_Exec_SqlServer(BD, sQuery, false);

                                // Success is judged from IsOK, not from the returned count. A
                                // failure whose MensajeDev mentions PRIMARY KEY is reported as an
                                // already registered user; any other failure is a generic create
                                // error.
                                if (IsOK)
                                {
                                    _oResp.OK_EN(Message.RegisterSucces(lang));
                                }
                                else if (MensajeDev.Contains("PRIMARY KEY"))
                                {
                                    _oResp.InternalServerError_EN(Message.UserRegisterdedAlready(lang));
                                }
                                else
                                {
                                    _oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors in the insert stage get a fixed message and are not traced.
                            // The outer catch below traces ex.Message.
                            _oResp.InternalServerError_EN($"Error en proceso de Insert");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                    OnTraza($"Ex: {ex.Message}");
                }
                finally
                {
                    // The finally block logs the response label even after the early return for an
                    // overlong PIN.
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }
        /// <summary>
        /// Checks a login. It fills the UserLogin template with the escaped user, the escaped
        /// password and the branch code, then reads one scalar and converts it to an int.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> LoginSP(GarnoVio.SimplitPOS.Model.User.LoginSP postUser, string lang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    string sQuery = THelperApp.UserLogin;
                    sQuery = sQuery.Replace("/*id*/", EscapeSqlText(postUser.user));
                    sQuery = sQuery.Replace("/*pass*/", EscapeSqlText(postUser.password));
                    sQuery = sQuery.Replace("/*BOf*/", TFuncSP.GetBoffice(Key));

                    object oResp = Get_Scalar_SqlServer(BD, sQuery, false);
                    int IncorrectPass = 0;
                    if (IsOK)
                    {
                        // Convert.ToInt32 turns a null scalar into 0, which lands in the
                        // incorrect-password branch; a DBNull throws and reaches the catch.
                        // Example: a scalar of 3 gives the incorrect-password message, while 5 or
                        // 7 give OK with an empty message.
                        IncorrectPass = System.Convert.ToInt32(oResp);
                        if (IncorrectPass < 5)
                        {
                            _oResp.InternalServerError_EN(Message.Log_IncorrectPass(lang));
                        }
                        else
                        {
                            _oResp.OK_EN("");
                        }
                    }
                    else
                    {
                        // A failed query (IsOK false) reports a request error, kept apart from a
                        // wrong password.
                        _oResp.InternalServerError_EN(Message.ErrorInRequest(lang));
                    }
                }
                catch (Exception ex)
                {
                    // A null postUser also ends here, because its fields are read without a check.
                    _oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                    OnTraza($"Ex: {ex.Message}");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }

        /// <summary>
        /// Returns the rows of the GetUserIdName template as a GetGenericInfo list in Data. On
        /// failure the error is set with 0 as its first argument.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetUser(string lang = "ES", string codUser = "")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    string sQuery = THelperApp.GetUserIdName;
                    _oResp.Data = Get_List_SqlServer<GetGenericInfo>(BD, sQuery);
                    if (!IsOK)
                    {
                        _oResp.InternalServerError_EN(0, Message.NotFoundInfo(lang));
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError<string>(Message.ErrorInCreate(lang));
                    OnTraza($"Ex: {ex.Message}");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }

        /// <summary>
        /// Rebuilds the users table of the local offline SQLite file from the server. It reads
        /// users with FlTUser = 0 whose name does not start with "DEL", and adds each one's
        /// password, permissions, seller data and level. It then drops and recreates the local
        /// table and inserts them all.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostUserSync( string lang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    string sQuery = @"Select 
                                            IdUsua as Id,
                                            FsNomUsua as name,
                                            FsEmail as email,
                                            FsTelf as phone,
                                            FsMCSAK as sellerId,
                                            FsCate1 as SData1 ,
                                            FsCate2 as SData2,
                                            FsCate3 as SData3,
                                            FiSSNiv as Key,
                                            FiContl as TipoUser,
                                            FlTUser as bTipo
                                      from TblUser Where FlTUser = 0 and LEFT(FsNomUsua, 3) <> 'DEL'";
                    List<TblUser> lstUser = Get_List_SqlServer<TblUser>(BD, sQuery);

                    var oPDM = new TDBMSQLite();
                    // PathOfflineDB gives the file path for this Key, and CreateBD prepares that
                    // file before any table work.
                    var jsonfileone = TFuncSP.PathOfflineDB(Key, "");
                    oPDM.CreateBD(jsonfileone);
                    UserPermissionDAL _oUserPermissionDAL = new UserPermissionDAL(Key);
                    ConfigUserDAL _oConfigUserDAL = new ConfigUserDAL(Key);
                    // Each user adds further round trips: the sibling DALs are awaited with
                    // .Result, which blocks this task until each finishes, and GetLevelByUser runs
                    // one more query.
                    lstUser.ForEach(x => 
                    {
                        // Rebuilds the plain password from the three data strings, then encrypts
                        // it with TEncrypt for the local copy. A data string shorter than ten
                        // characters throws, and the whole sync ends in the catch.
                        x.Password = GetPasswordSaintDecrypt(x.SData1, x.SData2, x.SData3).TEncrypt();
                        x.SaintPolitics = _oUserPermissionDAL.GetPermisologyDecryptV2(x.CodUsua, lang).Result.Data.TSerializeObjectOrDefault().TEncrypt();
                        x.Seller = _oConfigUserDAL.GetInfoUser(x.CodUsua).Result.Data.TSerializeObjectOrDefault().TEncrypt();
                        (int, string) Result = GetLevelByUser(x.CodUsua);
                        // Level is set only when GetLevelByUser reports 0. On 1 the user's Level
                        // is left as read.
                        if (Result.Item1 == 0)
                        {
                            x.Level = Result.Item2.TEncrypt();
                        }
                    });
                   
                    // With no users the local table is neither dropped nor refilled, so an older
                    // copy stays in place. The drop and insert results are not read; only
                    // oPDM.Error is checked afterwards.
                    if (lstUser.Count > 0)
                    {
                        bool res = oPDM.DropTableAndCreateTable<TblUser>(jsonfileone);

                        int auser = oPDM.InsertAll<TblUser>(jsonfileone, lstUser);

                    }


                    // An oPDM.Error of 0 means the SQLite steps raised no error. Otherwise
                    // oPDM.Mensaje is returned as the error text.
                    if (oPDM.Error == 0)
                    {
                        _oResp.OK_EN(Message.Succes(lang));
                    }
                    else
                    {
                        _oResp.InternalServerError<string>(oPDM.Mensaje);
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError<string>(Message.ErrorInCreate(lang));
                    OnTraza($"Ex: {ex.Message}");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }

        /// <summary>
        /// Reads FiSSNiv of the first user whose id, cast to text, equals the given value. Only
        /// IsOK picks the result: (0, level) when it is true, (1, "") when it is false.
        /// PostUserSync uses that first value to decide whether to set Level.
        /// </summary>
        public (int, string) GetLevelByUser(string user)
        {
            string sQuery = @"select top 1  FiSSNiv from TblUser where CAST(IdUsua as Varchar) = '" + EscapeSqlText(user) + "'";
            DataSet dtResult = Get_DataSet_SqlServer(BD, sQuery, _ToReTry, _no_Exec);
            if (IsOK)
            {
                return (0, dtResult.Tables[0].Rows[0]["FiSSNiv"].ToString());
            }
            return (1, "");
        }
        /// <summary>
        /// Hides the first ten characters of clave inside the user's current three data strings, at
        /// fixed positions, and returns the updated strings for storage. Each string must reach the
        /// index it receives, or ReplaceAt throws.
        /// </summary>
        public (string, string, string) GetPasswordSaintEncrypt(string clave, string userId)
        {
            /*La Clave debe estar en MD5*/

            /*Se llama nuevamente la clave desde la BD, para verificar que el nivel no cambie la dinamica*/
            string sQuery = THelperApp.GetUserData;
            sQuery = sQuery.Replace("/*id*/", EscapeSqlText(userId));

            var dtResult = Get_DataSet_SqlServer(BD, sQuery, _ToReTry, _no_Exec);

            // Rows[0] is read without a row count check, so an unknown userId ends in an exception
            // for the caller.
            string sData1 = dtResult.Tables[0].Rows[0]["SData1"].ToString();
            string sData2 = dtResult.Tables[0].Rows[0]["SData2"].ToString();
            string sData3 = dtResult.Tables[0].Rows[0]["SData3"].ToString();

            // Padding to 32 with spaces makes positions 0 to 9 exist for short passwords. Example:
            // "abc123" gets spaces at positions 6 to 9. GetPasswordSaintDecrypt then reads "abc123
            // ", and TrimEnd returns "abc123". Characters after the tenth are not stored.
            clave = clave.PadRight(32);
            // The position map is: character 0 to sData3[0], 1 to sData1[1], 2 to sData2[2], 3 to
            // sData3[3], 4 to sData1[4], 5 and 6 to sData3, 7 and 8 to sData2, and 9 to sData3.
            // Each character keeps the index it had in clave, and GetPasswordSaintDecrypt must
            // read back with exactly this map.
            sData3 = ReplaceAt(sData3, 0, 1, clave[0].ToString());
            sData1 = ReplaceAt(sData1, 1, 1, clave[1].ToString());
            sData2 = ReplaceAt(sData2, 2, 1, clave[2].ToString());
            sData3 = ReplaceAt(sData3, 3, 1, clave[3].ToString());
            sData1 = ReplaceAt(sData1, 4, 1, clave[4].ToString());
            sData3 = ReplaceAt(sData3, 5, 1, clave[5].ToString());
            sData3 = ReplaceAt(sData3, 6, 1, clave[6].ToString());
            sData2 = ReplaceAt(sData2, 7, 1, clave[7].ToString());
            sData2 = ReplaceAt(sData2, 8, 1, clave[8].ToString());
            sData3 = ReplaceAt(sData3, 9, 1, clave[9].ToString());

            return (sData1, sData2, sData3);
        }
        /// <summary>
        /// Reverse of GetPasswordSaintEncrypt: gathers the ten characters from the same positions
        /// in the same order, then trims trailing spaces. This strips the padding of short
        /// passwords, but also any real trailing spaces. A null or too-short string makes an
        /// indexer throw.
        /// </summary>
        public string GetPasswordSaintDecrypt(string sData1, string sData2, string sData3)
        {
            var _oResp = "";

            try
            {
                _oResp += sData3[0].ToString();
                _oResp += sData1[1].ToString();
                _oResp += sData2[2].ToString();
                _oResp += sData3[3].ToString();
                _oResp += sData1[4].ToString();
                _oResp += sData3[5].ToString();
                _oResp += sData3[6].ToString();
                _oResp += sData2[7].ToString();
                _oResp += sData2[8].ToString();
                _oResp += sData3[9].ToString();
            }
            catch (Exception ex)
            {

                // The exception is rethrown unchanged. PostUserSync catches it in its own handler.
                throw;
            }

            return _oResp.TrimEnd();
        }
        /// <summary>
        /// Replaces length characters at index with replace. ReplaceAt("abcd", 1, 1, "X") removes
        /// "b" and gives "aXcd". At an index equal to the length nothing is removed, so
        /// ReplaceAt("ab", 2, 1, "X") gives "abX". An index past the end gives Remove a negative
        /// count, and it throws.
        /// </summary>
        public static string ReplaceAt(string clave, int index, int length, string replace)
        {
            return clave.Remove(index, Math.Min(length, clave.Length - index))
                .Insert(index, replace);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a single-quoted SQL literal: "it's"
        /// becomes "it''s". Null passes through as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }


        #region REST
        /// <summary>
        /// Checks whether the owner of sPIN may use permission Id. It finds the first branch user
        /// whose decrypted PIN equals sPIN, then looks for an active entry with that id in the
        /// user's stored permissions. Data is true on a match; otherwise it is false with a
        /// NotPolitic error. A NotPassAuth error is returned when no active user owns the PIN.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> AuthPIN(string sPIN, int Id, string sLang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    if (sPIN is null)
                    {
                        _oResp.InternalServerError_EN("Ausencia de parametros");
                    }
                    else if (sPIN.Length > Message.DefinedPinLength)
                    {
                        // An overlong PIN returns at once. The other two checks fall through to
                        // the IsOK gate, and an Id of 0 counts as missing.
                        _oResp.InternalServerError_EN(Message.InvalidPinForUser(sLang));
                        return _oResp;
                    }
                    else if(Id == 0)
                    {
                        _oResp.InternalServerError_EN("Ausencia de parametro Id del usuario a verificar");
                    }

                    if (_oResp.IsOK)
                    {
                        try
                        {
                            List<GetUser> lstUsers = new List<GetUser>();
                            DataSet dtResult = Get_DataSet_SqlServer(BD, THelperApp.GetUserToVerificatePIN.Replace("/*Key*/", TFuncSP.GetBoffice(Key)), _ToReTry, _no_Exec);
                            if (dtResult.Tables[0].TIsNullOrEmptyTable())
                            {
                                _oResp.InternalServerError_EN(Message.NotPassAuth(sLang));
                            }
                            else
                            {
                                lstUsers = dtResult.Tables[0].TDataTableToListOrDefault<GetUser>();

                                var listMenuOpes = new List<GarnoVio.SimplitPOS.Model.User.PostUserRest>();
                                var _PostUser = new GarnoVio.SimplitPOS.Model.User.PostUserRest();

                                foreach (var items in lstUsers)
                                {
                                    // The first PIN match ends the search, whether or not that
                                    // user is active. An inactive owner leaves UserRest null,
                                    // which gives the NotPassAuth reply below.
                                    if (!items.PIN.TIsEmpty() && sPIN == items.PIN.TDecrypting()) 
                                    { 
                                        if (!items.Active)
                                        {
                                            break;
                                        }
                                        _PostUser.UserRest = items.Politics.TDecrypting().TDeserializeObjectOrDefault<PostUserRest>();
                                        break;
                                    }
                                }

                                if (_PostUser.UserRest.TIsNull())
                                {
                                    _oResp.InternalServerError_EN(Message.NotPassAuth(sLang));
                                }
                                else
                                {
                                    // Only the first entry whose id equals Id is considered. An
                                    // inactive one stops the search and leaves Data null, so it
                                    // ends as false, the same as an absent id.
                                    foreach (var item in _PostUser.UserRest.RestPolitics)
                                    {
                                        if (item.id == Id)
                                        {
                                            if (!item.active)
                                            {
                                                break;
                                            }
                                            _oResp.Data = true;
                                            break;
                                        }
                                    }

                                    if (_oResp.Data.TIsNull())
                                    {
                                        _oResp.Data = false;
                                        _oResp.InternalServerError_EN(Message.NotPolitic(sLang));
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Exceptions during the lookup and permission check get this fixed
                            // text and are not traced.
                            _oResp.InternalServerError_EN("Error en proceso de Insert");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions outside the lookup stage get the missing-parameters text and are
                    // traced.
                    _oResp.InternalServerError_EN("Ausencia de parametros");
                    OnTraza($"Ex: {ex.Message}");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }

        /// <summary>
        /// Lists users with their permissions in one of three modes, tried in this order. A set
        /// sCodUser returns that one user. Otherwise a set sPIN returns the branch user whose
        /// decrypted PIN matches, merged with branch settings. Otherwise it returns every user,
        /// each merged. Users with no stored permissions get GetPoliticsRest's default list, except
        /// in PIN mode, where this is an error.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetUserRest(string sLang = "ES", string sCodUser = "", string sPIN = "")
        {

            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    List<GarnoVio.SimplitPOS.Model.User.PostUserRest> lstUser = new List<Model.User.PostUserRest>();
                    List<GetUser> lstUsers = new List<GetUser>();
                    DataSet dtResult = Get_DataSet_SqlServer(BD, THelperApp.GetUserRest, _ToReTry, _no_Exec);
                    GarnoVio.SimplitPOS.Model.User.PostUserRest _PostUser = new GarnoVio.SimplitPOS.Model.User.PostUserRest();
                    if (IsOK)
                    {
                        // For an empty table: with no code the reply is NotFound; with a PIN it is
                        // an error; with only a code it is OK carrying a not-found message.
                        if (dtResult.Tables[0].TIsNullOrEmptyTable())
                        {
                            if (sCodUser.TIsEmpty())
                            {
                                _oResp.NotFound_EN(Message.NotFoundInfo(sLang));
                            }
                            else if (!sPIN.TIsEmpty())
                            {
                                _oResp.InternalServerError_EN(Message.NotPinAuth(sLang));
                            }
                            else
                            {
                                _oResp.OK_EN(Message.NotFoundInfo(sLang));
                            }
                        }
                        else
                        {
                            lstUsers = dtResult.Tables[0].TDataTableToListOrDefault<GetUser>();
                            if (!sCodUser.TIsEmpty())
                            {
                                foreach (var items in lstUsers)
                                {
                                    if (sCodUser == items.Id)
                                    {
                                        _PostUser.id = items.Id;
                                        _PostUser.name = items.name;
                                        _PostUser.email = items.email;
                                        _PostUser.phone = items.phone;
                                        _PostUser.sellerId = items.sellerId;
                                        _PostUser.Active = items.Active;
                                        _PostUser.TipoUser = items.TipoUser;
                                        if (!items.Key.TIsEmpty())
                                        {
                                            _PostUser.saintLevel = items.Key.TDecrypting().TDeserializeObjectOrDefault<UserLevel_Model>();
                                        }
                                        if (items.Politics.TIsEmpty())
                                        {
                                            _PostUser.UserRest = GetPoliticsRest();
                                        }
                                        else
                                        {
                                            _PostUser.UserRest = items.Politics.TDecrypting().TDeserializeObjectOrDefault<PostUserRest>();

                                            // Stored lists may still use "End-Shift". It is
                                            // renamed to "Close-Turn", the name GetPoliticsRest
                                            // uses, before the user is returned.
                                            _PostUser.UserRest.RestPolitics.TWhereIf(x => x.name == "End-Shift")
                                                ?.TForEach(x => x.name = "Close-Turn"); /*Debido a nuevos nombres en la DB*/
                                        }
                                        // In this mode the branch settings are not merged, unlike
                                        // the PIN and list modes.
                                        _oResp.Data = _PostUser;
                                        break;
                                    }
                                }
                            }
                            else if (!sPIN.TIsEmpty())
                            { 
                                foreach (var items in lstUsers)
                                {
                                    if (!items.PIN.TIsEmpty())
                                    {
                                        // Only users of the current branch can match a PIN. The
                                        // branch code is compared before the PIN is decrypted.
                                        if (items.CodSucu == TFuncSP.GetBoffice(Key))
                                        { 
                                            if (sPIN == items.PIN.TDecrypting())
                                            {
                                                _PostUser.id = items.Id;
                                                _PostUser.name = items.name;
                                                _PostUser.email = items.email;
                                                _PostUser.phone = items.phone;
                                                _PostUser.sellerId = items.sellerId;
                                                _PostUser.Active = items.Active;
                                                _PostUser.TipoUser = items.TipoUser;
                                                if (!items.Key.TIsEmpty())
                                                {
                                                    _PostUser.saintLevel = items.Key.TDecrypting().TDeserializeObjectOrDefault<UserLevel_Model>();
                                                }
                                                if (items.Politics.TIsEmpty())
                                                {
                                                    // The error is set, but Data is still assigned
                                                    // below, so the reply carries the user along with
                                                    // the error state.
                                                    _oResp.InternalServerError_EN("No tiene politicas establecidas para este usuario");
                                                }
                                                else
                                                {
                                                    _PostUser.UserRest = items.Politics.TDecrypting().TDeserializeObjectOrDefault<PostUserRest>();
                                                }
                                                _oResp.Data = GetSettingPolitics(_PostUser);
                                                break;
                                            }  
                                        }                                        
                                    }
                                }
                                // No match leaves Data null, which becomes the NotPinAuth error.
                                if(_oResp.Data.TIsNull())
                                    _oResp.InternalServerError_EN(Message.NotPinAuth(sLang));
                            }
                            else
                            {
                                foreach (var items in lstUsers)
                                {
                                    // A fresh object is made for each row, so every list entry is
                                    // separate.
                                    _PostUser = new GarnoVio.SimplitPOS.Model.User.PostUserRest();
                                    _PostUser.id = items.Id;
                                    _PostUser.name = items.name;
                                    _PostUser.email = items.email;
                                    _PostUser.phone = items.phone;
                                    _PostUser.sellerId = items.sellerId;
                                    _PostUser.Active = items.Active;
                                    _PostUser.TipoUser = items.TipoUser;
                                    if (!items.Key.TIsEmpty())
                                    {
                                        _PostUser.saintLevel = items.Key.TDecrypting().TDeserializeObjectOrDefault<UserLevel_Model>();
                                    }
                                    if (items.Politics.TIsEmpty())
                                    {
                                        _PostUser.UserRest = GetPoliticsRest();
                                    }
                                    else
                                    {
                                        _PostUser.UserRest = items.Politics.TDecrypting().TDeserializeObjectOrDefault<PostUserRest>();
                                    }
                                    _PostUser = GetSettingPolitics(_PostUser);
                                    lstUser.Add(_PostUser);
                                }
                                _oResp.Data = lstUser;
                            }

                            // A code that matched nobody leaves Data null and gets NotFound. In
                            // PIN mode the error set above stands.
                            if (_oResp.Data.TIsNull() && sPIN.TIsEmpty())
                            { 
                                _oResp.NotFound_EN(Message.NotFoundInfo(sLang));
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(Message.ErrorInRequest(sLang));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one in the merge step, replies with the
                    // missing-parameters text. Neither ex nor the request label is traced in this
                    // method.
                    _oResp.InternalServerError_EN("Ausencia de parametros");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });
            
            task.Start();
            return task;
        }
        /// <summary>
        /// Returns the reference data for user screens from a query that yields three result sets:
        /// user types, interface types and levels, combined into one UserData_Model. An empty first
        /// set gives OK with a not-found message, without reading the other two.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetUserData(string sLang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    string sQuery = THelperApp.GetPoliticsData;
                    DataSet dtResult = Get_DataSet_SqlServer(BD, sQuery, _ToReTry, _no_Exec);
                    if (IsOK)
                    {
                        if (dtResult.Tables[0].TIsNullOrEmptyTable())
                        {
                            _oResp.OK_EN(Message.NotFoundInfo(sLang));
                        }
                        else
                        {
                            var lstUsers = dtResult.Tables[0].TDataTableToListOrDefault<TipoUser_Model>();
                            var TInterfaces = dtResult.Tables[1].TDataTableToListOrDefault<TInterface_Model>();
                            var SSNiv = dtResult.Tables[2].TDataTableToListOrDefault<SSNivel_Model>();
                            _oResp.Data = new UserData_Model() { TipoUsers = lstUsers, TipoInterface = TInterfaces, SSNivel = SSNiv };
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(Message.ErrorInRequest(sLang));
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Ausencia de parametros");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }
        public Task<TInfo_Anonymous_DTO> GetWaiters(string sLang = "ES")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SolicitudExt.ToString());
                try
                {
                    // The branch code is appended and closed with a quote, so the GetWaiters
                    // template must end inside an open string literal.
                    string sQuery = THelperApp.GetWaiters + TFuncSP.GetBoffice(Key) + "'";
                    DataSet dtResult = Get_DataSet_SqlServer(BD, sQuery, _ToReTry, _no_Exec);
                    if (IsOK)
                    {
                        if (dtResult.Tables[0].TIsNullOrEmptyTable())
                        {
                            _oResp.OK_EN(Message.NotFoundInfo(sLang));
                        }
                        else
                        {
                            _oResp.Data = dtResult.Tables[0].TDataTableToListOrDefault<Waiter_Model>();
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(Message.ErrorInRequest(sLang));
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Ausencia de parametros");
                }
                finally
                {
                    OnTraza(RespuestaExt);
                }
                return _oResp;
            });

            task.Start();
            return task;
        }
        /// <summary>
        /// Appends a tab and the current time, again with the 12-hour "hh", and writes the line to
        /// this instance's log file.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            sMensaje = sMensaje + "\t" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss");
            THelperLog.LogWrite(sFileNameLog, sMensaje);
        }

        #endregion

        #region Politics REST

        /// <summary>
        /// Default permission list for users with none stored: thirteen entries, each inactive with
        /// pass and usePassword false. The ids run 1 to 13, with 4 placed before 3 in the list.
        /// </summary>
        private GarnoVio.SimplitPOS.Model.UserRest.PostUserRest GetPoliticsRest()
        {
            GarnoVio.SimplitPOS.Model.UserRest.PostUserRest restPolitics = new GarnoVio.SimplitPOS.Model.UserRest.PostUserRest();
            var List = new List<GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest> {
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 1, name = "Ventas", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 2, name = "Pagos", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 4, name = "Cobros", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 3, name = "Close-Turn", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 5, name = "Consulta Abono", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 6, name = "Ingreso/Retiro fondo", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 7, name = "Nota de Crédito", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 8, name = "Descuento Extra", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 9, name = "Mozo Global", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 10, name = "Pollo", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 11, name = "Ver Pedido", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 12, name = "Todas Las Mesas", active = false , pass = false, usePassword = false},
                                        new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = 13, name = "Imp Cuenta Total", active = false , pass = false, usePassword = false}
                                        };
            restPolitics.RestPolitics = List;
            return restPolitics;
        }

        /// <summary>
        /// Merges branch-wide settings into a user's permissions. The OfJsPol value of the branch
        /// settings row is decrypted and deserialized. For each branch entry with id 2 or 0, its
        /// pass flag is copied onto the user's entry with the same id, or a new inactive entry is
        /// appended with the branch's name, pass and usePassword. Example: a branch id 2 with pass
        /// true sets pass on the user's id 2, while a branch id 0 is absent from the default list
        /// and gets appended.
        /// </summary>
        private GarnoVio.SimplitPOS.Model.User.PostUserRest GetSettingPolitics(GarnoVio.SimplitPOS.Model.User.PostUserRest oPostUser)
        {
            string sQuery = Restaurant_SQL.GetSettingsPolitics;
            sQuery = sQuery.Replace("/*Key*/", TFuncSP.GetBoffice(Key));

            var dtResult = Get_DataSet_SqlServer(BD, sQuery, _ToReTry, _no_Exec);
            if (IsOK)
            {
                if (dtResult.Tables[0].TIsNullOrEmptyTable())
                {
                    // With no settings row, or with a failed query (IsOK false), the user is
                    // returned unchanged.
                    return oPostUser;
                }
                string bResult = dtResult.Tables[0].Rows[0]["OfJsPol"].ToString();
                bool bAdd = false;

                var oPoliticsSaint = bResult.TDecrypting().TDeserializeObjectOrDefault<Project.Model.ConfigSPRest.ConfigPoliticsRest>();
                foreach (var item in oPoliticsSaint.politics.TWhereIf(x => x.id == 2 || x.id == 0))
                {
                    foreach (var items in oPostUser.UserRest.RestPolitics)
                    {
                        if (item.id == items.id)
                        {
                            items.pass = item.pass;
                            bAdd = true;
                            break;
                        }
                    }
                    if (!bAdd)
                    {
                        var oPolitics = new GarnoVio.SimplitPOS.Model.UserRest.PoliticsUserRest { id = item.id, name = item.name, active = false, pass = item.pass, usePassword = item.usePassword };
                        oPostUser.UserRest.RestPolitics.Add(oPolitics);
                    }
                    // bAdd is reset for each branch entry, so an earlier match does not stop later
                    // entries from being appended.
                    bAdd = false;
                }
            }

            return oPostUser;
        }

        /// <summary>
        /// Tells whether any user of the branch already has this PIN by comparing it with each
        /// decrypted stored PIN. The first match returns true.
        /// </summary>
        private bool ExistsUserPin(string PIN) 
        {
            var list = Get_List_SqlServer<GarnoVio.SimplitPOS.Model.UserRest.GetUser>(BD, THelperApp.VerificatePIN.Replace("/*Key*/", TFuncSP.GetBoffice(Key)));
            foreach (var user in list)
            {
                try
                {
                    if (user.PIN.TDecrypting() == PIN)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // An exception while decrypting one stored PIN ends the search with false,
                    // without checking the remaining users.
                    return false;
                }
            }
            return false;
        }
        #endregion
    }

}
