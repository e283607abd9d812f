/*
 * Business layer for a restaurant floor: dining environments and their tables, general and policy
 * settings, table state changes, merges, transfers, orders, kitchen commands and account cuts.
 * Each public method other than GetLoginSettingsGeneral returns a started Task. Most bodies take a
 * SQL template, swap its @-placeholders with string Replace or String.Format, and run it through
 * the inherited Get_DataSet_SqlServer, Tran_Exec_SqlServer or Get_Scalar_SqlServer. They then read
 * the inherited IsOK flag to fill a TInfo_Anonymous_DTO. Methods that write the inherited _oResp
 * field share that one object per instance, while the others build a local objResult. BOffice goes
 * into most templates, and text values pass through SqlText first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Globalization;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.Restaurant_DTO;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.DocumentDetail;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using Newtonsoft.Json;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Relies on TBase_GarnoVioProject for the database helpers and for the IsOK and MensajeDev
    /// status read right after each helper call. The base also supplies OnTraza tracing, Key,
    /// BOffice, BD and the _oResp field. None of these are declared in this class.
    /// </summary>
    public class Restaurant_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// The three constructors only forward their arguments to the matching base constructor.
        /// This class declares no fields of its own.
        /// </summary>
        public Restaurant_BLL() : base()
        {
        }

        public Restaurant_BLL(string sKey) : base(sKey)
        {
        }

        public Restaurant_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        ~Restaurant_BLL()
        {
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal of a
        /// template, e.g. it's becomes it''s. A null input returns null. String.Replace given a
        /// null replacement removes the placeholder, so a null field leaves nothing where its
        /// placeholder was.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        public Task<TInfo_Anonymous_DTO> GetEnvironment(Int32 Id, Boolean all)
        {
            // The task is created cold and started just before return, so the body runs on the
            // thread pool. Callers await it or block on Result; the same pattern is used by every
            // Task-returning method below.
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh response object is stored in the inherited _oResp field at each call, so
                // results of an earlier call are not carried over.
                this._oResp = new TInfo_Anonymous_DTO();
                String sMessage = "";

                try
                {
                    string sSql = "";
                    // Query choice: all=true or Id=0 loads the list query; otherwise the by-id
                    // query is used with @IDENV set. E.g. Id=5 with all=false gives
                    // GetEnvironmentById with 5 in place of @IDENV, while Id=5 with all=true still
                    // loads the full list.
                    if (all)
                    {
                        sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetEnvironments;
                    }
                    else
                    {
                        if (Id == 0)
                        {
                            sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetEnvironments;
                        }
                        else
                        {
                            sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetEnvironmentById;
                            sSql = sSql.Replace("@IDENV", Id.ToString());
                        }
                    }
                    // Applied to whichever template was chosen above, after the choice is made.
                    sSql = sSql.Replace("@BOFFICE", this.BOffice.ToString());

                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    // A failed query reports NotFound rather than a server error. The message
                    // depends only on Id, so all=true with a nonzero Id gets the
                    // single-environment text.
                    if (!this.IsOK)
                    {
                        sMessage = Id == 0 ? "No existen ambientes registrados" : "Ambiente no encontrado";
                        this._oResp.NotFound(sMessage);
                    }
                    else if (Id == 0 || all)
                    {
                        // List requests return the raw DataTable, which may have zero rows. No
                        // NotFound is raised for an empty list.
                        this._oResp.Data = dsDt.Tables[0];
                    }
                    else
                    {
                        // Single-environment path: only the first mapped row is returned. With
                        // zero rows, indexing [0] throws, and this inner catch turns that into
                        // NotFound.
                        try
                        {
                            List<Environments> oResult = dsDt.Tables[0].TDataTableToListOrDefault<Environments>();
                            this._oResp.Data = oResult[0];
                        }
                        catch (Exception)
                        {
                            sMessage = "No se encontro el ambiente solicitado";
                            this._oResp.NotFound(sMessage);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any other exception, such as one raised while building the query, becomes an
                    // internal-server-error response with a fixed text.
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
                
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Inserts a new environment and, when tables are supplied, its tables. Everything goes as
        /// one batch text to a single Tran_Exec_SqlServer call, with tracing marking start and end.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostEnvironment(Environments oEnvironment)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("INICIO");
                try
                {
                    // A null request writes an error into _oResp, and the IsOK check on the
                    // response just below then skips all database work. This
                    // validate-then-check-response pattern repeats in the other write methods.
                    if (oEnvironment.TIsNull())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                    }
                    if (this._oResp.IsOK)
                    {
                        try
                        {

                            string sSql = String.Empty;

                            string sAux = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PostEnvironment;
                            sAux = sAux.Replace("@NAME", SqlText(oEnvironment.name));
                            sAux = sAux.Replace("@CAPACITY", oEnvironment.capacity.ToString());
                            sAux = sAux.Replace("@USER", SqlText(oEnvironment.user));
                            sAux = sAux.Replace("@STATUS", (oEnvironment.status == true ? 1 : 0).ToString());
                            // @ZONEID receives BOffice, the same value other methods put into
                            // @BUSSID or @BOFFICE.
                            sAux = sAux.Replace("@ZONEID", this.BOffice);

                            sSql += sAux;

                            // agregar las mesas


                            if (oEnvironment.tables.Count > 0)
                            {
                                // This SELECT of the largest MRES_Id in rest_environments sits
                                // between the environment insert and the table inserts. It
                                // therefore runs after the new environment row exists, within the
                                // same batch.
                                sSql += "select max(MRES_Id) as x from rest_environments;";

                                // Each table adds one PostTables statement. Booleans become 1 or
                                // 0: isTemp true writes 1 and anything else writes 0.
                                foreach (RestTable oTable in oEnvironment.tables)
                                {
                                    sAux = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PostTables;
                                    sAux = sAux.Replace("@CODTBL", SqlText(oTable.codTable));
                                    sAux = sAux.Replace("@NAME", SqlText(oTable.name));
                                    sAux = sAux.Replace("@STATES", oTable.states.ToString());
                                    sAux = sAux.Replace("@DINERS", oTable.diners.ToString());
                                    sAux = sAux.Replace("@COORDX", oTable.coordinatesX.ToString());
                                    sAux = sAux.Replace("@COORDY", oTable.coordinatesY.ToString());
                                    sAux = sAux.Replace("@CAPACITY", oTable.capacity.ToString());
                                    sAux = sAux.Replace("@USER", SqlText(oTable.user));
                                    sAux = sAux.Replace("@ISTEMP", (oTable.isTemp == true ? 1 : 0).ToString());
                                    sSql += sAux;
                                }
                            }

                            // The whole concatenated text goes to the database in one call. For
                            // example, an environment with three tables sends one insert, one
                            // SELECT and three table inserts together.
                            int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                            if (this.IsOK)
                            {
                                this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Ambiente Guardado con exito");
                            }
                            else if (this.MensajeDev.Contains("Violation of UNIQUE KEY constraint"))
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Identificador de las mesas ya existes intente con otros valores");
                            }
                            else
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                            }
                        }

                        catch (Exception)
                        {
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                        }

                    }
                }
                catch (Exception ex)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                    this.OnTraza("(Error)" + ex.Message);
                }
                finally
                {
                    this.OnTraza("FIN");
                }

                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Updates environment Id and, when tables are sent, replaces its tables. The DeleteTable
        /// statement for Id is followed by a fresh insert of every table, all in one batch.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutEnvironment(Int32 Id, Environments oEnvironment)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("INICIO");
                try
                {
                    if (oEnvironment.TIsNull())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                    }
                    if (this._oResp.IsOK)
                    {
                        try
                        {

                            string sSql = String.Empty;

                            string sAux = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PutEnvironment;
                            sAux = sAux.Replace("@IDENV", Id.ToString());
                            sAux = sAux.Replace("@NAME", SqlText(oEnvironment.name));
                            sAux = sAux.Replace("@USER", SqlText(oEnvironment.user));
                            sAux = sAux.Replace("@STATUS", (oEnvironment.status == true ? 1 : 0).ToString());
                            // @CAPACITY is set from the number of tables in the request, not from
                            // oEnvironment.capacity, so an empty list writes 0.
                            sAux = sAux.Replace("@CAPACITY", oEnvironment.tables.Count.ToString());

                            sSql += sAux;

                            // With no tables sent, only the environment update runs and the stored
                            // tables stay as they are.
                            if (oEnvironment.tables.Count > 0)
                            {
                                // se hecede a eliminar la tablas

                                sSql = sSql + String.Format(GarnoVio.SimplitPOS.Query.Restaurant_SQL.DeleteTable, Id) + ";";

                                // Same per-table insert as PostEnvironment. A code that collides
                                // with a stored one fails the whole batch and produces the
                                // unique-key message below.
                                foreach (RestTable oTable in oEnvironment.tables)
                                {
                                    sAux = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PostTables;
                                    sAux = sAux.Replace("@CODTBL", SqlText(oTable.codTable));
                                    sAux = sAux.Replace("@NAME", SqlText(oTable.name));
                                    sAux = sAux.Replace("@STATES", oTable.states.ToString());
                                    sAux = sAux.Replace("@DINERS", oTable.diners.ToString());
                                    sAux = sAux.Replace("@COORDX", oTable.coordinatesX.ToString());
                                    sAux = sAux.Replace("@COORDY", oTable.coordinatesY.ToString());
                                    sAux = sAux.Replace("@CAPACITY", oTable.capacity.ToString());
                                    sAux = sAux.Replace("@USER", SqlText(oTable.user));
                                    sAux = sAux.Replace("@ISTEMP", (oTable.isTemp == true ? 1 : 0).ToString());

                                    sSql += sAux;
                                }
                            }
                            int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                            if (this.IsOK)
                            {
                                this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Ambiente Guardado con exito");
                            }
                            else if(this.MensajeDev.Contains("Violation of UNIQUE KEY constraint"))
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Identificador de las mesas ya existes intente con otros valores");
                            }
                            else
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                            }
                        }

                        catch (Exception)
                        {
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                        }

                    }
                }
                catch (Exception ex)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                    this.OnTraza("(Error)" + ex.Message);
                }
                finally
                {
                    this.OnTraza("FIN");
                }

                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the first result set of the GetTables query. No placeholder is replaced, so
        /// BOffice plays no part here.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTables()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
           {
               _oResp = new TInfo_Anonymous_DTO();
               try
               {
                   string sSql = Restaurant_SQL.GetTables;
                   DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                   if (this.IsOK)
                   {
                       _oResp.Data = dsDt.Tables[0];
                   }
                   else
                   {
                       _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                   }
               }
               catch (Exception)
               {
                   this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
               }
               return this._oResp;
           });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Updates existing tables with one PutTables statement per entry, all sent in one call. A
        /// null or empty list gives an error response without touching the database.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutTables(List<RestTable> listTable)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
           {
               _oResp = new TInfo_Anonymous_DTO();
               try
               {
                   if (listTable.TIsNullOrEmpty())
                   {
                       this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                   }
                   if (this._oResp.IsOK)
                   {
                       string sSql = string.Empty, sAux = string.Empty;
                       foreach (RestTable sT in listTable)
                       {
                           sAux = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PutTables;
                           sAux = sAux.Replace("@CODTBL", SqlText(sT.codTable));
                           sAux = sAux.Replace("@STATUS", (sT.status == true ? 1 : 0).ToString());
                           sAux = sAux.Replace("@COORDX", sT.coordinatesX.ToString());
                           sAux = sAux.Replace("@COORDY", sT.coordinatesY.ToString());
                           sAux = sAux.Replace("@CAPACITY", sT.capacity.ToString());
                           // @IDENV receives the table's own id field, not an environment id.
                           sAux = sAux.Replace("@IDENV", sT.id.ToString());
                           // name.ToString() throws on a null name. That exception lands in the
                           // catch below with the catalogue error message.
                           sAux = sAux.Replace("@NAME", SqlText(sT.name.ToString()));
                           sSql += sAux;
                       }
                       int iResult = Tran_Exec_SqlServer(this.BD, sSql);
                       if (this.IsOK)
                       {
                           this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Ambiente Guardado con exito");
                       }
                       else if (this.MensajeDev.Contains("Violation of UNIQUE KEY constraint"))
                       {
                           this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Identificador de las mesas ya existes intente con otros valores");
                       }
                       else
                       {
                           this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                       }
                   }
               }
               catch (Exception)
               {
                   _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener los datos del Catalogo");
               }
               return this._oResp;
           });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Loads general settings for BOffice and returns only the first mapped row. An empty
        /// result gives NotFound_EN with an empty message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSettingsGeneral()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    string sSql = Restaurant_SQL.GetGeneralSettings;
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        if (dsDt.Tables[0].Rows.Count > 0)
                        {
                            List<RestGeneralSettings> mConf = new List<RestGeneralSettings>();

                            mConf = dsDt.Tables[0].TDataTableToListOrDefault<RestGeneralSettings>();
                            _oResp.Data = mConf[0];
                        }
                        else
                        {
                            _oResp.NotFound_EN("");
                        }

                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Saves general settings from obj in a single statement. The service charge fields are
        /// derived from useServ and perc.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostSettingsGeneral(RestGeneralSettings obj)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    if (obj.TIsNull())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                    }
                    if (this._oResp.IsOK)
                    {
                        string mServName = "Servicio";
                        // The title embeds the percentage, e.g. perc 10 gives Servicio 10%. It is
                        // built even when useServ is false.
                        string mServTitle = "Servicio " + obj.perc.ToString() + "%";

                        try
                        {
                            string sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PostSettingsGeneral;
                            sSql = sSql.Replace("@BUSSID", this.BOffice);
                            sSql = sSql.Replace("@USESERV", (obj.useServ == true ? 1 : 0).ToString());
                            sSql = sSql.Replace("@EXEMPT", (obj.isExempt == true ? 1 : 0).ToString());
                            sSql = sSql.Replace("@NAMESERV", mServName);
                            // With useServ true, @CODSERV gets the service name, @USESERVDISC gets
                            // 3 and @PERCSERVDISC gets the percentage. With useServ false they get
                            // an empty string and the literal text NULL twice.
                            sSql = sSql.Replace("@CODSERV", (obj.useServ == true ? mServName : ""));
                            sSql = sSql.Replace("@TITLESERV", mServTitle);
                            // @TYPEDISC is 3 whatever useServ is.
                            sSql = sSql.Replace("@TYPEDISC", "3");
                            sSql = sSql.Replace("@USESERVDISC", (obj.useServ == true ? "3" : "NULL"));
                            sSql = sSql.Replace("@PERCSERVDISC", (obj.useServ == true ? obj.perc.ToString() : "NULL"));
                            sSql = sSql.Replace("@TABLEPERWAITER", (obj.tablePerWaiter == true ? 1 : 0).ToString());
                            sSql = sSql.Replace("@PERSONALIZE", (obj.personalizeTable == true ? 1 : 0).ToString());
                            sSql = sSql.Replace("@ENVDEFAULT", (obj.defaultEnvironment.ToString()));
                            sSql = sSql.Replace("@LOGOUTSEC", obj.logoutSec.ToString());

                            int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                            if (this.IsOK)
                            {
                                this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Configuracion Guardada");
                            }
                            else
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                            }
                        }
                        catch (Exception)
                        {
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                        }
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the policy list stored for BOffice. A stored list is upgraded to the current
        /// entries before return, and a default list of twelve is built when nothing is stored.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSettingsPolitics()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {                    
                    string sSql = Restaurant_SQL.GetSettingsPolitics;
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    // mConf starts as an empty instance. It is only placed in the response when
                    // the query succeeded.
                    RestPoliticsSettings mConf =  new RestPoliticsSettings();
                    if (this.IsOK)
                    {                                                                          
                        // This one eight-slot array of null strings is shared by reference by
                        // every policy entry created in this method.
                        string[] sAray = new string[8];
                        if (dsDt.Tables[0].Rows.Count > 0)
                        {
                            // The stored value is the first column of the first row, decrypted by
                            // TDecrypting and then deserialized from JSON. If that leaves mConf or
                            // its politics null, the loop below throws and the outer catch
                            // answers.
                            string sDatos = dsDt.Tables[0].Rows[0][0].ToString();
                            // 0 != 0 is false and 0 != 1 is true. These expressions are plain
                            // boolean constants throughout the method.
                            Boolean mActive = 0 != 0 ;
                            mConf = THelperJson.TDeserializeObjectOrDefault<RestPoliticsSettings>(THelper_Encrypt_Compress.TDecrypting(sDatos));
                            // Upgrade step: if no stored entry has id 1, an entry named Recursos
                            // Humanos with id 1 is appended at the end.
                            foreach (RestPolitics item in mConf.politics)
                            {
                                if (item.id == 1) {
                                    mActive = 0 != 1 ;
                                }                                
                            }
                            if (!mActive) {
                                RestPolitics oItem = new RestPolitics(){ id = 1, name = "Recursos Humanos", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 };
                                mConf.politics.Add(oItem);
                            }

                            // TWhereIf may return null. Then ?.Count() yields null, null > 0 is
                            // false, and the Cancelar entry is added. An existing entry named
                            // Cancelar, whatever its id, prevents the add.
                            if (!(mConf.politics.TWhereIf(x => x.name == "Cancelar")?.Count() > 0))
                            {
                                RestPolitics oItem = new RestPolitics() { id = 2, name = "Cancelar", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 };
                                mConf.politics.Add(oItem);
                            }

                            // Entries stored under the older spelling are renamed in place, so
                            // later lookups by name find one spelling.
                            mConf.politics.TWhereIf(x => x.name == "Recurso Humanos")?.TForEach(x => x.name = "Recursos Humanos");
                            // se elimina el campo de reabrir mesa
                            if (!mConf.politics.TWhereIf(x => x.name == "ReAbrir Mesa").TIsNullOrEmpty())
                            {
                               // Only the first ReAbrir Mesa entry is removed; any further
                               // duplicates stay in the list.
                               mConf.politics.Remove(mConf.politics.TWhereIf(x => x.name == "ReAbrir Mesa")?.First());
                            } 
                        }
                        else
                        {
                            // Nothing stored: twelve defaults with ids 0 to 11 are built, each
                            // active with pass and usePassword false. This fresh list still
                            // contains ReAbrir Mesa, which the upgrade path above removes from
                            // stored lists.
                            List<RestPolitics> sArrPol = new List<RestPolitics>();

                            // se guarda la posicion en el arreglo segun el orden de la opciones
                            sArrPol.Add(new RestPolitics() { id = 0, name = "Descuento", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 1, name = "Recursos Humanos", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 2, name = "Cancelar", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 3, name = "Facturar Cuenta", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 4, name = "Cobrar Cuenta", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 5, name = "Imprimir Cuenta", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 6, name = "Cuenta de Cortesia", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 7, name = "Cortar Cuenta", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 8, name = "Comandar Comida", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 9, name = "Modificar Comanda", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 10, name = "Anular Facturacion", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            sArrPol.Add(new RestPolitics() { id = 11, name = "ReAbrir Mesa", active = 0 != 1, pass = 0 != 0, users = sAray, usePassword = 0 != 0 });
                            
                            mConf.politics = sArrPol;
                        }
                        _oResp.Data = mConf;
                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        public Task<TInfo_Anonymous_DTO> PostSettingsPolitics(RestPoliticsSettings obj)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    if (obj.TIsNull())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                    }
                    if (this._oResp.IsOK)
                    {                        
                        try
                        {
                            string sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.PostSettingsPolitics;
                            sSql = sSql.Replace("@PAYLOAD", THelper_Encrypt_Compress.TEncrypt(obj.TSerializeObjectOrDefault()));                            
                            // @BUSID is emptied and @BUSSID receives BOffice. Neither name is a
                            // prefix of the other, so the order of these two replaces does not
                            // matter.
                            sSql = sSql.Replace("@BUSID", "");
                            sSql = sSql.Replace("@BUSSID", this.BOffice );                            

                            int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                            if (this.IsOK)
                            {
                                this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Configuracion Guardada");
                            }
                            else
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                            }
                        }
                        catch (Exception)
                        {
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                        }
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the first result set of the GetRestUsers query; no placeholders are filled.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetRestUsers()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    string sSql = Restaurant_SQL.GetRestUsers;
                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        _oResp.Data = dsDt.Tables[0];
                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }               

        /// <summary>
        /// Synchronous, unlike the rest. Any exception in the query is swallowed and the caller
        /// gets a new empty LoginRestGeneralSettings. Passing null for sConex makes the query use
        /// this.BD. Only the first mapped row is kept, and _oResp is not touched.
        /// </summary>
        public LoginRestGeneralSettings GetLoginSettingsGeneral(string sConex)
        {
            LoginRestGeneralSettings objDatosGeneral = new LoginRestGeneralSettings();
            try
            {                
                string sSql = Restaurant_SQL.GetLoginGeneralSettings;
                sSql = sSql.Replace("@BUSSID", this.BOffice);
                string sCone = sConex.TIsNull() ? this.BD : sConex;
                DataSet dsDt = this.Get_DataSet_SqlServer(sCone, sSql);
                if (this.IsOK)
                {
                    if (dsDt.Tables[0].Rows.Count > 0)
                    {                        
                        objDatosGeneral = dsDt.Tables[0].TDataTableToListOrDefault<LoginRestGeneralSettings>()[0];                        
                    }                    
                }
            }
            catch (Exception)
            { }
            return objDatosGeneral;
        }

        /// <summary>
        /// Lists table status for BOffice, optionally narrowed by date or environment. The filter
        /// is appended to the end of the template text.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTablesStatus(DateTime oDate, long nId)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // This fixed date acts as the no-date value: any other oDate adds the date filter.
                DateTime date = new DateTime(2020, 01, 01);
                string sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetTablesStatus;
                sSql = sSql.Replace("@BUSSID", this.BOffice);
                               

                if (oDate != date)
                {
                    // The date is written as yyyyMMdd with the invariant culture, so it does not
                    // depend on the server's culture settings. When a date is given, nId is
                    // ignored; when neither is given, no filter is added.
                    sSql += string.Format(" where CONVERT(DATE, doc.DfPuntoTime) = CONVERT(DATE, '{0}')", oDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), oDate, oDate);
                }
                else if (nId > 0)
                {
                    // The environment filter also orders rows by table ascending. An nId of zero
                    // or below skips it.
                    sSql += string.Format(" WHERE t.MRES_ENVIRONMENTID = {0} ORDER BY t.MRES_TABLE ASC ", nId);
                }

                DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                if (this.IsOK)
                {
                    _oResp.Data = dsDt.Tables[0];
                }
                else
                {
                    _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                }
            }
            catch (Exception)
            {
                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
            }
            return this._oResp;
        });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Loads the command rows for one table code. An empty code gives an error before any query
        /// runs, and zero rows gives NotFound_EN.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTableCommand(string sCodTable)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
        {
            _oResp = new TInfo_Anonymous_DTO();
            if (sCodTable.TIsEmpty())
            {
                _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Request not VALID");
            }
            if (this._oResp.IsOK)
            {
                try
                {
                    string sSql = Restaurant_SQL.GetTableCommand;
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    sSql = sSql.Replace("@CODTABLE", SqlText(sCodTable));

                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        if (dsDt.Tables[0].TIsNullOrEmptyTable()) {
                            _oResp.NotFound_EN("");
                        }
                        else{
                            _oResp.Data = dsDt.Tables[0];
                        }                        
                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
            }

            return this._oResp;
        });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Same checks as GetTableCommand, but it runs the GetTableCommandV3 template and returns
        /// every result set in dsDt.Tables. Only the first set is tested for emptiness.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTableCommandV2(string sCodTable)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
        {
            _oResp = new TInfo_Anonymous_DTO();
            if (sCodTable.TIsEmpty())
            {
                _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Request not VALID");
            }
            if (this._oResp.IsOK)
            {
                try
                {
                    string sSql = Restaurant_SQL.GetTableCommandV3;
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    sSql = sSql.Replace("@CODTABLE", SqlText(sCodTable));

                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        if (dsDt.Tables[0].TIsNullOrEmptyTable()) {
                            _oResp.NotFound_EN("");
                        }
                        else{
                            _oResp.Data = dsDt.Tables;
                        }                        
                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
            }

            return this._oResp;
        });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Changes a table's state by action: 1 OpenTable, 2 CloseTable, 3 AnullmentTable, 4
        /// ReOpenTable. Any other value leaves sSql empty, and that empty text still goes through
        /// the replaces and on to Tran_Exec_SqlServer.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutTableState(int action, PutTableState tableState, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
           {
               TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
               try
               {
                   string sSql = "";
                   switch (action)
                   {
                       case 1:
                           sSql = Restaurant_SQL.OpenTable;
                           break;
                       case 2:
                           sSql = Restaurant_SQL.CloseTable;
                           break;
                       case 3:
                           sSql = Restaurant_SQL.AnullmentTable;
                           // inicializar los comando de esta comanda

                           SalesModel.Sales mCommand = this.GetCommandDoc(tableState.idTable.ToString(), tableState.user, lang).Result.Data.TDeserializeObjectOrDefault<SalesModel.Sales>();
                           // Before the annulment SQL runs, the table's command document is loaded
                           // by blocking on GetCommandDoc. If a sale is found, it is passed with
                           // the table id and BOffice to CommandDAL.PostCommandDetail_SaleV2,
                           // whose returned task is not waited on here.
                           if (!mCommand.TIsNull())
                           {
                               // anulacion de la facturacion NTP
                               CommandDAL oCommandDAL = new CommandDAL(this.Key);
                               Task<TInfo_Anonymous_DTO> oResult = oCommandDAL.PostCommandDetail_SaleV2(mCommand, tableState.idTable.ToString(), this.BOffice);
                           }
                           break;
                       case 4:
                           sSql = Restaurant_SQL.ReOpenTable;
                           break;
                   }
                   // Placeholders are filled after the switch so the same replaces serve all four
                   // templates. user is converted with ToString, so a null user throws into the
                   // catch.
                   sSql = sSql.Replace("@USER", SqlText(tableState.user.ToString()));
                   sSql = sSql.Replace("@TABLEID", tableState.idTable.ToString());
                   sSql = sSql.Replace("@TABLENAME", SqlText(tableState.nameTable));
                   sSql = sSql.Replace("@BUSSID", this.BOffice);
                   sSql = sSql.Replace("@USERNAME", SqlText(tableState.userName));
                   
                   // This overload takes no BD argument, unlike most database calls in this class.
                   int iResul = this.Tran_Exec_SqlServer(sSql);
                   if (this.IsOK)
                   {
                       // Messages come from the Message helpers in the requested lang instead of
                       // fixed text.
                       objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.Succes(lang));
                   }
                   else
                   {
                       objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorPutTable(lang));
                   }
               }
               catch (Exception)
               {
                   objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ExErrorPutTable(lang));
               }
               return objResult;
           });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Prints an account cut for a table. Header and items are loaded and includeTotal is set
        /// from it. The cut then goes to TPublic.TCortCtaV2 or to a FreeFormDAL report, depending
        /// on the TCortCta configuration.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetAccountCut(string idTable, Boolean it = false, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
           {
               TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
               try
               {

                   ConfigSpDAL oConfigSp = new ConfigSpDAL(this.Key);
                   // Configuration is read synchronously. If it deserializes to null, reading
                   // accountCutType later throws and the catch returns the exception text.
                   Conf oResult = oConfigSp.GetConfigSP("Restaurant", "TCortCta", true).Result.Data.TDeserializeObjectOrDefault<Conf>();


                   TInfoEstatus_DTO objResp = new TInfoEstatus_DTO();
                   // The header query fills @ID and @BUSSID, while the detail query below fills
                   // only @ID. The items are attached to the header object before printing.
                   string sSql = THelperApp.TableHeader;
                   sSql = sSql.Replace("@ID", SqlText(idTable));
                   sSql = sSql.Replace("@BUSSID", this.BOffice);
                   TCortCtaV2 oCortCta = this.Get_Object_SqlServer<TCortCtaV2>(this.BD, sSql, true);
                   sSql = THelperApp.Table_Detail;
                   sSql = sSql.Replace("@ID", SqlText(idTable));
                   List<TItemCCV2> oItem = this.Get_List_SqlServer<TItemCCV2>(this.BD, sSql, true);
                   oCortCta.item = oItem;
                   oCortCta.includeTotal = it;
                   string tokenConf = "";

                   // Passing null makes GetLoginSettingsGeneral use this.BD. codServRest becomes
                   // the token, and the token stays empty if no settings object comes back.
                   LoginRestGeneralSettings oLoginRestGeneralSettings = this.GetLoginSettingsGeneral(null);
                   if (!oLoginRestGeneralSettings.TIsNull())
                   {
                       tokenConf = oLoginRestGeneralSettings.codServRest;
                   }


                   TPublic zooler = new TPublic();
                   // accountCutType 0 sends the cut to TPublic.TCortCtaV2 with the token. Any
                   // other value sets the configured printer and calls ReporCortCtaV2, and
                   // FreeFormDAL is disposed by the using block afterwards.
                   if (oResult.accountCutType == 0)
                   {
                       try
                       {
                           objResp = zooler.TCortCtaV2(oCortCta, "Restaurant", true, tokenConf);
                       }
                       catch (Exception)
                       {
                           throw;
                       }
                   }
                   else
                   {
                       using (FreeFormDAL oFreeFormDAL = new FreeFormDAL(this.Key))
                       {
                           oCortCta.printer = oResult.accountCutPrinter;
                           objResp = oFreeFormDAL.ReporCortCtaV2(oCortCta, idTable);
                       }
                   }

                   // Success is judged from the TInfoEstatus_DTO returned by whichever path ran,
                   // not from this class's IsOK.
                   if (objResp.IsOK)
                   {
                       objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.Succes(lang));
                   }
                   else
                   {
                       objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorMessage(lang));
                   }

               }
               catch (Exception ex)
               {
                   objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang) + " " + ex.Message);
               }
               return objResult;
           });
            oTask.Start();
            return oTask;
        }

        public Task<TInfo_Anonymous_DTO> PutTableMerge(int masterTable, PutTableMerge tableState, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
           {
               TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
               try
               {
                   string sSql = String.Empty;
                   tableState.idTable.TForEach(x =>
                   {
                       string sAux = Restaurant_SQL.PutTableMerge;
                       sAux = sAux.Replace("@IDTABLE", x.ToString());
                       sAux = sAux.Replace("@MATERTABLE", masterTable.ToString());
                       sAux = sAux.Replace("@ENVSTATES", "1");
                       sAux = sAux.Replace("@USER", SqlText(tableState.user));
                       sSql = sSql + sAux + ";";
                   });

                   // Like PutTableState, this uses the overload without BD. An empty id list
                   // passes empty text.
                   int iResul = this.Tran_Exec_SqlServer(sSql);
                   if (this.IsOK)
                   {
                       objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.MergeSuccess(lang));
                   }
                   else
                   {
                       objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.MergeError(lang));
                   }
               }
               catch (Exception)
               {
                   objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.MergeExError(lang));
               }
               return objResult;
           });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Loads the open order of a table as a Sales object, with its details and each detail's
        /// discounts, from three result sets of one query.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetOrderTable(int tableId, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
                try
                {
                    string sSql = DocumentLoadQuery.GetDocumentDetail_rest;
                    sSql = sSql.Replace("@DOCID", tableId.ToString());
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    sSql = sSql.Replace("@DTLSTATE", THelperApp.STD_Status);

                    // The price list filter depends on the scalar from TipoPvpExist: 2 picks
                    // WhereContableTypePV, and any other value picks WhereContableType.
                    int tipoPvp = Convert.ToInt16(this.Get_Scalar_SqlServer(this.BD, SalesQuery.TipoPvpExist));
                    if (tipoPvp == 2)
                    {
                        sSql = sSql.Replace("@PRICELIST", THelperApp.WhereContableTypePV);
                    }
                    else
                    {
                        sSql = sSql.Replace("@PRICELIST", THelperApp.WhereContableType);
                    }

                    DataSet tableDt = this.Get_DataSet_SqlServer(this.BD, sSql);

                    // Result set 0 is the header, 1 the detail lines and 2 the discounts. A
                    // missing set throws into the catch.
                    Sales mySale = tableDt.Tables[0].TDeserializeObjectOrDefault<Sales>();

                    List<SalesDetail> myDetail = tableDt.Tables[1].TDeserializeListObjectOrDefault<SalesDetail>();
                    // obtener los descuentos que tienen los productos

                    if (!mySale.TIsNull())
                    {
                        mySale.saleDetail = new List<SalesDetail>();
                        mySale.saleDetail = myDetail;
                        // Each detail gets the discounts whose itemMaster equals its id. The
                        // discount table is converted again for every detail, twice per detail.
                        myDetail.ForEach(
                           (i) =>
                           {
                               if (!tableDt.Tables[2].TDataTableToListOrDefault<DiscountExist>().TIsNullOrEmpty())
                               {
                                   i.discountExist = tableDt.Tables[2].TDataTableToListOrDefault<DiscountExist>().TWhereIf(x => x.itemMaster == i.id).TToList();
                               }
                           }
                        );
                        objResult.Data = mySale;
                    }
                    else
                    {
                        // A missing header is a notification carrying an OK status, not an error.
                        objResult.Set_Notif_EN((Int16)ExternalStatus.StatusOK, Message.Table_NoData(lang));
                    }

                }
                catch (Exception)
                {
                    objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang));
                }
                finally
                {
                    this.OnTraza("FIN");
                }
                return objResult;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Moves a table's order to another table: tableIdFrom, tableIdTo, user and station are
        /// substituted and the statement runs once.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostTransferTable(PostTranferTable transferTable, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
                try
                {
                    string sSql = Restaurant_SQL.PostTransferTable;
                    sSql = sSql.Replace("@TABLEFORM", transferTable.tableIdFrom.ToString());
                    sSql = sSql.Replace("@NEWTABLE", transferTable.tableIdTo.ToString());
                    sSql = sSql.Replace("@USER", SqlText(transferTable.userId.ToString()));
                    sSql = sSql.Replace("@STATION", SqlText(transferTable.stationId.ToString()));
                    sSql = sSql.Replace("@BUSSID", this.BOffice);

                    int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.Succes(lang));
                    }
                    else
                    {
                        objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInUpdate(lang));
                    }
                }
                catch (Exception)
                {
                    objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang));
                }
                return objResult;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns one table row, with BOffice placed as {0} and Id as {1} by String.Format. An
        /// empty result gives NotFound with Message.NotFound.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTableDetail(Int32 Id)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("INICIO");
                try
                {
                    if (Id.TIsNull())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida ");
                    }
                    if (this._oResp.IsOK)
                    {
                        try
                        {
                            string sSql = String.Format(GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetTableDetail, this.BOffice, Id);
                            DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                            if (this.IsOK)
                            {
                                if (!dsDt.Tables[0].TIsNullOrEmptyTable()){
                                    List<RestTable> oResult = dsDt.Tables[0].TDataTableToListOrDefault<RestTable>();
                                    this._oResp.Data = oResult[0];

                                }
                                else{
                                   this._oResp.NotFound(Message.NotFound);    

                                }    
                                
                            }
                            else
                            {
                                this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener Datos");
                            }
                        }
                        catch (Exception)
                        {
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                        }
                    }
                }
                catch (Exception ex)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                    this.OnTraza("(Error)" + ex.Message);
                }
                finally
                {
                    this.OnTraza("FIN");
                }

                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the tables of BOffice with their waiters attached. The waiter query is appended
        /// to the same batch, so one call returns both.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTableStatus(DateTime oDate, string sLang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("INICIO");
                try
                {
                    DateTime myDate = new DateTime(2020, 01, 01);
                    string sSql = THelperApp.GetTableStatus.Replace("@ZONEID", this.BOffice);
                    // A date other than the fixed no-date value appends an AND filter using the
                    // yyyyMMdd invariant form.
                    if (oDate != myDate)
                    {
                        sSql += string.Format(" AND CONVERT(DATE, doc.DfPuntoTime) = CONVERT(DATE, '{0}')", oDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                    }
                
                    sSql += THelperApp.GetWaiters;
                   

                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {

                        // Empty table list: with no date it is an OK response carrying a message;
                        // with a date it is NotFound_EN.
                        if (dsDt.Tables[0].TIsNullOrEmptyTable())
                        {
                            if (oDate == myDate)
                            {
                                this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "No hay datos para esta fecha");
                            }
                            else
                            {
                                this._oResp.NotFound_EN("No hay datos para esta fecha");
                            }
                        }
                        else
                        {
                            List<RestTable> oResult = dsDt.Tables[0].TDeserializeListObjectOrDefault<RestTable>();

                            // Result set 2 holds the waiters. Each table receives those whose
                            // IdTable equals its codTable, and an empty list if none match. If set
                            // 2 is empty, the tables keep waiters as deserialized.
                            if (!dsDt.Tables[2].TIsNullOrEmptyTable())
                            {
                                List<Waiter_Model> oWaiters = new List<Waiter_Model>();
                                List<Waiter_Model> waiters = dsDt.Tables[2].TDeserializeListObjectOrDefault<Waiter_Model>();
                                foreach (RestTable arrayTable in oResult)
                                {
                                    oWaiters = waiters.Where(x => x.IdTable == arrayTable.codTable).ToList();
                                    arrayTable.waiters = oWaiters;
                                }
                            }                             
                            this._oResp.Data = oResult;

                        }

                    }
                    else
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener Datos");
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                }
                finally
                {
                    this.OnTraza("FIN");
                }

                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the first result set of GetSalesTables for BOffice.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSalesTables()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    string sSql = GarnoVio.SimplitPOS.Query.Restaurant_SQL.GetSalesTables;
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    DataSet dsDt = this.Get_DataSet_SqlServer(this.BD, sSql);
                    if (this.IsOK)
                    {
                        _oResp.Data = dsDt.Tables[0];
                    }
                    else
                    {
                        _oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Imposible obtener el Catalogo");
                    }
                }
                catch (Exception)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "No es posible Obtener datos Intetelo mas tarde");
                }
                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Registers each command id for a table and prints it. Each id runs in its own
        /// Tran_Exec_SqlServer call, so ids processed before a failure stay written.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostTableCommand(PostTableCommand oPostTableCommand, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
                try
                {
                    int iResult = 0;
                    oPostTableCommand.command.TForEach(x =>
                    {
                        // processComman
                        string sSql = Restaurant_SQL.PostTableCommand;
                        sSql = sSql.Replace("@CODUSR", SqlText(oPostTableCommand.codUser));
                        sSql = sSql.Replace("@COMMANDID", x.ToString());
                        sSql = sSql.Replace("@IDTABLE", oPostTableCommand.idTable.ToString());
                        sSql = sSql.Replace("@COMMENT", SqlText(oPostTableCommand.comment));

                        // On failure, return ends only this id's lambda body. iResult stays set,
                        // so the final response is the error one even if later ids succeed.
                        int iExec = this.Tran_Exec_SqlServer(this.BD, sSql);
                        if (!this.IsOK)
                        {
                            iResult = (Int16)ExternalStatus.StatusInternalServerError;
                            return;
                        }

                        // Imprimir
                        string sIDNota = this.Get_Scalar_SqlServer(this.BD, Restaurant_SQL.GetIdCurrenCommentCommand).ToString();
                        // The command list is fetched again for every id. The entry whose id
                        // equals x gets format Message.CodFormat and is printed, with the note id
                        // read just above passed as both first and last argument. An empty list
                        // skips printing without marking an error.
                        var oComd = new CommandDAL(this.Key);
                        var oGetCommandModel = new GetCommandModel();
                        List<CommandModel> list = oComd.GetCommandListRest();
                        if (list.Count > 0)
                        {
                            oGetCommandModel.command = list.TWhereIf(m => m.id == x).TToList().TFirstOrDefault();
                            oGetCommandModel.command.format = Message.CodFormat;
                            var objResp = oComd.PrintCommandValidateQueue(sIDNota, oPostTableCommand.idTable.ToString(), oGetCommandModel, false, sIDNota);
                            if (!oComd.IsOK)
                            {
                                iResult = (Int16)ExternalStatus.StatusInternalServerError;
                            }
                        }
                    });
                    // iResult stays 0 only when every insert and every print reported success.
                    if (iResult == 0)
                    {
                        objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.senMessage(lang));
                    }
                    else
                    {
                        objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorProcessCommand(lang));
                    }
                }
                catch (Exception)
                {
                    objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang));
                }
                finally
                {
                    this.OnTraza("FIN");
                }
                return objResult;
            });
            oTask.Start();
            return oTask;

        }

        public Task<TInfo_Anonymous_DTO> PostTableTemp(PosTableTemp oPosTableTemp, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
                try
                {
                    // eliminar y crear la funcion
                    this.Tran_Exec_SqlServer(InitRestaurant.DeleteFnTempTable);
                    // IsOK below reflects the scalar query that runs last, not the drop and create
                    // calls here.
                    int iRes = this.Tran_Exec_SqlServer(InitRestaurant.TranCrerateFnTempTable);

                    string sSql = Restaurant_SQL.PostTableTemp;
                    sSql = sSql.Replace("@DINERS", oPosTableTemp.capacity.ToString());
                    sSql = sSql.Replace("@ENVID", oPosTableTemp.envId.ToString());
                    sSql = sSql.Replace("@NAME", SqlText(oPosTableTemp.nameTable));
                    sSql = sSql.Replace("@USER", SqlText(oPosTableTemp.userId));
                    sSql = sSql.Replace("@USERNAME", SqlText(oPosTableTemp.userName));

                    var iResult = this.Get_Scalar_SqlServer(this.BD, sSql);

                    if (this.IsOK)
                    {
                        objResult.OK_EN((Int16)ExternalStatus.StatusOK, Message.Succes(lang));
                    }
                    else
                    {
                        objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInUpdate(lang));
                    }
                }
                catch (Exception)
                {
                    objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang));
                }
                return objResult;
            });
            oTask.Start();
            return oTask;

        }

        /// <summary>
        /// Inserts tables that each carry their own idEnvironment, then appends
        /// CalculateAmountTable once so it runs after all inserts in the same call. A null or empty
        /// list gives an error without database work.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CreateTable(List<RestTable> listTable)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("INICIO");
                try
                {
                    if (listTable.TIsNullOrEmpty())
                    {
                        this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Solicitud no Valida 5");
                    }
                    if (this._oResp.IsOK)
                    {
                        string sSql = String.Empty;
                        string sAux = string.Empty;

                        foreach (RestTable oTable in listTable)
                        {
                            sAux = THelperApp.PostTable;
                            sAux = sAux.Replace("@IDENVIRONMENT", oTable.idEnvironment.ToString());
                            sAux = sAux.Replace("@CODTBL", SqlText(oTable.codTable));
                            sAux = sAux.Replace("@NAME", SqlText(oTable.name));
                            sAux = sAux.Replace("@STATES", oTable.states.ToString());
                            sAux = sAux.Replace("@STATUS", (oTable.status == true ? 1 : 0).ToString());
                            sAux = sAux.Replace("@DINERS", oTable.diners.ToString());
                            sAux = sAux.Replace("@COORDX", oTable.coordinatesX.ToString());
                            sAux = sAux.Replace("@COORDY", oTable.coordinatesY.ToString());
                            sAux = sAux.Replace("@CAPACITY", oTable.capacity.ToString());
                            sAux = sAux.Replace("@USER", SqlText(oTable.user));
                            sAux = sAux.Replace("@ISTEMP", (oTable.isTemp == true ? 1 : 0).ToString());
                            sSql += sAux;
                        }

                        sSql += THelperApp.CalculateAmountTable;

                        int iResul = this.Tran_Exec_SqlServer(this.BD, sSql);
                        if (this.IsOK)
                        {
                            this._oResp.OK_EN((Int16)ExternalStatus.StatusOK, "Mesas Guardadas con exito");
                        }
                        else
                        {
                            // Unlike the environment methods, a unique-key violation gets the
                            // generic message here.
                            this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos Invalidos Revice Por Favor");
                        }
                    }
                }
                catch (Exception ex)
                {
                    this._oResp.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, "Datos no validos Por Favor revisar");
                    this.OnTraza("(Error)" + ex.Message);
                }
                finally
                {
                    this.OnTraza("FIN");
                }

                return this._oResp;
            });
            oTask.Start();
            return oTask;
        }

        public Task<TInfo_Anonymous_DTO> GetCommandDoc(string idTable, string userId, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO objResult = new TInfo_Anonymous_DTO();
                this.OnTraza(Message.FuncStart);
                try
                {
                    string sSql = DocumentLoadQuery.GetDocumentDetailForCommand;
                    sSql = sSql.Replace("@DOCID", SqlText(idTable));
                    sSql = sSql.Replace("@BUSSID", this.BOffice);
                    sSql = sSql.Replace("@DTLSTATE", THelperApp.STD_Status);
                    sSql = sSql.Replace("@USERID", SqlText(userId));

                    int tipoPvp = Convert.ToInt16(this.Get_Scalar_SqlServer(this.BD, SalesQuery.TipoPvpExist));
                    if (tipoPvp == 2)
                    {
                        sSql = sSql.Replace("@PRICELIST", THelperApp.WhereContableTypePV);
                    }
                    else
                    {
                        sSql = sSql.Replace("@PRICELIST", THelperApp.WhereContableType);
                    }

                    DataSet tableDt = this.Get_DataSet_SqlServer(this.BD, sSql);

                    SalesModel.Sales mySale = tableDt.Tables[0].TDeserializeObjectOrDefault<SalesModel.Sales>();

                    List<SalesModel.SalesDetail> myDetail = tableDt.Tables[1].TDeserializeListObjectOrDefault<SalesModel.SalesDetail>();

                    if (!mySale.TIsNull())
                    {
                        mySale.saleDetail = new List<SalesModel.SalesDetail>();
                        mySale.saleDetail = myDetail;
                        objResult.Data = mySale;
                    }
                    else
                    {
                        // A missing header gives an OK-status notification, so callers that
                        // deserialize Data then get no sale.
                        objResult.Set_Notif_EN((Int16)ExternalStatus.StatusOK, Message.Sheet_NoData(lang));
                    }

                }
                catch (Exception)
                {
                    objResult.InternalServerError_EN((Int16)ExternalStatus.StatusInternalServerError, Message.ErrorInCreate(lang));
                }
                finally
                {
                    this.OnTraza(Message.FuncEnd);
                }
                return objResult;
            });
            oTask.Start();
            return oTask;
        }        
    }
}
