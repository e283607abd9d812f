/*
 * Converts and stores station printing configuration. It maps legacy per-document print settings
 * into the V2 list shape, keeps a registry of stations with their registration time in a local
 * SQLite table, and caches each station's V2 configuration, fetched from the back office, as an
 * encrypted JSON row in an offline SQLite file. StationSync writes a station's row and
 * GetStationSync reads it back; both create the file and table first, so either can be called
 * first. PostStationRegistered and ValidateStationRegistered share one table in the database named
 * by the inherited _sBD, and that table keeps the whole list as a single encrypted row. Each
 * SQLite step is judged by the Error property of the TDBMSQLite instance after the call, not by
 * its return value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Web;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using static GarnoVio.SimplitPOS.TFuncSP;

namespace GarnoVio.SimplitPOS.DAL
{
	public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        // Label of the calling method in the trace.
        private static string GetMLabel([System.Runtime.CompilerServices.CallerMemberName] string sMethod = "") => nameof(ConfigStationDAL) + "." + sMethod;


        #region V2 Funcs

        /// <summary>
        /// Resolves the connection key, runs the station query against SQL Server and walks the
        /// returned rows. The value returned is the ConfigPrintV2 created at the start of the
        /// method. Exceptions do not propagate: they are written to the trace with an ERROR_
        /// prefix, and the finally block logs END on every path.
        /// </summary>
        public ConfigStationModel.ConfigPrintV2 MigrateStationDigital(string sKey)
        {
	        OnTraza($"{GetMLabel()} START");

	        ConfigStationModel.ConfigPrintV2 confPrintV2 = new ConfigStationModel.ConfigPrintV2();
	        ConfigStationModel.ConfigPrintDetailV2 confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();

	        // The incoming key is replaced by what GetCnx returns, so the query below uses that
	        // value and not the caller's raw key.
	        sKey = TFuncSP.GetCnx(sKey);

	        try
	        {
		        string sSql = ConfigStationQuery.TGetStation;
		        string sWhere = "";

		        var l = Get_List_SqlServer<GetGenericKey>(sKey, sSql, true, true);
		        l.TForEach(z =>
		        {
		        });
	        }
	        catch (Exception ex)
	        {
		        OnTraza($"{GetMLabel()} ERROR_" + ex.Message);
	        }
	        finally
		        { OnTraza($"{GetMLabel()} END"); }

	        return confPrintV2;
        }


        /// <summary>
        /// passar de la configuracion antigua a la del AppPos, para que funcione todo con el mismo APi
        /// </summary>
        /// <param name="confPrint"></param>
        /// <returns></returns>
        public ConfigStationModel.ConfigPrintV2 ConfigPrintToV2(ConfigStationModel.ConfigPrint confPrint)
        {

	        // Each legacy section becomes a one-element list whose typeDoc numbers the document
	        // kind: Factura 1, Devolucion 2, NotaDeEntrega 3, DevNotaDeEntrega 4, Pedido 5,
	        // Presupuesto 6. The formats, ip, output and printers values are assigned from the old
	        // section as they are, not rebuilt.
	        OnTraza($"{GetMLabel()} START");
	        ConfigStationModel.ConfigPrintV2 confPrintV2 = new ConfigStationModel.ConfigPrintV2();
	        ConfigStationModel.ConfigPrintDetailV2 confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
	        try
	        {
                ///Pasar estaciones antiguas al nuevo 
                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 1;
                confPrintV2.Factura = new List<ConfigStationModel.ConfigPrintDetailV2>();
                // A null confPrint or a null section throws here. The catch logs the exception,
                // and the method returns confPrintV2 holding only the sections mapped before the
                // failure.
                confDetV2.formats = confPrint.Factura.formats;
                confDetV2.ip = confPrint.Factura.ip;
                confDetV2.output = confPrint.Factura.output;
                confDetV2.printers = confPrint.Factura.printers;
                confPrintV2.Factura.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 2;
                confPrintV2.Devolucion = new List<ConfigStationModel.ConfigPrintDetailV2>();
                confDetV2.formats = confPrint.Devolucion.formats;
                confDetV2.ip = confPrint.Devolucion.ip;
                confDetV2.output = confPrint.Devolucion.output;
                confDetV2.printers = confPrint.Devolucion.printers;
                confPrintV2.Devolucion.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 3;
                confPrintV2.NotaDeEntrega = new List<ConfigStationModel.ConfigPrintDetailV2>();
                confDetV2.formats = confPrint.NotaDeEntrega.formats;
                confDetV2.ip = confPrint.NotaDeEntrega.ip;
                confDetV2.output = confPrint.NotaDeEntrega.output;
                confDetV2.printers = confPrint.NotaDeEntrega.printers;
                confPrintV2.NotaDeEntrega.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 4;
                confPrintV2.DevNotaDeEntrega = new List<ConfigStationModel.ConfigPrintDetailV2>();
                confDetV2.formats = confPrint.DevNotaDeEntrega.formats;
                confDetV2.ip = confPrint.DevNotaDeEntrega.ip;
                confDetV2.output = confPrint.DevNotaDeEntrega.output;
                confDetV2.printers = confPrint.DevNotaDeEntrega.printers;
                confPrintV2.DevNotaDeEntrega.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 5;
                confPrintV2.Pedido = new List<ConfigStationModel.ConfigPrintDetailV2>();
                confDetV2.formats = confPrint.Pedido.formats;
                confDetV2.ip = confPrint.Pedido.ip;
                confDetV2.output = confPrint.Pedido.output;
                confDetV2.printers = confPrint.Pedido.printers;
                confPrintV2.Pedido.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 6;
                confPrintV2.Presupuesto = new List<ConfigStationModel.ConfigPrintDetailV2>();
                confDetV2.formats = confPrint.Presupuesto.formats;
                confDetV2.ip = confPrint.Presupuesto.ip;
                confDetV2.output = confPrint.Presupuesto.output;
                confDetV2.printers = confPrint.Presupuesto.printers;
                confPrintV2.Presupuesto.Add(confDetV2);

                confDetV2 = new ConfigStationModel.ConfigPrintDetailV2();
                confDetV2.typeDoc = 7;
            }
	        catch (Exception ex)
	        {
		        OnTraza($"{GetMLabel()} ERROR_" + ex.Message);
	        }
	        finally
	        { OnTraza($"{GetMLabel()} END"); }

	        // Returned even after an exception, so the caller cannot tell from the result alone
	        // whether the mapping completed.
	        return confPrintV2;
        }

        /// <summary>
        /// Guarda en sqlite la estación seleccionada 
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public TInfoEstatus_DTO PostStationRegistered(string station)
        {
            // info is returned as constructed unless an exception makes the catch fill it with
            // InternalServerError and ERROR_CONTROLADO.
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            var JsonObject = new List<StationListRegistered>();
            TDBMSQLite oDBMSQLite = new TDBMSQLite();
            try
            {
                // The table holds one row whose JsonData is the encrypted JSON of the whole
                // registration list, so only row 0 is ever read.
                var blStationListRegistered = oDBMSQLite.GetList<TblStationListRegistered>(_sBD, false, ExtBDSqlite.TABLE);
                // TIsNullOrEmpty covers both a null result and an empty table before row 0 is
                // indexed.
                if (!THelperValidate.TIsNullOrEmpty(blStationListRegistered))
                {
                    JsonObject = THelperJson.TDeserializeListObjectOrDefault<StationListRegistered>(THelper_Encrypt_Compress.TDecrypting(blStationListRegistered[0].JsonData));
                    // dateAct is written as dd/MM/yyyy HH:mm:ss, so Substring(8,2) picks
                    // characters 8 and 9, the last two digits of the year. These are compared with
                    // the same positions of DateTime.Now.ToString(), whose layout follows the
                    // current culture. A dateAct shorter than ten characters makes Substring
                    // throw, and the catch turns that into an error result.
                    JsonObject = JsonObject.TWhereIf(z=>z.dateAct.Substring(8,2) != DateTime.Now.ToString().Substring(8, 2)).ToList();

                    if (!THelperValidate.TIsNullOrEmpty(JsonObject))
                    {
                        //se hace clean de las fechas que ya pasaron 
                        JsonObject.TWhereIf(z => z.dateAct.Substring(8, 2) != DateTime.Now.ToString().Substring(8, 2)).TForEach(x =>
                        {
                            JsonObject.Remove(x);
                        });

                        // The new entry stamps the station with the current time in the fixed
                        // dd/MM/yyyy HH:mm:ss layout. The Substring checks above and
                        // Convert.ToDateTime in ValidateStationRegistered read it back in that
                        // layout.
                        JsonObject.Add(new StationListRegistered()
                        {
                            codesta = station,
                            dateAct = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")
                        });
                    }
                }
                else
                {
                    // No stored row yet, so the list starts with this station alone.
                    JsonObject.Add(new StationListRegistered()
                    {
                        codesta = station,
                        dateAct = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")
                    });
                }

                TblStationListRegistered oStationListRegistered = new TblStationListRegistered();
                // Serialised in camelCase and then encrypted, which is the reverse of the
                // decrypt-then-deserialize read used here and in ValidateStationRegistered.
                oStationListRegistered.JsonData = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(JsonObject, THelperJson.JsonCamelCase));
                oStationListRegistered.FechaReg = DateTime.Now;

                // The table is dropped and recreated before the insert, so it ends with at most
                // one row; that is what the row-0 reads in both registry methods depend on.
                bool bBSqlite = oDBMSQLite.DropTableAndCreateTable<TblStationListRegistered>(_sBD, false, ExtBDSqlite.TABLE);
                var iInsert = oDBMSQLite.Insert(_sBD, oStationListRegistered, false, ExtBDSqlite.TABLE);
            }
            catch (Exception ex)
            {
                info.InternalServerError(ex.Message, TTypeError.ERROR_CONTROLADO);
            }
            return info;
        }

        /// <summary>
        /// verifica si la estación ya fue registrada previamente
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public bool ValidateStationRegistered(string station)
        {
	        // Returns true only when the stored list has an entry for this station whose date
	        // falls on today's day of the month. A missing row, no matching entry, or any
	        // exception gives false. That includes a dateAct that Convert.ToDateTime cannot parse
	        // under the current culture.
	        var JsonObject = new List<StationListRegistered>();
            try
            {
                TDBMSQLite oDBMSQLite = new TDBMSQLite();
                var blStationListRegistered = oDBMSQLite.GetList<TblStationListRegistered>(_sBD, false, ExtBDSqlite.TABLE);

                if (!THelperValidate.TIsNullOrEmpty(blStationListRegistered))
                {
                    var jsStationListRegistered = blStationListRegistered[0].JsonData;
                    var json = THelper_Encrypt_Compress.TDecrypting(jsStationListRegistered);
                    var oStation = THelperJson.TDeserializeListObjectOrDefault<StationListRegistered>(json);
                    // Codes are compared with ==, so the match is exact and case-sensitive. If the
                    // station appears more than once, only the first match is checked.
                    JsonObject = oStation.TWhereIf(z => z.codesta == station).ToList();

                    if (!THelperValidate.TIsNullOrEmpty(JsonObject))
                    {
						//verificar la fecha si es igual al dia de hoy
						//si sigue siendo la misma retorna true.. es decir ya fue registrada previamente
						var dateAct = Convert.ToDateTime(JsonObject[0].dateAct);
                        // Only the Day component is compared; month and year take no part in the
                        // test.
                        if (dateAct.Day == DateTime.Now.Day)
                        {
							return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
		
		
        /// <summary>
        /// Sincroniza la configuración de la estación en la base de datos local
        /// </summary>
        /// <param name="sKey">KEY QUE POSEE EL VALOR DEL STRING DE PRODUCCION DE SQLSERVER</param>
        /// <param name="station">ESTACIÓN EN LA QUE CORRE EL API SIMPLITPOS</param>
        /// <returns>Retorna el estado de la sincronización</returns>
        public TInfo_Anonymous_DTO StationSync(string sKey, string station, bool isDefault = false)
        {
	        // The steps run in a fixed order, each gated on oMBMSQLite.Error being zero: create
	        // the SQLite file, create TblStation, resolve the brand, fetch the configuration, then
	        // replace the station's row. The first gate that fails decides the message. The result
	        // object is returned in every case, and exceptions are mapped to
	        // InternalServerError_EN with their message.
	        TInfo_Anonymous_DTO oTInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
	        TDBMSQLite oMBMSQLite = new TDBMSQLite();
	        TblStation oTblStation = new TblStation();
	        try
	        {
                //Nombre de Archivo lite
                string sBD = PathOfflineDB(sKey, "\\Offline\\ModeOffline.sqlite");
                // CreateBD runs on every call; the outcome is read from Error rather than from the
                // returned bool.
                bool bCreateBD = oMBMSQLite.CreateBD(sBD, false, ExtBDSqlite.TABLE);
                if (oMBMSQLite.Error == 0)
                {
                    /*
                     * Verificar la BD sqlite si contiene la tabla
                     * Crea la tabla
                     */
                    bool bCreateTable = oMBMSQLite.CreateTable<TblStation>(sBD, false, ExtBDSqlite.TABLE);
                    if (oMBMSQLite.Error == 0)
                    {
                        //BRAND PARA AJUSTAR COSULTA SQLSERVER
                        string sBrand = GetBoffice(sKey);
                        // A null or empty station skips the fetch and yields a controlled warning
                        // (AVISO_CONTROLADO) instead of an error.
                        if (!THelperValidate.TIsNullOrEmpty(station))
                        {
	                        // .Result blocks this thread until the asynchronous fetch finishes. If
	                        // the task faults, the exception surfaces here as an
	                        // AggregateException, and the catch reports its message. isDefault is
	                        // passed through unchanged.
	                        var Object = GetConfigStationDetailEncryptV2(sKey, sBrand, station, default, isDefault).Result;
	                        if (!THelperValidate.TIsNull(Object))
	                        {
		                        if (Object.Error == (byte)TErrorCtrl.NO_HAY_ERROR_CONTROLADO)
		                        {
			                        // Object.Data is stored as camelCase JSON and then encrypted.
			                        // GetStationSync reverses this with TDecrypting and
			                        // deserializes the text into StationDetailV2.
			                        oTblStation.data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(Object.Data, THelperJson.JsonCamelCase));
			                        if (!THelperValidate.TIsNullOrEmpty(oTblStation.data))
			                        {
				                        // Single quotes are doubled so the station code stays
				                        // inside the SQL string literal; for example A'1 becomes
				                        // A''1. Deleting first keeps one row per stationId, which
				                        // GetStationSync relies on when it reads only the first
				                        // match.
				                        string sDelete = $"DELETE FROM TblStation WHERE stationId='{station.Replace("'", "''")}';";
				                        var iResult = oMBMSQLite.ExecuteTran(sBD, sDelete, false, ExtBDSqlite.TABLE);
				                        if (oMBMSQLite.Error == (byte)TErrorCtrl.NO_HAY_ERROR_CONTROLADO)
				                        {
					                        // The key is set only after the delete has succeeded,
					                        // just before the insert.
					                        oTblStation.stationId = station;
					                        var iInsert = oMBMSQLite.Insert(sBD, oTblStation, false, ExtBDSqlite.TABLE);
					                        if (oMBMSQLite.Error != 0)
					                        {
						                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_NO_CONTROLADO, "Se produjo un error inesperado en la base de datos local, por favor intente de nuevo");
					                        }
				                        }
				                        else
				                        {
					                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_NO_CONTROLADO, "Se produjo un error inesperado en la base de datos local");
				                        }
			                        }
		                        }
	                        }
	                        // A null or failed configuration fetch is reported as an error;
	                        // otherwise the local database error flag decides the result.
	                        if (THelperValidate.TIsNull(Object) || Object.Error != (byte)TErrorCtrl.NO_HAY_ERROR_CONTROLADO)
	                        {
		                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_CONTROLADO, "No se ha podido obtener la configuración de la estación");
	                        }
	                        else if (oMBMSQLite.Error == (byte)TErrorCtrl.NO_HAY_ERROR_CONTROLADO)
	                        {
		                        oTInfo_Anonymous_DTO.OK_EN();
	                        }
	                        else
	                        {
		                        oTInfo_Anonymous_DTO.InternalServerError_EN(oMBMSQLite.Mensaje);
	                        }
                        }
                        else
                        {
	                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.AVISO_CONTROLADO, "El IdSucursal no puede ser vacío");
                        }
                    }
                    else
                    {
                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_CONTROLADO, "Parámetro 'bCreateTable' inválido");
                    }
                }
                else
                {
                    oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_CONTROLADO, "Valor inválido o Incorrecto para el parámetro 'bCreateBD'");
                }
            }
	        catch (Exception ex)
	        {
		        oTInfo_Anonymous_DTO.InternalServerError_EN(ex.Message);
	        }
            return oTInfo_Anonymous_DTO;
        }
        
        /// <summary>
        /// Reads the configuration that StationSync cached for a station, from the same offline
        /// SQLite file. It creates the file and table if they are missing, so a call before any
        /// sync reports not found rather than failing on a missing table.
        /// </summary>
        public TInfo_Anonymous_DTO GetStationSync(string sKey, string station)
        {
	        TInfo_Anonymous_DTO oTInfo_Anonymous_DTO = new TInfo_Anonymous_DTO();
	        TDBMSQLite oMBMSQLite = new TDBMSQLite();
	        TblStation oTblStation = new TblStation();
	        try
	        {
                //Nombre de Archivo lite
                string sBD = PathOfflineDB(sKey, "\\Offline\\ModeOffline.sqlite");
                bool bCreateBD = oMBMSQLite.CreateBD(sBD, false, ExtBDSqlite.TABLE);
                if (oMBMSQLite.Error == 0)
                {
                    /*
                     * Verificar la BD sqlite si contiene la tabla
                     * Crea la tabla
                     */
                    bool bCreateTable = oMBMSQLite.CreateTable<TblStation>(sBD, false, ExtBDSqlite.TABLE);
                    if (oMBMSQLite.Error == 0)
                    {

	                    // station?. turns a null station into an empty literal, so no row matches
	                    // and the not-found branch is taken. Quotes are doubled here as in
	                    // StationSync.
	                    string sSqlSelect = $"SELECT * FROM TblStation WHERE stationId='{station?.Replace("'", "''")}'";

	                    var oList = oMBMSQLite.GetList<TblStation>(sBD, sSqlSelect, false, ExtBDSqlite.TABLE);
	                    if (!THelperValidate.TIsNullOrEmpty(oList))
	                    {
		                    // Only the first row is used: its data is decrypted and deserialized
		                    // into StationDetailV2. On success the status is left as constructed,
		                    // and the configuration is carried in Data.
		                    oTInfo_Anonymous_DTO.Data = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(oList[0].data));
	                    }
	                    else
	                    {
		                    // A station with no cached row is reported with NotFound and
		                    // AVISO_CONTROLADO, a warning, rather than as a server error.
		                    oTInfo_Anonymous_DTO.NotFound_EN(TErrorCtrl.AVISO_CONTROLADO, "No se ha podido cargar la estación");
	                    }
                    }
                    else
                    {
                        oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_CONTROLADO, "Parámetro 'bCreateTable' inválido");
                    }
                }
                else
                {
                    oTInfo_Anonymous_DTO.InternalServerError_EN(TErrorCtrl.ERROR_CONTROLADO, "Valor inválido o Incorrecto para el parámetro 'bCreateBD'");
                }
            }
	        catch (Exception ex)
	        {
		        oTInfo_Anonymous_DTO.InternalServerError_EN(ex.Message);
	        }
            return oTInfo_Anonymous_DTO;
        }

        #endregion V2 Funcs

        ~ConfigStationDAL()
        {
        }

    }
}
