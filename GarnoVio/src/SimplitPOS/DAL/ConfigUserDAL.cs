/*
 * Stores and reads one configuration record per user in SQL Server, keyed by user id, with the
 * ConfigUserModel kept as JSON that is encrypted before it is written into the query text. Each
 * public method builds its work as an unstarted Task, starts it at once and returns it, so callers
 * await it or read Result. The insert, read and update paths fill SQL templates from
 * ConfigUserQuery by string replacement and then check the inherited IsOK flag after the database
 * call. When no record exists, GetConfigUser saves a default one and reads again once.
 * GetLanguages returns a fixed list, and GetInfoUser turns a missing lookup into an empty id and
 * name.
 */
using System.Threading.Tasks;
using System.Data;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using System;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using Newtonsoft.Json;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Collections.Generic;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Database calls, the BD connection, IsOK and logging through OnTraza come from
    /// TBaseProyectDAL; these methods only build SQL text and map the results into a
    /// TInfo_Anonymous_DTO.
    /// </summary>
    public class ConfigUserDAL : TBaseProyectDAL
    {
        private DataSet ds;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public ConfigUserDAL()
            : base()
        {
        }

        /// <summary>
        /// Constructor de la clase con parametro
        /// </summary>
        /// <param name="sKey"></param>
        public ConfigUserDAL(string sKey)
            : base(sKey)
        {
        }
        #region POST
        /// <summary>
        /// Saves a new configuration for idUser and reports success or failure in the returned DTO,
        /// not by throwing; exceptions inside the task are caught and logged.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigUser(ConfigUserModel oDto, string idUser, string lang = APPKEYS.LANGUAGE_APPLICATION_DEFAULT)
        {
            Task<TInfo_Anonymous_DTO> respuesta = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // _oResp is instance state, not a local, so each call on this object replaces the
                // response object that other calls on the same instance are filling.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(LOGMessage.STARTMethod);
                try
                {

                    string sql = string.Empty;
                    sql = ConfigUserQuery.Tran_Insert_ConfigUser;
                    if (THelperValidate.TIsNull(oDto))
                    {
                        // A null model is reported through the base InternalServerError, so _oResp
                        // stays the fresh, empty response and no SQL runs.
                        InternalServerError(Message.Message.EmptyFields(lang), TTypeError.LogicError, "");//Mensaje de campos vacios
                    }
                    else
                    {
                        // The model is serialized, then encrypted, and the result takes the place
                        // of the KEY.IDOBJTRAN placeholder; GetConfigUser reverses these steps in
                        // the opposite order.
                        sql = sql.Replace(KEY.IDOBJTRAN, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oDto)));
                        // Doubling single quotes keeps a value such as O'Neil from closing the SQL
                        // string literal early, because the id is pasted into the query text
                        // rather than passed as a parameter.
                        sql = sql.Replace(KEY.IDOBJCAB, idUser?.Replace("'", "''"));
                        // The last argument is a bool that is true when the enum's integer value
                        // is positive; the returned row count is not checked, and success is
                        // judged only by IsOK.
                        int iRegistros = Tran_Exec_SqlServer(BD, sql, (int)TTypeQuery.Insert > 0);
                        if (IsOK)
                        {
                            try
                            {
                                _oResp.OK_EN(Message.Message.ConfigSucces(lang));
                            }
                            catch (Exception)
                            {
                                // RESPONDE CON EL MENSAJE DE ERROR
                                _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                            }
                        }
                        else
                        {
                            // RESPONDE CON EL MENSAJE DE ERROR
                            _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                        }
                    }
                }               
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                    OnTraza(LOGMessage.EXMessage + ex.Message);
                }
                finally
                {
                    OnTraza(LOGMessage.EXITMethod);
                }
                return _oResp;
            });
            respuesta.Start();
            return respuesta;
        }

        #endregion

        #region GET
        /// <summary>
        /// Loads the user's configuration; rec guards the create-then-reload path so that it runs
        /// at most once, since the retry passes rec = 1.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigUser(string idUser, int rec = 0, string lang = APPKEYS.LANGUAGE_APPLICATION_DEFAULT)
        {
            Task<TInfo_Anonymous_DTO> respuesta = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(LOGMessage.STARTMethod);
                try
                {

                    string sql = string.Empty;
                    sql = ConfigUserQuery.Select_ConfigUser;
                    sql = sql.Replace(KEY.IDOBJCAB, idUser?.Replace("'", "''"));
                    // This local DataSet hides the class field of the same name, so the field is
                    // not touched here.
                    DataSet ds = Get_DataSet_SqlServer(BD, sql, true, false);
                    var data = new ConfigUserModel();
                    if (IsOK)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row is read, and its oDTO_Tran column holds the
                            // encrypted JSON that PostConfigUser or PutConfigUser stored.
                            var dtoInfo = ds.Tables[0].Rows[0]["oDTO_Tran"].ToString();
                            var rs = THelperJson.TDeserializeObjectOrDefault<ConfigUserModel>(THelper_Encrypt_Compress.TDecrypting(dtoInfo));
                            _oResp.Response(APPKEYS.OK, rs);
                        }
                        else if(rec == 0)
                        {
                            data.idUser = idUser;
                            // The default language "ES" is one of the codes that GetLanguages
                            // offers.
                            data.language = "ES";
                            data.notification = true;
                            // Reading Result blocks this task until the nested insert finishes,
                            // and that insert assigns its own new object to _oResp.
                            var r = PostConfigUser(data, idUser, lang).Result;
                            if (r.IsOK)
                            { 
                                // The reload passes rec = 1, so if the insert succeeded but the
                                // read still finds no row, it stops instead of inserting again.
                                _oResp = GetConfigUser(idUser,1, lang).Result;
                            }
                            else
                            {
                                // RESPONDE CON EL MENSAJE DE ERROR
                                _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                            }
                        }
                    }
                    else
                    {
                        // RESPONDE CON EL MENSAJE DE ERROR
                        _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                    OnTraza(LOGMessage.EXMessage + ex.Message);
                }
                finally
                {
                    OnTraza(LOGMessage.EXITMethod);
                }
                return _oResp;
            });
            respuesta.Start();
            return respuesta;
        }
        #endregion

        #region PUT
        /// <summary>
        /// Same flow as PostConfigUser but with the update template, and it reports a null model
        /// with the ConfigDetailEmpty message instead of EmptyFields.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutConfigUser(ConfigUserModel oDto, string idUser, string lang = APPKEYS.LANGUAGE_APPLICATION_DEFAULT)
        {
            Task<TInfo_Anonymous_DTO> respuesta = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(LOGMessage.STARTMethod);
                try
                {

                    string sql = string.Empty;
                    sql = ConfigUserQuery.Tran_Update_ConfigUser;
                    if (THelperValidate.TIsNull(oDto))
                    {
                        InternalServerError(Message.Message.ConfigDetailEmpty(lang), TTypeError.LogicError, "");//Mensaje de campos vacios
                    }
                    else
                    {
                        sql = sql.Replace(KEY.IDOBJTRAN, THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oDto)));
                        sql = sql.Replace(KEY.IDOBJCAB, idUser?.Replace("'", "''"));
                        // Success depends only on IsOK, so an update that matches no row for
                        // idUser is still answered with the success message.
                        int iRegistros = Tran_Exec_SqlServer(BD, sql, (int)TTypeQuery.Update > 0);
                        if (IsOK)
                        {
                            try
                            {
                                _oResp.OK_EN(Message.Message.ConfigSucces(lang));
                            }
                            catch (Exception)
                            {
                                // RESPONDE CON EL MENSAJE DE ERROR
                                _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                            }
                        }
                        else
                        {
                            // RESPONDE CON EL MENSAJE DE ERROR
                            _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                        }
                    }
                }                
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                    OnTraza(LOGMessage.EXMessage + ex.Message);
                }
                finally
                {
                    OnTraza(LOGMessage.EXITMethod);
                }
                return _oResp;
            });
            respuesta.Start();
            return respuesta;
        }
        #endregion

        #region GET
        /// <summary>
        /// Returns a fixed list of four language codes with their native names and does not query
        /// the database; lang only picks the language of the error message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetLanguages(string lang = APPKEYS.LANGUAGE_APPLICATION_DEFAULT)
        {
            Task<TInfo_Anonymous_DTO> respuesta = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(LOGMessage.STARTMethod);
                try
                {
                    var lst = new List<GetGenericInfo>();
                    lst.Add(new GetGenericInfo() { id = "ES", name = "Español"});
                    lst.Add(new GetGenericInfo() { id = "EN", name = "English"});
                    lst.Add(new GetGenericInfo() { id = "FR", name = "Français"});
                    lst.Add(new GetGenericInfo() { id = "PT", name = "Português"});
                    // Data is the only field set here, so the response keeps whatever status a new
                    // TInfo_Anonymous_DTO starts with.
                    _oResp.Data = lst;
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(Message.Message.ErrorMessage(lang));
                    OnTraza(LOGMessage.EXMessage + ex.Message);
                }
                finally
                {
                    OnTraza(LOGMessage.EXITMethod);
                }
                return _oResp;
            });
            respuesta.Start();
            return respuesta;
        }
        #endregion

        #region GET
        /// <summary>
        /// Looks up an id and name for userid; unlike the other methods it fills a local response,
        /// so it does not touch the shared _oResp.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetInfoUser(string userid)
        {
            Task<TInfo_Anonymous_DTO> respuesta = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO o = new TInfo_Anonymous_DTO();
                OnTraza(LOGMessage.STARTMethod);
                try
                {
                    string sql = ConfigUserQuery.GetInfoUser;
                    sql = sql.Replace(KEY.IDOBJCAB, userid?.Replace("'", "''"));
                    var r = Get_Object_SqlServer<GetGenericInfo>(BD, sql, true, false);
                    // A failed query and a result with an empty id both give Data an object whose
                    // id and name are empty strings, so callers never receive a null Data on these
                    // paths.
                    if (!IsOK)
                    {
                        r = new GetGenericInfo();
                        r.id = "";
                        r.name = "";
                    }
                    else if(THelperValidate.TIsNullOrEmpty(r.id))
                    {
                        r.id = "";
                        r.name = "";
                    }
                    o.Data = r;
                }
                catch (Exception ex)
                {                    
                    // This error text is fixed in Spanish and does not depend on a lang parameter,
                    // since this method takes none.
                    o.InternalServerError_EN("Ocurrió un error consultando la información de la empresa.");
                    OnTraza(LOGMessage.EXMessage + ex.Message);
                }
                finally
                {
                    OnTraza(LOGMessage.EXITMethod);
                }
                return o;
            });
            respuesta.Start();
            return respuesta;
        }
        #endregion
        #region DESTRUCCION DE LA CLASE
        /// <summary>
        /// The finalizer has an empty body and releases nothing.
        /// </summary>
        ~ConfigUserDAL()
        {
        }
        #endregion
    }
}
