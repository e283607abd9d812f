/*
 * Connects the point-of-sale back end to fiscal and ticket printers. The public entry points load
 * configuration and open the local database. They then dispatch on the device manufacturer and,
 * for Tomza, on the country to a per-country factory, copying that factory's error code, message
 * and HTTP status into a TInfoEstatus_DTO. The private helpers build SQL by replacing {Name}
 * placeholders in stored query templates, with values escaped by SqlValue, and run it against the
 * SQL Server connection Conex_SAINT or a local SQLite file. The SQL Server helpers record failures
 * on this instance's own status through OK and InternalServerError, so a caller reads IsOK
 * afterwards. The SQLite helpers and ticket reprinting swallow or translate exceptions rather than
 * throw them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Project;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler.DO;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler.PA;
using GarnoVio.Spooler.SeWoo.PA;
using GarnoVio.Spooler.VE;

namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        public TPublic()
        {
        }

        private TConf _Config = new TConf();
        private SAFACT _FACT = new SAFACT();
        private string Mensaje = "";
        private string _RutaTemporal = "";
        private string _CuentaBancoImpuestos = "";
        private string _IGTF_Exterior = "";
        private string _IGTF_Nacional = "";
        private string _NumeroD = "";
        private string _TipoFac = "";
        private string _CodSucu = "";
        private string _Serie = "";
        private string _Respuesta;
        private string _Comando;
        private bool EnVenta = false;

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null input gives null, and string.Replace with a null replacement
        /// removes the placeholder from the template entirely.
        /// </summary>
        private static string SqlValue(string sValor)
        {
            return sValor?.Replace("'", "''");
        }

        /// <summary>
        /// Runs the Update_AFACT template for one branch code and invoice type against Conex_SAINT,
        /// reporting any failure on this instance rather than returning it.
        /// </summary>
        private void UpdateSaint(string iTipoFac, string sCod_Sucu)
        {
            // Resets this instance's status first, so an error left by an earlier call does not
            // survive a successful update.
            OK();
            // A separate DAL object runs the statement. Its IsOK is checked below and turned into
            // an error on this instance, which is the status the caller can see.
            var Dal = new TBase_ExecScript_DAL();
            try {
                string sSql = "";
                sSql = SalesQuery.Update_AFACT;
                sSql = sSql.Replace("{CodSucu}", SqlValue(sCod_Sucu));
                sSql = sSql.Replace("{TipoFac}", SqlValue(iTipoFac));

                int nRows = Dal.Tran_Exec_SqlServer(Conex_SAINT, sSql, true);

                // On failure the full SQL text is stored with the error and written to the trace,
                // so the exact statement sent can be inspected.
                if (Dal.IsOK == false) {
                    InternalServerError(sSql, TTypeError.SqlException);
                    Traza(sSql);
                    Traza("UpdateSaint > " + sSql);
                }
            } catch (Exception ex) {
                InternalServerError(ex);
                Traza("UpdateSaint > " + ex.Message);
            } finally {
                Dal.Dispose();
                Dal = null;
            }
        }

        /// <summary>
        /// Picks the template by document type: 32 uses DTE101 and fills {NroUnicoGuia} from sGuia,
        /// while every other type uses Update_AFACT and ignores sGuia. Status handling matches the
        /// two-argument overload.
        /// </summary>
        private void UpdateSaint(short iTipoDoc, string sTablaDoc, string sDocCampoGuia, string sDocCampoCodigo, string iTipoFac, string sCod_Sucu, string sGuia)
        {
            OK();
            var Dal = new TBase_ExecScript_DAL();
            try {
                string sSql = "";

                switch (iTipoDoc) {
                    case 32:
                        {
                            sSql = GarnoVio.SimplitPOS.TException.DTE101;
                            sSql = sSql.Replace("{CodSucu}", SqlValue(sCod_Sucu));
                            sSql = sSql.Replace("{TipoFac}", SqlValue(iTipoFac));
                            sSql = sSql.Replace("{NroUnicoGuia}", SqlValue(sGuia));

                            break;
                        }

                    default:
                        {
                            sSql = SalesQuery.Update_AFACT;
                            sSql = sSql.Replace("{CodSucu}", SqlValue(sCod_Sucu));
                            sSql = sSql.Replace("{TipoFac}", SqlValue(iTipoFac));
                            break;
                        }
                }

                // The table and column names are inserted as given, without SqlValue, so they must
                // already be plain identifiers. In the default branch these replacements change
                // nothing if Update_AFACT lacks the placeholders.
                sSql = sSql.Replace("{TablasDOCU}", sTablaDoc);
                sSql = sSql.Replace("{CampoGuiaNroUnico}", sDocCampoGuia);
                sSql = sSql.Replace("{CampoCodigo}", sDocCampoCodigo);

                int nRows = Dal.Tran_Exec_SqlServer(Conex_SAINT, sSql, true);

                if (Dal.IsOK == false) {
                    InternalServerError(sSql, TTypeError.SqlException);
                    Traza(sSql);
                    Traza("UpdateSaint > " + sSql);
                }
            } catch (Exception ex) {
                InternalServerError(ex);
                Traza("UpdateSaint > " + ex.Message);
            } finally {
                Dal.Dispose();
                Dal = null;
            }
        }

        /// <summary>
        /// Moves one queued sale forward in the local SQLite store by updating its status, deleting
        /// it, then copying a queue row into the temp table. Each step runs only if the previous
        /// one left SQLite_Error.ErrNone, so a failed update skips both the delete and the copy.
        /// </summary>
        private void _Actualizar_Cola(string sNumeroD, string sTipoFac, string sCodSucu)
        {
            TIDBMSQLite oDB = new TDBMSQLite();
            try {
                string sSql = "";
                sSql = SalesQuery.Update_Status_FactEnCola_By_Numero;
                sSql = sSql.Replace("{NumeroD}", SqlValue(sNumeroD));
                sSql = sSql.Replace("{TipoFac}", SqlValue(sTipoFac));
                sSql = sSql.Replace("{CodSucu}", SqlValue(sCodSucu));

                int nRows = oDB.ExecuteTran(THelperSpooler._sBD, sSql, true);

                if (oDB.Error == Class.Const.SQLite_Error.ErrNone) {
                    sSql = SalesQuery.Delete_Status_FactEnCola_By_Numero;
                    sSql = sSql.Replace("{NumeroD}", SqlValue(sNumeroD));
                    sSql = sSql.Replace("{TipoFac}", SqlValue(sTipoFac));
                    sSql = sSql.Replace("{CodSucu}", SqlValue(sCodSucu));
                    nRows = oDB.ExecuteTran(THelperSpooler._sBD, sSql, true);
                    if (oDB.Error == Class.Const.SQLite_Error.ErrNone) {
                        sSql = SalesQuery.Get_FactEnCola_By_Numero;
                        // The lookup runs the Get_FactEnCola_By_Numero text unchanged. Only the
                        // first returned row is copied, field by field, into a TFact_Temp; an
                        // empty list inserts nothing.
                        List<TFact_En_Cola> Lta = oDB.GetList<TFact_En_Cola>(THelperSpooler._sBD, sSql, true);
                        if (oDB.Error == Class.Const.SQLite_Error.ErrNone) {
                            if (Lta.Count > 0) {
                                var Fact = new TFact_Temp();
                                Fact.NumeroD = Lta[0].NumeroD;
                                Fact.TipoFac = Lta[0].TipoFac;
                                Fact.CodSucu = Lta[0].CodSucu;
                                Fact.Json = Lta[0].Json;

                                int nInserted = oDB.Insert<TFact_Temp>(THelperSpooler._sBD, Fact, true);
                                Fact = null;
                            }
                        }
                    }
                }
            } catch (Exception) {
            } finally {
                // Any exception is swallowed by the empty catch above, so this method gives its
                // caller no sign of failure. The SQLite object is only released here.
                oDB = null;
            }
        }

        /// <summary>
        /// Reads a flag for one sale from the GetFactZPF query, with sSerial filling the {CodSucu}
        /// placeholder. When the flag is true, it removes the sale identified by the inherited Key
        /// from the application's stores.
        /// </summary>
        private bool _Generar_Libro(string sNumeroD, string sTipoFac, string sSerial)
        {
            bool Resultado = false;

            try {
                string sSql = GarnoVio.SimplitPOS.Query.SalesQuery.GetFactZPF;
                sSql = sSql.Replace("{NumeroD}", SqlValue(sNumeroD));
                sSql = sSql.Replace("{TipoFac}", SqlValue(sTipoFac));
                sSql = sSql.Replace("{CodSucu}", SqlValue(sSerial));
                DataSet ds = Get_DataSet_SqlServer(Conex_SAINT, sSql, false, true);
                // IsOK is set by Get_DataSet_SqlServer; on a failed query Resultado stays false
                // and the dataset is not touched.
                if (IsOK == true) {
                    if (ds.Tables[0].Rows.Count > 0) {
                        // Takes the first column of the first row; e.g. an int 1 gives true and 0
                        // gives false. A DBNull or any value Convert.ToBoolean cannot convert
                        // throws, and the empty catch returns false.
                        Resultado = Convert.ToBoolean(ds.Tables[0].Rows[0].ItemArray[0]);
                        if (Resultado == true) {
                            (int, string) Tupla = THelperApp.TDeleteSale(Key);
                            Tupla = THelperApp.TDeleteSaleQueueIF(Key); //Cola de servicio en Origen
                        }
                    } else {
                        Resultado = false;
                    }
                }
            } catch {
            }
            // False on a failed query, an empty result, a false flag or any exception; true only
            // after both deletion calls have run.
            return Resultado;
        }

        /// <summary>
        /// Returns at once with a task already running Exec_Tarea_Sistema. Start queues it on the
        /// current TaskScheduler, and an exception from the work surfaces only when the task is
        /// awaited or its Result is read.
        /// </summary>
        public Task<TInfoEstatus_DTO> Annulment()
        {
            Task<TInfoEstatus_DTO> CrearTarea = new Task<TInfoEstatus_DTO>(() =>
            {
                return Exec_Tarea_Sistema();
            });

            CrearTarea.Start();
            return CrearTarea;
        }

        public TInfoEstatus_DTO ActMetodosDePago(TConf oConfig)
        {
            TInfoEstatus_DTO Resultado = new TInfoEstatus_DTO();

            try {
                // Starts in the OK state so paths that send nothing, such as an unmatched
                // manufacturer, still report success.
                Resultado.OK();
                // Config is assigned before the null check, so a null oConfig also replaces the
                // stored Config before the error is returned.
                Config = oConfig;
                if (THelperValidate.TIsNull(oConfig)) {
                    Resultado.InternalServerError("Configuración es requerida!", TTypeError.Error);
                    return Resultado;
                }
                // ReadConfig and TOpenDB run in this order only after Config is set, and before
                // any factory is built.
                ReadConfig();

                TOpenDB();

                switch (oConfig.Fabricante) {
                    case (int)TFabricantes.Tomza:
                        // Only the countries VE, DO and PA are handled. Any other code
                        // leaves Resultado in its OK state with nothing sent.
                        switch (oConfig.Pais) {
                            case TPais.Venezuela:
                                {
                                    // The using block disposes the factory right after its status
                                    // has been read.
                                    using (GarnoVio.Spooler.VE.TheFactory Factory = new GarnoVio.Spooler.VE.TheFactory(Pais, oConfig)) {
                                        // Only this branch forwards isIGTF; the DO and PA
                                        // branches always pass true.
                                        Factory.ActMetodosDePago(oConfig.isIGTF);
                                        // TLeer_Tupla_Port combines the factory's error, message,
                                        // status code and trace into one tuple; only the first
                                        // three are copied into the result.
                                        TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                        Resultado.Error = Tupla.Error;
                                        Resultado.Mensaje = Tupla.Mensaje;
                                        Resultado.StatusCode = Tupla.StatusCode;
                                    }

                                    break;
                                }

                            case TPais.RepublicaDominicana:
                                {
                                    using (GarnoVio.Spooler.DO.TheFactory Factory = new GarnoVio.Spooler.DO.TheFactory(Pais, oConfig)) {
                                        Factory.ActMetodosDePago(true);
                                        TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                        Resultado.Error = Tupla.Error;
                                        Resultado.Mensaje = Tupla.Mensaje;
                                        Resultado.StatusCode = Tupla.StatusCode;
                                    }

                                    break;
                                }

                            case TPais.Panamá:
                                {
                                    using (GarnoVio.Spooler.PA.TheFactory Factory = new GarnoVio.Spooler.PA.TheFactory(Pais, oConfig)) {
                                        Factory.ActMetodosDePago(true);
                                        TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                        Resultado.Error = Tupla.Error;
                                        Resultado.Mensaje = Tupla.Mensaje;
                                        Resultado.StatusCode = Tupla.StatusCode;
                                    }

                                    break;
                                }
                        }

                        break;

                    case (int)TFabricantes.Sewoo:
                        // Sewoo receives Config, which at this point is the same reference as
                        // oConfig.
                        using (GarnoVio.Spooler.SeWoo.PA.TSeWoo Factory = new GarnoVio.Spooler.SeWoo.PA.TSeWoo(Pais, Config)) {
                            Factory.ActMetodosDePago();
                            TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                            Resultado.Error = Tupla.Error;
                            Resultado.Mensaje = Tupla.Mensaje;
                            Resultado.StatusCode = Tupla.StatusCode;
                        }

                        break;
                }
            } catch (Exception ex) {
                Resultado.InternalServerError(ex);
            }

            return Resultado;
        }

        /// <summary>
        /// Follows the same dispatch as ActMetodosDePago, but loads its configuration from
        /// GeneralConfig.GetConf() instead of taking it from the caller.
        /// </summary>
        public TInfoEstatus_DTO OpenDrawer()
        {
            TInfoEstatus_DTO Resultado = new TInfoEstatus_DTO();

            try {
                Resultado.OK();
                // Overwrites the stored Config on every call, so ReadConfig below sees the freshly
                // loaded settings.
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                ReadConfig();

                TOpenDB();

                switch (Config.Fabricante) {
                    case (int)TFabricantes.Tomza: {
                            switch (Config.Pais) {
                                case TPais.Venezuela:
                                    {
                                        using (GarnoVio.Spooler.VE.TheFactory Factory = new GarnoVio.Spooler.VE.TheFactory(Pais, Config)) {
                                            Factory.OpenDrawer();
                                            TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                            Resultado.Error = Tupla.Error;
                                            Resultado.Mensaje = Tupla.Mensaje;
                                            Resultado.StatusCode = Tupla.StatusCode;
                                        }

                                        break;
                                    }

                                case TPais.RepublicaDominicana:
                                    {
                                        using (GarnoVio.Spooler.DO.TheFactory Factory = new GarnoVio.Spooler.DO.TheFactory(Pais, Config)) {
                                            Factory.OpenDrawer();
                                            TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                            Resultado.Error = Tupla.Error;
                                            Resultado.Mensaje = Tupla.Mensaje;
                                            Resultado.StatusCode = Tupla.StatusCode;
                                        }

                                        break;
                                    }

                                case TPais.Panamá:
                                    {
                                        using (GarnoVio.Spooler.PA.TheFactory Factory = new GarnoVio.Spooler.PA.TheFactory(Pais, Config)) {
                                            Factory.OpenDrawer();
                                            TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                            Resultado.Error = Tupla.Error;
                                            Resultado.Mensaje = Tupla.Mensaje;
                                            Resultado.StatusCode = Tupla.StatusCode;
                                        }

                                        break;
                                    }
                            }

                            break;
                        }

                    case (int)TFabricantes.GarnoVio: {
                            // The GarnoVio manufacturer value is rejected with HTTP 400, error
                            // 46100 and a message saying no fiscal printer manufacturer is
                            // specified.
                            Resultado.StatusCode = System.Net.HttpStatusCode.BadRequest;
                            Resultado.Error = 46100;
                            Resultado.Mensaje = "Fabricante de Impresora Fiscal - No Especificado";

                            break;
                        }

                    case (int)TFabricantes.Sewoo: {
                            using (GarnoVio.Spooler.SeWoo.PA.TSeWoo Factory = new GarnoVio.Spooler.SeWoo.PA.TSeWoo(Pais, Config)) {
                                TTupla Tupla = TLeer_Tupla_Port(Factory.Error, Factory.Mensaje, Factory.StatusCode, Factory.Leer_Traza());
                                Resultado.Error = Tupla.Error;
                                Resultado.Mensaje = Tupla.Mensaje;
                                Resultado.StatusCode = Tupla.StatusCode;
                            }

                            break;
                        }

                    // Unknown manufacturer values, and countries other than the three handled
                    // under Tomza, fall through with the OK status set at the start.
                    default: {
                            break;
                        }
                }
            } catch (Exception ex) {
                Resultado.InternalServerError(ex);
            }

            return Resultado;
        }

        #region Impresora de Tickets

        /// <summary>
        /// Reprints every stored Sitef receipt of one batch on the non-fiscal printer, one at a
        /// time.
        /// </summary>
        public TInfoEstatus_DTO PrintComp_Sitef(String sSpLote)
        {
            var oDto = new TInfoEstatus_DTO();
            TIDBMSQLite oDB = new TDBMSQLite();
            String sData = "";

            try {
                // A null or empty batch skips all work and returns the DTO as constructed, without
                // OK() being called on it.
                if (THelperValidate.TIsNullOrEmpty(sSpLote) == false) {
                    // CreateTable runs before the read, and the read happens only if CreateTable
                    // left no SQLite error.
                    bool bCreated = oDB.CreateTable<TblSitefData>(TFuncSP._sBD, true);
                    if (oDB.Error == Class.Const.SQLite_Error.ErrNone) {
                        sData = TSitef.Get_Sitef_Data.Replace("{Lote}", SqlValue(sSpLote));
                        List<TblSitefData> Lst = oDB.GetList<TblSitefData>(TFuncSP._sBD, sData, true);
                        if (oDB.Error == Class.Const.SQLite_Error.ErrNone) {
                            var Cont = Lst.Count;
                            if (Cont > 0) {
                                var Op = 0;
                                foreach (var oDB_Sitef in Lst) {
                                    // If the JSON helper yields null for a row, reading TicketImp
                                    // throws, and the catch below reports Error_Json and stops the
                                    // loop.
                                    var oDTO_SitefModel = THelperJson.TDeserializeObjectOrDefault<SitefModelHistTransact>(oDB_Sitef.JsonSitef);
                                    // oDto is replaced for each ticket, so the returned status
                                    // reflects only the last ticket printed, not the whole batch.
                                    oDto = PrintNoFiscal(oDTO_SitefModel.TicketImp);
                                    if (oDto.IsOK) {
                                        Op += 1;
                                    }
                                    // Pauses 3 seconds after every ticket, including the last,
                                    // blocking the calling thread; e.g. 4 tickets take at least 12
                                    // seconds.
                                    Thread.Sleep(3000);
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                // Any exception, even one not caused by JSON, replaces the result with Error_Json
                // and an empty message.
                oDto.InternalServerError(TTypeError.Error_Json, "");
            } finally {
                oDB = null;
            }

            return oDto;
        }

        #endregion Impresora de Tickets
    }
}
