/*
 * Reads and writes user-permission data in SQL Server: users, levels, which users belong to each
 * level, per-user politics, and the permission tree returned at login. Each query is a template
 * from UserPermissionQuery. Its ¿name¿ placeholders are replaced with values passed through
 * SqlValue, and the query then runs through inherited helpers. The result is judged afterwards
 * from the inherited IsOK, Error, StatusCode and Mensaje. Most public methods build a cold Task,
 * reset that status with OK() and start the task, so the caller awaits a DTO holding data plus
 * status instead of an exception. Level assignments and politics are stored as encrypted JSON and
 * are decrypted and deserialized on read. The ds field is shared by GetPermisologyDecryptV2 and
 * GetPermisologyConf.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using MessageModel = CalvoTia.GarnoVio.SimplitPOS.Message.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// The inherited status flags are per instance and every query helper updates them, which is
    /// why the task bodies start by calling OK() before running their own queries.
    /// </summary>
    public class UserPermissionDAL : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        /// <summary>
        /// Holds the last DataSet read by GetPermisologyDecryptV2 or GetPermisologyConf; both
        /// assign it, so each call replaces what the other left there.
        /// </summary>
        DataSet ds;

        public UserPermissionDAL()
        {

        }

        public UserPermissionDAL(string sKey) : base(sKey) { }

        ~UserPermissionDAL()
        {

        }

        //-- escapa las comillas simples de un valor que se pega en el sql.
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Brien becomes O''Brien. A null value stays null, and string.Replace with a null
            // replacement removes the placeholder, so the template then gets an empty value.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Loads one user's detail by id. Whatever Get_List_SqlServer maps is kept as Data, and a
        /// failed query adds the localized ErrorMessage with the base status code.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.UserInfoDetail>> GetUser(
            string sKey, string id, string lang = "ES")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.UserInfoDetail>> task =
              new Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.UserInfoDetail>>(() =>
              {
                  //-- reinicio de los mensajes.
                  OK();

                  var result = new TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.UserInfoDetail>();

                  try
                  {
                      string sBD = TFuncSP.GetCnx(sKey);
                      string sSql = UserPermissionQuery.GetUser;

                      //-- stored procedure.
                      sSql = sSql.Replace("¿idUser¿", SqlValue(id));
                      sSql = sSql.Replace("¿json¿", "true");

                      // Data is assigned before the status check, so on failure the caller still
                      // receives whatever the helper returned, alongside the error info.
                      result.Data = Get_List_SqlServer<UserPermissionModel.UserInfoDetail>(sBD, sSql);

                      if (!IsOK)
                      {
                          result.Info.InfoEstatus(Error, MessageModel.ErrorMessage(lang), StatusCode);
                      }

                  }
                  catch (Exception e)
                  {
                      // Any exception, including one from building the connection string, becomes
                      // an internal server error on Info instead of faulting the task.
                      result.Info.InternalServerError(e);
                  }

                  return result;

              });

            // The task was created cold; Start schedules it on the default scheduler, and without
            // this call the caller's await would never complete.
            task.Start();

            return task;
        }

        /// <summary>
        /// Lists levels. With the default empty id the ¿id¿ placeholder is emptied and the template
        /// decides what that selects. Unlike GetUser, a failed query reports NotFoundInfo.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> GetLevels(
            string sKey, string id = "", string lang = "ES")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> task =
              new Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>>(() =>
              {
                  //-- reinicio de los mensajes.
                  OK();

                  var result = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();

                  try
                  {
                      string sql = UserPermissionQuery.GetLevels;

                      sql = sql.Replace("¿id¿", SqlValue(id));
                      sql = sql.Replace("¿json¿", "true");

                      string sBD = TFuncSP.GetCnx(sKey);

                      result.Data = Get_List_SqlServer<GenericInfoModel.GetGenericInfo>(sBD, sql);

                      if (!IsOK)
                      {
                          result.Info.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), StatusCode);
                      }

                  }
                  catch (Exception e)
                  {
                      result.Info.InternalServerError(e);
                  }

                  return result;

              });

            task.Start();

            return task;
        }

        /// <summary>
        /// Returns the users assigned to level id. It reads every stored key row, decrypts and
        /// deserializes each into a TGetUserLevel, and keeps only active entries whose idLevel
        /// equals id. It then attaches each user's politics with one extra query per user. An empty
        /// list after filtering is reported as BadRequest with NotFoundInfo, not as an empty
        /// success.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.TGetUserLevel>> GetUserLevel(
            string sKey, string id, string lang = "ES")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.TGetUserLevel>> task =
              new Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.TGetUserLevel>>(() =>
              {
                  //-- reinicio de los mensajes.
                  OK();

                  var result = new TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.TGetUserLevel>();

                  try
                  {
                      string sql, sBD;

                      //-- llenado de la estructura.
                      sql = UserPermissionQuery.TGetUserKey;
                      sBD = TFuncSP.GetCnx(sKey);

                      // A local DataSet that hides the ds field, so this method leaves the shared
                      // field untouched.
                      DataSet ds = Get_DataSet_SqlServer(sBD, sql);

                      if (!IsOK)
                      {
                          // reporte de errores.
                          result.Info.InfoEstatus(Error, Mensaje, StatusCode);

                      }
                      else
                      {
                          // Each row's key column holds one encrypted JSON TGetUserLevel, the same
                          // form that PostPermision and PutPermision write.
                          var list = THelperConvert.TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>(ds.Tables[0]);

                          result.Data = new List<UserPermissionModel.TGetUserLevel>();

                          THelperLinq.TForEach<GenericInfoModel.GetGenericKey>(list, i =>
                          {
                              // Every stored assignment is decrypted on each call, because
                              // filtering by level happens only after all rows are decoded.
                              result.Data.Add(THelperJson.TDeserializeObjectOrDefault<
                                  UserPermissionModel.TGetUserLevel>(THelper_Encrypt_Compress.TDecrypting(i.key)));
                          });


                          // Filter example: with rows {idLevel "2", active true}, {idLevel "2",
                          // active false} and {idLevel "3", active true} and id "2", only the
                          // first row survives. The level match is exact string equality.
                          result.Data = THelperLinq.TToList<UserPermissionModel.TGetUserLevel>(
                              result.Data
                              .TWhereIf(
                                  i => i.active 
                                  && i.idLevel == id
                                  ));

                          //-- conversion de el string json en la lista;
                          result.Data = THelperJson.TDeserializeListObjectOrDefault
                              <UserPermissionModel.TGetUserLevel>(
                              THelperJson.TSerializeObjectOrDefault(result.Data));

                          result.Data.ForEach(il =>
                          {
                              // GetPoliticsConfig runs synchronously and catches errors from its
                              // query, returning an empty list. A politics read that fails for one
                              // user therefore leaves that user without politics rather than
                              // failing the request.
                              il.politics = GetPoliticsConfig(sKey, il.id, lang);
                          });
                          
                          
                          // Data now holds only the filtered items, so zero means the level has no
                          // active assignments.
                          if(result.Data.Count == 0)
                          {
                              result.Info.StatusCode = HttpStatusCode.BadRequest;
                              result.Info.Mensaje = MessageModel.NotFoundInfo(lang);
                              result.Info.Error = TError.CustomError;
                          }
                      }

                  }
                  catch (Exception e)
                  {
                      result.Info.InternalServerError(e);
                  }

                  return result;

              });

            task.Start();

            return task;
        }

        /// <summary>
        /// Replaces the user list of level oDto.levelId. It builds one SQL text made of the declare
        /// template, the delete for the level, and one insert per user carrying that user's
        /// encrypted JSON TGetUserLevel. That text runs in a single Tran_Exec_SqlServer call. Users
        /// with politics get them written first through AddPoliticSp, each in its own call, so
        /// those writes are not part of that text.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostPermision(string sKey, UserPermissionModel.PostPermision oDto, string lang = "ES")
        {
            Task<TInfoEstatus_DTO> task =
            new Task<TInfoEstatus_DTO>(() =>
            {
                //-- reinicio de los mensajes.
                OK();

                var result = new TInfoEstatus_DTO();

                try
                {
                    //-- conexion a la BD.
                    string sql = TFuncSP.GetCnx(sKey);

                    //-- query.
                    string query = UserPermissionQuery.TpostUserLevel_declare;
                    string param = string.Empty;

                    // One TGetUserLevel instance is reused for every user. Each pass overwrites
                    // its fields and serializes it immediately, so each insert carries that user's
                    // values.
                    var uLevel = new UserPermissionModel.TGetUserLevel();

                    // The text starts with the delete for the level, so old assignments are
                    // removed ahead of the new inserts in the same execution.
                    param = UserPermissionQuery.TDeleteUserLevel;
                    param = param.Replace("¿idLevel¿", SqlValue(oDto.levelId));

                    //-- de momento se comprueba en el dto si se puede mandar a el recorrido de la list.
                    THelperLinq.TForEach(oDto.lUser, i =>
                    {

                        uLevel.idLevel = oDto.levelId;
                        uLevel.id = i.userId;
                        uLevel.active = true;

                        string queryUsername = UserPermissionQuery.GetNameNiv;
                        queryUsername = queryUsername.Replace("¿id¿", SqlValue(i.userId));
                        // The display name comes from a separate query per user. If no row comes
                        // back, Rows[0] throws and the catch turns the call into an internal
                        // server error before the batch runs. Politics already saved for earlier
                        // users by AddPoliticSp stay saved.
                        uLevel.name = Get_DataSet_SqlServer(sql, queryUsername).Tables[0].Rows[0][0].ToString();

                        // Appends a fresh insert template. Earlier fragments already had their
                        // placeholders replaced, so the Replace calls below fill only the one just
                        // added. For users A then B: after A the text holds A's values, and
                        // appending B's template leaves only B's ¿idUser¿ and ¿json¿ to replace.
                        param += UserPermissionQuery.TpostUserLevel;


                        param = param.Replace("¿idUser¿", SqlValue(uLevel.id));
                        param = param.Replace("¿json¿", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(uLevel)));


                        if (!THelperValidate.TIsNull(i.politics))
                        {
                            // AddPoliticSp runs on this same instance, so the outcome of its query
                            // also lands in the shared status flags that are checked after the
                            // batch.
                            AddPoliticSp(sKey, i);
                        }
                    });



                        // An empty levelId skips execution entirely. The status check below then
                        // reflects only the name lookups and any AddPoliticSp calls.
                        if (!THelperValidate.TIsNullOrEmpty(oDto.levelId))
                        {
                            query += param;

                            int success = Tran_Exec_SqlServer(sql, query);

                        }

                    if (!IsOK)
                    {
                        // Failure is reported as NotFound with NotFoundInfo; success is reported
                        // as Created with the load-success message.
                        result.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), HttpStatusCode.NotFound);
                    }
                    else
                    {
  
                        result.Created(MessageModel.Stat_LoadSuccess(lang));
                    }
                }
                catch (Exception e)
                {
                    result.InternalServerError(e);
                }

                return result;

            });

            task.Start();

            return task;

        }

        /// <summary>
        /// Saves one user's politics synchronously. The list is serialized to JSON, encrypted and
        /// stored under the user id through InsertPoliticsSp, and GetPoliticsConfig later reads it
        /// back and decrypts it. Failures come back in the returned DTO: the base Mensaje on a
        /// failed query, or a fixed message when an exception is thrown.
        /// </summary>
        public TInfoEstatus_DTO AddPoliticSp(string sKey, UserPermissionModel.PostUserPerm oDto)
        {
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();

            try
            {
                string sql = TFuncSP.GetCnx(sKey);
                string query = UserPermissionQuery.InsertPoliticsSp;

                query = query.Replace("¿id¿", SqlValue(oDto.userId));
                query = query.Replace("¿json¿", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oDto.politics)));

                int success = Tran_Exec_SqlServer(sql, query, true);

                if (IsOK)
                {
                    result.OK();
                }
                else
                {
                    result.InternalServerError(Mensaje, TTypeError.Generic, "");
                }

            }
            catch (Exception)
            {

                result.InternalServerError("Error en el proceso de insercion", "", TTypeError.Generic, "");
            }

            return result;
        }

        /// <summary>
        /// Returns the catalogue of available politics without touching the database: a one-item
        /// list of anonymous objects. Its key is the idCustomer constant and its value is the
        /// localized AssignedSellerOnCustomer text. It does not call OK(), so the base status is
        /// left as it was. OnTraza is called on entry, on an exception and in finally.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetPolitics(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                var result = new TInfo_Anonymous_DTO();

                OnTraza(UserPermissionQuery.Controller);
                try
                {
                    var data = new[]
                    {
                        new
                        {
                            key = UserPermissionQuery.idCustomer,
                            value = MessageModel.AssignedSellerOnCustomer(lang),
                            active = true,
                            idPoliticServer = 4
                        }
                    }.ToList();

                    result.Data = data;

                }
                catch (Exception exc)
                {
                    result.InternalServerError_EN(MessageModel.Stat_DispatchError);


                    OnTraza(UserPermissionQuery.Controller + ": " + exc.Message);
                }
                finally
                {
                    OnTraza(UserPermissionQuery.FinControlle);
                }

                return result;
            });


            task.Start();
            return task;
        }

        /// <summary>
        /// Synchronously reads the politics stored for one user id and decrypts the key of the
        /// first returned row into a list; any further rows are ignored. It returns an empty list
        /// when the query fails, returns no rows or throws inside the try, because the catch only
        /// passes the message to OnTraza. GetCnx runs before the try, so an exception there reaches
        /// the caller.
        /// </summary>
        public List<UserPermissionModel.Politics> GetPoliticsConfig(
            string sKey, string id,  string lang = "ES")
        {
            List<UserPermissionModel.Politics> list = new List<UserPermissionModel.Politics>();

            string sBD = TFuncSP.GetCnx(sKey);

            OnTraza(UserPermissionQuery.Controller);
            try
            {
                string sql = UserPermissionQuery.GetPoliticasByUser;

                //-- stored procedure.
                sql = sql.Replace("¿idUser¿", SqlValue(id));

                var result = Get_List_SqlServer<GenericInfoModel.GetGenericKeyName>(sBD, sql);

                if (IsOK)
                {
                    if (!THelperValidate.TIsNullOrEmpty(result))
                    {
                        list = THelperJson.TDeserializeListObjectOrDefault<UserPermissionModel.Politics>
                            (THelper_Encrypt_Compress.TDecrypting(result[0].key));
                    }
                }

            }
            catch (Exception exc)
            {
                OnTraza(UserPermissionQuery.Controller + ": " + exc.Message);
            }
            finally
            {
                OnTraza(UserPermissionQuery.FinControlle);
            }

            return list;
        }
        /// <summary>
        /// Builds the same per-user insert batch as PostPermision, but adds no delete fragment, has
        /// no levelId check and does not save politics. The batch always executes.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutPermision(string sKey, string iduser, UserPermissionModel.PostPermision oDto, string lang = "ES")
        {
            Task<TInfoEstatus_DTO> task =
            new Task<TInfoEstatus_DTO>(() =>
            {
                //-- reinicio de los mensajes.
                OK();

                var result = new TInfoEstatus_DTO();

                try
                {
                    //-- conexion a la BD.
                    string sql = TFuncSP.GetCnx(sKey);


                    //-- query.
                    string query = UserPermissionQuery.TpostUserLevel_declare;
                    string param = string.Empty;

                    var uLevel = new UserPermissionModel.TGetUserLevel();

                    //-- de momento se comprueba en el dto si se puede mandar a el recorrido de la list.
                    THelperLinq.TForEach(oDto.lUser, i =>
                    {

                        uLevel.idLevel = oDto.levelId;
                        uLevel.id = i.userId;
                        uLevel.active = true;

                        string queryUsername = UserPermissionQuery.GetNameNiv;
                        queryUsername = queryUsername.Replace("¿id¿", SqlValue(i.userId));
                        // Same per-user name lookup as PostPermision; a missing row throws before
                        // the batch runs and ends as an internal server error.
                        uLevel.name = Get_DataSet_SqlServer(sql, queryUsername).Tables[0].Rows[0][0].ToString();

                        param += UserPermissionQuery.TpostUserLevel;


                        param = param.Replace("¿idUser¿", SqlValue(uLevel.id));
                        param = param.Replace("¿json¿", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(uLevel)));

                    });

                    // param grows only inside the loop, so if the loop adds nothing the executed
                    // text is the declare template alone.
                    query += param;

                    int success = Tran_Exec_SqlServer(sql, query);

                    if (!IsOK)
                    {
                        result.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), HttpStatusCode.NotFound);
                    }
                    else
                    {

                        result.Created(MessageModel.Stat_LoadSuccess(lang));
                    }
                }
                catch (Exception e)
                {
                    result.InternalServerError(e);
                }

                return result;

            });

            task.Start();

            return task;

        }

        /// <summary>
        /// Builds the login permission set for user id. It reads the user's level row and turns the
        /// stored level into an SQL filter fragment. One multi-table query then loads permissions,
        /// their details and config labels, and the details are nested under their permission. The
        /// user's politics are added when the branch config has a country. The connection comes
        /// from the inherited BD and Key rather than an sKey argument, and the shared ds field is
        /// written.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin>>
            GetPermisologyDecryptV2(
            string id, 
            string lang = "ES")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin>> task =
            new Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin>>(() =>
            {
                OnTraza(UserPermissionQuery.InicioCon);

                //-- reinicio de los mensajes.
                OK();

                var result = new TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin>();

                try
                {
                    string query = UserPermissionQuery.TGetUserLevel;
                    query = query.Replace("¿id¿", SqlValue(id));
                    
                    
                    OnTraza(UserPermissionQuery.ConsultaNivel);
                    // Table 0 holds the user's level row. When it has no rows, the result is
                    // NotFound with NFoundLevelUser.
                    ds = Get_DataSet_SqlServer(BD, query);
                    OnTraza(UserPermissionQuery.FinConsultaNivel);

                    if (!IsOK)
                    {
                        result.Info.InfoEstatus(Error, MessageModel.ErrorMessage(lang), StatusCode);
                    }
                    else if (ds.Tables[0].Rows.Count != 0)
                    {
                        // Only the first row is used; it becomes a wrapper whose Data is the
                        // stored TGetUserLevel.
                        var levelJson = THelperJson.TDeserializeListObjectOrDefault<GetGenericKeyV2<UserPermissionModel.TGetUserLevel>>(ds.Tables[0])[0];
                        // idLevel stays empty when the stored level has no id; the ¿id¿
                        // placeholder below is then replaced with nothing, so this code adds no
                        // level condition.
                        string idLevel = "";

                        if(!THelperValidate.TIsNull(levelJson))
                        {
                            if (!THelperValidate.TIsNullOrEmpty(levelJson.Data.idLevel))
                            {

                                if (levelJson.Data.idLevel.Length > 0)
                                {
                                    idLevel = "and D.idLevel = '" + SqlValue(levelJson.Data.idLevel);
                                }
                                else
                                {
                                    idLevel = "and D.idLevel < '" + SqlValue(levelJson.Data.idLevel);
                                }

                            }

                            OnTraza(UserPermissionQuery.InicioConsultaPermisos);

                            query = UserPermissionQuery.TGetUserLevelV2;
                            // Unlike the other placeholders, ¿id¿ here receives a whole SQL
                            // condition, not a bare value; only the level id inside it passed
                            // through SqlValue.
                            query = query.Replace("¿id¿", idLevel);

                            OnTraza(UserPermissionQuery.FinConsultaPermisos);
                            ds = Get_DataSet_SqlServer(BD, query);

                            if (!IsOK)
                            {
                                result.Info.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), StatusCode);
                            }
                            else
                            {

                                //-- list de permisos sin agrupar hasta no hacer los datail.
                                var listData = THelperConvert.TDataTableToListOrDefault<UserPermissionModel.TGetPermissionV2>(ds.Tables[0]);
                                // Table 1 holds the permission details and table 2 the config
                                // labels read further down; all three tables come from the single
                                // TGetUserLevelV2 query.
                                var result2 = THelperConvert.TDataTableToListOrDefault<UserPermissionModel.TGetPermissionDetail>(ds.Tables[1]);


                                OnTraza(UserPermissionQuery.InicioForPermiso);

                                if (!THelperValidate.TIsNullOrEmpty(listData))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(result2))
                                    {
                                        THelperLinq.TForEach(listData, il =>
                                        {

                                            // Each permission gets the details whose param, module
                                            // and codParam all equal its own. For example, a
                                            // permission with P1, M and C receives only the detail
                                            // rows with that same triple. When there are no
                                            // details at all, permDet keeps whatever the converter
                                            // produced.
                                            il.permDet = THelperLinq.TToList<UserPermissionModel.TGetPermissionDetail>(
                                               result2
                                               .TWhereIf(i =>
                                               i.param == il.param
                                               && i.module == il.module
                                               && i.codParam == il.codParam
                                               ));


                                        });

                                    }


                                    // Round-trips the nested list through JSON to turn
                                    // TGetPermissionV2 items into TGetPermissionV3, the type
                                    // returned; this is skipped when there are no permission rows.
                                    result.Data.permisology
                                        = THelperJson.TDeserializeListObjectOrDefault<UserPermissionModel.TGetPermissionV3>(
                                        THelperJson.TSerializeObjectOrDefault(listData));
                                }


                                // idlevel and configLabel are filled even when no permission rows
                                // came back.
                                result.Data.idlevel = levelJson.Data.idLevel;
                                result.Data.configLabel = THelperConvert.TDataTableToListOrDefault<UserPermissionModel.configLabel>(ds.Tables[2]);

                                OnTraza(UserPermissionQuery.FinForPermiso);

                                //- configuraacios de impuestos.
                                using (ConfigSpDAL conSP = new ConfigSpDAL(Key))
                                {
                                    // .Result blocks this task until the config task finishes; the
                                    // config arrives as JSON text in Data and is deserialized
                                    // here.
                                    var cofigJson = THelperJson.TDeserializeObjectOrDefault<ConfigModel.Conf>(
                                        conSP.GetConfigSP(0, "", true).Result.Data);


                                    if (!THelperValidate.TIsNullOrEmpty(cofigJson.country))
                                    {
                                        OnTraza(UserPermissionQuery.InicioPolitica);

                                        var politicsDal = new PermissonDAL();

                                        OnTraza(UserPermissionQuery.FinPolitica);
                                        // Politics are read for the user id, not the level, using
                                        // the same inherited Key.
                                        result.Data.politics = GetPoliticsConfig(Key, id, lang);
                                    }
                                    else
                                    {
                                        // Without a country, the permissions already placed in
                                        // Data stay there, but Info reports an internal server
                                        // error with the branch message.
                                        result.Info.InternalServerError("Esta sucursal no tiene configurado el país, porfavor revise su configuracion por favor", TTypeError.Generic);
                                    }
                                }


                            }

                        }

                        


                    }
                    else
                    {
                        result.Info.Error = TError.BadRequestError;
                        result.Info.Mensaje = MessageModel.NFoundLevelUser;
                        result.Info.StatusCode = HttpStatusCode.NotFound;
                    }


                    

                }
                catch (Exception e)
                {
                    // One specific HResult value is reported as Unauthorized with
                    // InactiveSecurity; any other exception becomes an internal server error.
                    if(e.HResult == -2146232060)
                    {
                        result.Info.StatusCode = HttpStatusCode.Unauthorized;
                        result.Info.Mensaje = MessageModel.InactiveSecurity;
                        result.Info.Error = TError.UnauthorizedError;
                    }
                    else
                    {
                        result.Info.InternalServerError(e);
                    }
                }
                finally
                {
                    OnTraza(UserPermissionQuery.FinControlle);
                }

                return result;

            });

            task.Start();

            return task;

        }

        /// <summary>
        /// se obtiene la descripcion de los permisos configurados.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sKey"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfiguredDetail>>
            GetPermisologyConf(string sKey, string name, string lang)
        {
            // Every returned row's key is decrypted and deserialized into one
            // GetPermisologyConfiguredDetail, in row order. On failure the status is written both
            // on the result's own fields and on Info.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfiguredDetail>> task =
            new Task<TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfiguredDetail>>(() =>
            {
                //-- reinicio de los mensajes.
                OK();

                var result = new TListGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfiguredDetail>();

                try
                {
                    string sBD = TFuncSP.GetCnx(sKey);

                    string query = UserPermissionQuery.GetPermisologyConf;

                    query = query.Replace("¿id¿", SqlValue(name));
                    query = query.Replace("¿json¿", "true");

                    // Writes the shared ds field, which GetPermisologyDecryptV2 also assigns.
                    ds = Get_DataSet_SqlServer(sBD, query);

                    if (!IsOK)
                    {
                        result.StatusCode = StatusCode;
                        result.Error = Error;
                        result.Mensaje = MessageModel.NotFoundInfo(lang);

                        result.Info.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), StatusCode);

                    }
                    else
                    {
                        //-- llenado de la estructura.
                        var list = THelperConvert.TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>(ds.Tables[0]);

                        result.Data = new List<UserPermissionModel.GetPermisologyConfiguredDetail>();

                        THelperLinq.TForEach(list, i =>
                        {
                            result.Data.Add(THelperJson.TDeserializeObjectOrDefault<
                                UserPermissionModel.GetPermisologyConfiguredDetail>(THelper_Encrypt_Compress.TDecrypting(i.key)));
  
                        });


                        //-- conversion de el string json en la lista;
                        result.Data = THelperJson.TDeserializeListObjectOrDefault
                            <UserPermissionModel.GetPermisologyConfiguredDetail>
                            (THelperJson.TSerializeObjectOrDefault(result.Data));
                    }

                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;

            });

            task.Start();

            return task;
        }

        /// <summary>
        /// se otiene el deatalle de la confuguracion.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sKey"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfigured>>
            GetPermisologyConfDetail(string sKey, string id = "", string lang = "ES")
        {
            // Maps a single object through Get_Object_SqlServer. With the default empty id the
            // placeholder is emptied and the template decides what comes back. A failed query
            // reports NotFoundInfo.
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfigured>> task =
                new Task<TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfigured>>(() =>
                {
                    //-- reinicio de los mensajes.
                    OK();

                    var result = new TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetPermisologyConfigured>();

                    try
                    {
                        string sBD = TFuncSP.GetCnx(sKey);

                        string query = UserPermissionQuery.GetPermisologyConfDetail;

                        query = query.Replace("¿id¿", SqlValue(id));

                        result.Data = Get_Object_SqlServer<UserPermissionModel.GetPermisologyConfigured>(sBD, query);

                        if (!IsOK)
                        {
                            result.Info.InfoEstatus(Error, MessageModel.NotFoundInfo(lang), StatusCode);
                        }

                    }
                    catch (Exception e)
                    {
                        result.Info.InternalServerError(e);
                    }

                    return result;

                });

            task.Start();

            return task;
        }

        /// <summary>
        /// Synchronously returns first and last name joined by one space for the commercial-terms
        /// row whose ct_id equals user, or an empty string when the scalar result is null. In SQL
        /// Server, CONCAT treats NULL arguments as empty strings, so a missing last name leaves a
        /// trailing space. It does not reset the base status.
        /// </summary>
        public string GetUserName(string sKey, string user)
        {
            try
            {
                string sql = TFuncSP.GetCnx(sKey);

                string query = "select CONCAT(ct_firstname,' ', ct_lastname) as divisionName  from CORE_COMMERCIAL_TERMS where ct_id = '" + SqlValue(user) + "'";
          
                object result = Get_Scalar_SqlServer(sql, query);

                if(THelperValidate.TIsNull(result)==false){
                    return result.ToString();
                }
                
                return "";
            }
            catch (Exception)
            {

                // The exception is rethrown unchanged, so callers see database errors directly,
                // unlike the Task-based methods, which wrap them in a DTO.
                throw;
            }
        }
    }
}
