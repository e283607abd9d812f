/*
 * Keeps a point-of-sale spooler's configuration as JSON in a local SQLite database, reconciles it
 * with the payment-card master list read from SQL Server, and lists the machine's serial ports and
 * installed printers. Each public operation builds a cold Task, starts it and returns it, and its
 * result is a DTO whose status object is filled through OK, InternalServerError or NotFound.
 * GetConfig reads the stored row, fills in missing printer entries and merges cards. When no
 * usable JSON results, it rebuilds the configuration from TFuncSP.JsonConfig and stores it by
 * calling PostConfig and blocking on it. PostConfig renumbers cards, drops and recreates both
 * config tables and inserts fresh rows, and only its create mode also pushes payment methods to
 * the spooler. The base-class status (OK, IsOK, Error, Mensaje) belongs to the instance, so every
 * task started on one instance resets and reads the same status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using GarnoVio.PerSimplitPos.Model;
using System.Net;
using System.IO.Ports;
using GarnoVio.PerPelvavexPos.Query;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Package.LINQ;
using System.Data.SqlClient;
using GarnoVio.Package.SQLite;
using System.Management;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.PerSimplitPos.Controllers
{
    /// <summary>
    /// Get_List_SqlServer and the instance status members used below come from
    /// TBase_ExecScript_DAL.
    /// </summary>
    public class ConfigDAL : TBase_ExecScript_DAL
    {
        #region Miembros
        string SQLDBTraza;
        #endregion

        #region Constructor
        public ConfigDAL()
        {            
            // The day suffix is fixed when the object is built, so an instance that lives past
            // midnight keeps the earlier day's name.
            SQLDBTraza = SQLDB.Traza + DateTime.Now.ToString("yyyyMMdd");          
        }
        #endregion

        #region "Métodos públicos"
        /// <summary>
        /// sKey only selects the SQL Server connection for the card master list; the SQLite
        /// database is always TFuncSP._sBD.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, TblConfigSpooler>> GetConfig(string sKey)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, TblConfigSpooler>> oTsk = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, TblConfigSpooler>>(() =>
            {
                this.ImpTraza("Ingreso a GetConfig() - ConfigDAL");
                this.OK();
                TClassGeneric_DTO<TInfoEstatus_DTO, TblConfigSpooler> oDTO = new TClassGeneric_DTO<TInfoEstatus_DTO, TblConfigSpooler>();
                string sStrCnxDB = "";
                sStrCnxDB = TFuncSP.GetStrCnxDB(sKey);

                #region Lee todas las tarjetas
                string SQLqry = ConfigQuery.GetTarj;
                // The master card list is loaded before the try block because both the merge below
                // and the fallback in finally use it.
                List<iPagT> liTarjs = base.Get_List_SqlServer<iPagT>(sStrCnxDB, SQLqry);
                #endregion

                try
                {                    
                    TDBMSQLite oSQLite = new TDBMSQLite();
                    // Every stored row is read, but only the first one is used.
                    List<TblConfigSpooler> liConfig = oSQLite.GetList<TblConfigSpooler>(TFuncSP._sBD, false);

                    if (oSQLite.Error == 0)
                    {
                        #region Operación exitosa
                        // With no stored row, Data.JsonConfig stays empty and the finally block
                        // builds and stores a fallback configuration.
                        if (liConfig != null && liConfig.Count > Nro.Cero)
                        {
                            #region Existe config a bd local

                            #region Carga config a bd local y agrega medios de pago en caso de null                    
                            oDTO.Data = liConfig[0];
                            var iConf = THelperJson.TDeserializeObjectOrDefault<TConf>(oDTO.Data.JsonConfig);

                            #region Agrega imprimir en caso de null                            
                            if (THelperValidate.TIsNull(iConf.LImp) == false)
                            {
                                // When no printer entry is described as "Fiscal", the entries with
                                // id "0" are renamed; if there is no id "0", nothing changes.
                                if (THelperValidate.TIsNullOrEmpty(iConf.LImp.TWhereIf(x => x.Descrip == "Fiscal")))
                                {
                                    iConf.LImp.Where(x => x.id == "0").ToList().ForEach(x => x.Descrip = "Fiscal");
                                }

                                // Ids "1" to "4" are appended only when absent and always start
                                // inactive, so an older saved list gains the missing entries while
                                // existing flags are kept.
                                if (THelperValidate.TIsNullOrEmpty(iConf.LImp.TWhereIf(x => x.id == "1")))
                                {
                                    iConf.LImp.Add(new Imprimir
                                    {
                                        id = "1",
                                        Descrip = "No Fiscal",
                                        act = false
                                    });
                                }

                                if (THelperValidate.TIsNullOrEmpty(iConf.LImp.TWhereIf(x => x.id == "2")))
                                {
                                    iConf.LImp.Add(new Imprimir
                                    {
                                        id = "2",
                                        Descrip = "Gaveta",
                                        act= false
                                    });
                                }

                                if (THelperValidate.TIsNullOrEmpty(iConf.LImp.TWhereIf(x => x.id == "3")))
                                {
                                    iConf.LImp.Add(new Imprimir
                                    {
                                        id = "3",
                                        Descrip = "Email",
                                        act = false
                                    });
                                }

                                if (THelperValidate.TIsNullOrEmpty(iConf.LImp.TWhereIf(x => x.id == "4")))
                                {
                                    iConf.LImp.Add(new Imprimir
                                    {
                                        id = "4",
                                        Descrip = "Etiqueta",
                                        act = false
                                    });
                                }                                
                            }
                            #endregion

                            #region Recarga tarjetas existentes en maestro
                            // For each master card, Descrip, Nro and Active are copied from the
                            // first saved entry with the same CodIP; master cards with no saved
                            // match keep the values read from SQL Server.
                            if (THelperValidate.TIsNullOrEmpty(liTarjs) == false)
                            {
                                liTarjs.TForEach(x =>
                                {
                                    var iT = iConf.iPag.liPag.TWhereIf(a => a.CodIP == x.CodIP).ToList();
                                    if (iT.Count > Nro.Cero)
                                    {
                                        x.Descrip = iT[Nro.Cero].Descrip;
                                        x.Nro = iT[Nro.Cero].Nro;
                                        x.Active = iT[Nro.Cero].Active;
                                    }
                                });
                            }
                            #endregion

                            // The saved list is replaced by the master list, so saved cards no
                            // longer present in SQL Server drop out. If the master read returned
                            // nothing, liPag becomes that same empty or null list.
                            iConf.iPag.liPag = liTarjs;
                            oDTO.Data.JsonConfig = THelperJson.TSerializeObjectOrDefault(iConf);
                            #endregion
                            #endregion
                        }
                        this.ImpTraza("Get config en BD Local: " + oSQLite.Mensaje);
                        #endregion
                    }
                    else
                    {
                        #region Operación no exitosa
                        this.ImpTraza("Error en el get config en BD Local: " + oSQLite.Mensaje);
                        // A full disk gets its own error code so callers can tell it apart from
                        // other SQLite failures.
                        if (oSQLite.Mensaje.Contains("database or disk is full"))
                            oDTO.Info.InternalServerError(Nro.Doscientos, "Error de Base de datos", TTypeError.Manejado);
                        else
                            oDTO.Info.InternalServerError(Nro.Cientocincuenta, "Error de Base de datos", TTypeError.Manejado);
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    oDTO.Info.InternalServerError(ex, Nro.Ciendiecisiete, "");
                }
                finally
                {
                    #region Compribación final respuesta
                    this.ImpTraza("Hizo todo el get");
                    // JsonConfig is still empty here when no row existed, when SQLite reported an
                    // error, or when an exception came before the merged JSON was written back.
                    if (THelperValidate.TIsNullOrEmpty(oDTO.Data.JsonConfig))
                    {
                        this.ImpTraza("Json vacío get config");
                        this.ImpTraza("JsonConfig: " + TFuncSP.JsonConfig);
                        try
                        {
                            TConf iConf = THelperJson.TDeserializeObjectOrDefault<TConf>(TFuncSP.JsonConfig);

                            // The status has to be copied before PostConfig runs, because
                            // PostConfig starts by calling OK() on this same instance and clears
                            // it.
                            if (!this.IsOK)
                                oDTO.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.Manejado);

                            iConf.iPag.liPag = liTarjs;
                            // Option Nro.Uno skips the port check and the spooler update.
                            // PostConfig renumbers the same iPagT objects in place, so the JSON
                            // written on the next line already holds the new Nro values.
                            var oResp = this.PostConfig(sKey, iConf, (short)Nro.Uno).Result;
                            oDTO.Data.JsonConfig = THelperJson.TSerializeObjectOrDefault(iConf);
                        }
                        catch (Exception exe)
                        {
                            this.ImpTraza("Error json vacío: " + exe.Message);
                        }
                    }
                    else
                        this.ImpTraza("Json no está vacío get config");
                    #endregion
                }

                return oDTO;
            });
            oTsk.Start();
            return oTsk;
        }

        /// <summary>
        /// nOpcion equal to Nro.Cero is the create path (port check plus spooler update); any other
        /// value only rewrites the local tables.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostConfig(string sKey, TConf oDTO, short nOpcion = Nro.Cero)
        {
            Task<TInfoEstatus_DTO> oTsk = new Task<TInfoEstatus_DTO>(() =>
            {
                this.OK();
                TInfoEstatus_DTO oResp = new TInfoEstatus_DTO();

                try
                {
                    #region Validación puertos
                    if (nOpcion == Nro.Cero) //Solo se valida create
                    {
                        if (THelperValidate.TIsNullOrEmpty(oDTO.Puerto))
                            oResp.InternalServerError(Nro.Cientosetenta, "Config puerto no puede ser vacía");
                    }
                    #endregion

                    #region Delega a método ya sea patch o create - Necesita validar datos ya que es mandada directa al spooler                
                    // Any earlier failure, here only the empty-port check, is replaced by this one
                    // code, so the caller never sees the port message.
                    if (oResp.IsOK == false)
                        oResp.InternalServerError(Nro.Cientoochenta, "JSON inválido : create/update", TTypeError.Manejado);
                    else
                    {
                        // Active cards are numbered first, then inactive ones continue the
                        // sequence. With three active cards, they get Nro.Mil, Nro.Mil+1 and
                        // Nro.Mil+2, and nConsec ends at Nro.Mil+3.
                        int nConsec = Nro.Mil;
                        int nConsecTarjTD = Nro.Mil + Nro.Veintiuno;

                        #region Trae consecutivo
                        foreach (var oTarj in oDTO.iPag.liPag)
                        {
                            iPagT oT1 = oTarj;
                            if (oT1.Active)
                            {
                                oT1.Nro = nConsec;
                                nConsec++;
                                // nConsecTarjTD only counts active cards from its own base and is
                                // used in the threshold test below.
                                nConsecTarjTD++;
                            }
                        }
                        // The test holds when the number of active cards exceeds Nro.Veintidos
                        // minus Nro.Veintiuno. In that case inactive numbering jumps ahead by a
                        // further Nro.Mil, so in the three-card example inactive cards would start
                        // at Nro.Mil+3+Nro.Mil.
                        nConsec = nConsecTarjTD > Nro.Mil + Nro.Veintidos ? nConsec + Nro.Mil : nConsec;

                        foreach (var oTarj in oDTO.iPag.liPag)
                        {
                            iPagT oT2 = oTarj;
                            if (!oT2.Active)
                            {
                                oT2.Nro = nConsec;
                                nConsec++;
                            }
                        }
                        #endregion

                        TDBMSQLite oDB = new TDBMSQLite();
                        try
                        {

                            #region drop-create tabla config spooler
                            // The tables are dropped and recreated instead of updated, so after a
                            // successful call each holds only the row inserted below. Each step
                            // runs only when the previous one left Error at zero, and each failure
                            // has its own code.
                            oDB.DropTableAndCreateTable<TblConfigSpooler>(TFuncSP._sBD,false);
                            if (oDB.Error != Nro.Cero)
                                oResp.InternalServerError(Nro.Cientoventidos, "Error de configuracion Spooler", TTypeError.Manejado);
                            else
                            {
                                #region drop-create tabla config pay met
                                oDB.DropTableAndCreateTable<TblConfigPayMet>(TFuncSP._sBD,false);
                                if (oDB.Error != Nro.Cero)
                                    oResp.InternalServerError(Nro.Cientotreinta, "Error de configuracion Spooler", TTypeError.Manejado);
                                else
                                {
                                    #region Inserta config Spooler
                                    // The whole configuration goes into TblConfigSpooler, and only
                                    // its payment part goes into TblConfigPayMet.
                                    int nResp = oDB.Insert(TFuncSP._sBD, this.ToTblConfigSpooler(oDTO), false);
                                    if (oDB.Error != Nro.Cero)
                                        oResp.InternalServerError(Nro.Cientotreintayocho, "Error de configuracion Spooler", TTypeError.Manejado);
                                    else
                                    {
                                        #region Inserta config Pay Met
                                        int nResp2 = oDB.Insert(TFuncSP._sBD, this.ToTblConfigPayMet(oDTO), false);
                                        if (oDB.Error != Nro.Cero)
                                            oResp.InternalServerError(Nro.Cientocuarenta, "Error de configuracion Spooler", TTypeError.Manejado);
                                        else
                                        {                                        
                                            oResp.OK(Nro.Cuarentatres, "Exitosa");
                                            if (nOpcion == Nro.Cero)
                                            {
                                                #region Actualiza config a spooler
                                                TPublic clsPublic = new TPublic();
                                                // On create, the status becomes whatever
                                                // ActMetodosDePago returns, which replaces the
                                                // "Exitosa" set just above.
                                                oResp = clsPublic.ActMetodosDePago(oDTO);
                                                #endregion
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                }
                                #endregion
                                // This only clears the lambda's captured parameter; a caller's own
                                // reference to the same TConf, such as GetConfig's iConf, still
                                // points to the renumbered object.
                                oDTO = null;
                            }
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            oResp.InternalServerError(Nro.Cientocuarentaitres, "Error de configuracion Spooler", TTypeError.Manejado);
                        }
                        finally
                        {
                            oDB = null;
                            // Whenever the final status is OK, the message is forced to "Exitosa",
                            // even if the spooler update set a different text.
                            if (oResp.IsOK)
                                oResp.Mensaje = "Exitosa";                        
                        }
                        
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // This catches exceptions raised before the SQLite work, such as those from
                    // the port check or the numbering loops.
                    oResp.InternalServerError(ex, 145, "");
                }

                return oResp;
            });
            oTsk.Start();
            return oTsk;
        }
        #endregion

        #region "Métodos privados"
        /// <summary>
        /// The configuration is stored as one serialized JSON string, which GetConfig later reads
        /// back from JsonConfig.
        /// </summary>
        private TblConfigSpooler ToTblConfigSpooler(TConf oDTO)
        {
            TblConfigSpooler oUC = new TblConfigSpooler();

            #region Guarda todo en sqlite bd local            
            oUC.JsonConfig = THelperJson.TSerializeObjectOrDefault(oDTO);
            #endregion

            return oUC;
        }

        /// <summary>
        /// Only iPag is serialized here, so this row holds the payment-method part alone.
        /// </summary>
        private TblConfigPayMet ToTblConfigPayMet(TConf oDTO)
        {
            TblConfigPayMet oUC = new TblConfigPayMet();

            #region Guarda todo en sqlite bd local
            oUC.JsonConfigPM = THelperJson.TSerializeObjectOrDefault(oDTO.iPag);
            #endregion

            return oUC;
        }

        /// <summary>
        /// Lists the serial port names reported by SerialPort.GetPortNames, giving each one a
        /// numeric id.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>> GetPort()
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>> oTsk = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>>(() =>
            {
                this.OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetPort> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetPort>();

                try
                {
                    // Ids follow the order in which GetPortNames returns the ports: the first gets
                    // Numerico.Mil, the next Numerico.Mil+1, and so on.
                    int idIncr = Numerico.Mil;
                    string[] ports = SerialPort.GetPortNames();
                    foreach (string port in ports)
                    {
                        oDTO.Data.Add(new GetPort
                        {
                            id = idIncr++,
                            name = port
                        });
                    }

                    if (oDTO.Data.Count == Nro.Cero)
                    {
                        // An empty list is reported as Error Nro.Uno with the non-standard status
                        // 210 cast to HttpStatusCode, not through an exception.
                        oDTO.StatusCode = (System.Net.HttpStatusCode)210;
                        oDTO.Mensaje = "No hay puertos disponibles";
                        oDTO.Error = Nro.Uno;
                    }
                }
                catch (Exception ex)
                {
                    oDTO.Info.InternalServerError(ex, Nro.Ciento65, "");
                }
                return oDTO;
            });
            oTsk.Start();
            return oTsk;
        }

        /// <summary>
        /// It is the same listing as GetPort, but ids start at Numerico.Mil + Numerico.Ochenta and
        /// the catch uses a different error code.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>> GetPortV2()
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>> oTsk = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetPort>>(() =>
            {
                this.OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetPort> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetPort>();

                try
                {
                    int idIncr = Numerico.Mil + Numerico.Ochenta;
                    string[] ports = SerialPort.GetPortNames();
                    foreach (string port in ports)
                    {
                        oDTO.Data.Add(new GetPort
                        {
                            id = idIncr++,
                            name = port
                        });
                    }

                    if (oDTO.Data.Count == Nro.Cero)
                    {
                        oDTO.StatusCode = (System.Net.HttpStatusCode)210;
                        oDTO.Mensaje = "No hay puertos disponibles";
                        oDTO.Error = Nro.Uno;
                    }
                }
                catch (Exception ex)
                {
                    oDTO.Info.InternalServerError(ex, Nro.Doscientos, "");
                }
                return oDTO;
            });
            oTsk.Start();
            return oTsk;
        }
        #endregion

        #region New active printer

        /// <summary>
        /// Returns the names of installed printers as id and name pairs; sKey is used only to build
        /// a connection string.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> PostNewPrinter(string sKey)
        {
            #region "cadena para conectar con la base de datos"
            string sStrCnxDB = TFuncSP.GetCnx(sKey);
            #endregion

            // The printer query runs synchronously on the caller's thread before the task exists,
            // so a WMI exception is thrown from this method itself and is not turned into a status
            // on oDTO.
            List<string> liPrint = GetAllPrinter();

            Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> oTsk = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>>(() => 
            {
                #region CodResp
                // The counter is incremented before each use, so the first printer gets
                // Numerico.Cien + 95 and the second Numerico.Cien + 96, both as strings.
                int nCod = Numerico.Cien + 94;
                #endregion
                this.OK();

                TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();

                try
                {

                    liPrint.TForEach(printer => 
                    {
                        nCod += Numerico.Uno;
                        oDTO.Data.Add(new GenericInfoModel.GetGenericInfo() { id = nCod.ToString(), name = printer});
                    });

                    // An empty printer list is reported as NotFound instead of an empty success.
                    if (oDTO.Data.Count == Nro.Cero)
                        oDTO.Info.NotFound("No se encontrarón Impresoras Activas");

                }
                catch (Exception ex)
                {
                    oDTO.InternalServerError(ex, Nro.Cien + 100);
                }
                return oDTO;
            });
            oTsk.Start();
            return oTsk;
        }

        /// <summary>
        /// Queries WMI's Win32_Printer class on the local machine and returns each printer's Name,
        /// in the order the searcher yields them.
        /// </summary>
        public List<string> GetAllPrinter()
        {
            List<string> liResp = new List<string>();
            // ManagementPath.DefaultPath points at the local root\cimv2 namespace unless it has
            // been changed elsewhere, and Connect must run before the searcher uses the scope.
            ManagementScope oManagementScope = new ManagementScope(ManagementPath.DefaultPath);
            oManagementScope.Connect();
            SelectQuery oSelectQueryMan = new SelectQuery();
            oSelectQueryMan.QueryString = "SELECT * from Win32_Printer";
            ManagementObjectSearcher oMOSearcher = new ManagementObjectSearcher(oManagementScope, oSelectQueryMan);
            ManagementObjectCollection oMOC = oMOSearcher.Get();
            foreach (ManagementObject printer in oMOC)
            {
                // Name is read through the indexer and converted with ToString for every printer
                // object returned.
                liResp.Add(printer["Name"].ToString());
            }
            return liResp;
        }
        #endregion

        public void ImpTraza(string sMensaje)
        {
            try
            {    
                // The timestamp is appended to the method's own copy of the string, so the
                // caller's variable is left unchanged.
                sMensaje += DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
            }
            catch
            {
                
            }
        }
        ~ConfigDAL()
        {

        }
    }
}
