using System;
using System.Collections.Generic;
using System.Net.Http;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using System.Threading.Tasks;

namespace GarnoVio.SimplitPOS.DAL
{
    #region Configuraciones de la estacion 

    public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        // Runs an update script through the base class and returns its affected rows.
        private int ChangeAndQuery_SqlServer(string sCnx, string sSql, bool bIsUsarPlantilla) => Tran_Exec_SqlServer(sCnx, sSql, bIsUsarPlantilla);

        #region Lista de items que se van a Ocultar

        /// <summary>
        /// Lista de items que se van a Ocultar
        /// sKey de conexion a la DB
        /// boffice Codigo de oficina de la estacion 
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="boffice"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public async Task<TInfo_Anonymous_DTO> GetHideItems(string sKey, string boffice = "00000", string lang = null)
        {
            // The synchronous query runs on a pool thread so the request thread is not held while
            // the database answers.
            return await Task.Run(() =>
            {
                TInfo_Anonymous_DTO _return = new TInfo_Anonymous_DTO();

                var cnxx = TFuncSP.GetCnx(sKey);

                OnTraza("Inicio de Metodo");
                try
                {
                    //Reemplzar campos comodines de la SQL
                    string sqlScript = ConfigStationQuery.GetConfigStatItem;
                    // Single quotes in the office code are doubled so the value stays inside its
                    // SQL string literal; a null office leaves the script unchanged, since Replace
                    // with null removes "@BOFFICE" instead.
                    sqlScript = sqlScript.Replace("@BOFFICE", boffice?.Replace("'", "''"));

                    List<ConfigStationModel.ItemHide> l_return = Get_List_SqlServer<ConfigStationModel.ItemHide>(cnxx, sqlScript);

                    // IsOK is state of the base class set by the last query call, so it must be
                    // read right after Get_List_SqlServer and before any other query runs on this
                    // instance.
                    if (!IsOK)
                        _return.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));  //message of error.s
                    else
                    {
                        // Data is set only on success; on failure the caller gets the error status
                        // with no list.
                        _return.Data = l_return;
                    }
                }
                catch (Exception ex)
                {
                    //Error de conexion 
                    _return.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                    // A failed connection or query is reported with OK_EN and the generic error
                    // message, and the exception text goes only to the trace.
                    OnTraza(null + ex.Message);
                }
                finally
                {
                    OnTraza("Fin de Metodo");
                }

                return _return;
            });
        }

        #endregion

        #region Lista de Categoria que se van a Ocultar

        /// <summary>
        /// Lista de Categoria que se van a Ocultar
        /// sKey de conexion a la DB
        /// boffice Codigo de oficina de la estacion 
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="boffice"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public async Task<TInfo_Anonymous_DTO> GetHideCategories(string sKey, string boffice = "00000", string lang = null)
        {
            return await Task.Run(() =>
            {
                TInfo_Anonymous_DTO _return = new TInfo_Anonymous_DTO();

                var cnxx = TFuncSP.GetCnx(sKey);

                OnTraza("Inicio de Metodo");
                try
                {
                    //Reemplzar campos comodines de la SQL
                    string sqlScript = ConfigStationQuery.GetConfigStatCategory;
                    // Same quoting rule as for hidden items: quotes doubled, and a null office
                    // removes the placeholder.
                    sqlScript = sqlScript.Replace("@BOFFICE", boffice?.Replace("'", "''"));

                    List<ConfigStationModel.ItemHide> l_return = Get_List_SqlServer<ConfigStationModel.ItemHide>(cnxx, sqlScript);

                    // IsOK reflects the query just run, so nothing else may touch the database
                    // between the call and this check.
                    if (!IsOK)
                        _return.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));  //message of error.s
                    else
                    {
                        _return.Data = l_return;
                    }
                }
                catch (Exception ex)
                {
                    //Error de conexion 
                    _return.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                    OnTraza(null + ex.Message);
                }
                finally
                {
                    OnTraza("Fin de Metodo");
                }

                return _return;
            });
        }

        #endregion

        #region Update to v2

        /// <summary>
        /// Actualizar configuracion de una estación a la version 2
        /// </summary>
        /// <param name="cnxx">Cadena de conexion a la base de datos.</param>
        /// <param name="station">Identificador y configuracion cifrada de la estación.</param>
        private void UpdateStationItemV2(string cnxx, GetGenericKey station)
        {
            ConfigStationModel.StationDetailV2 stationV2 = new ConfigStationModel.StationDetailV2();
            // The stored key is decrypted and read as the old station format; the print settings
            // are held aside because their shape differs in version 2.
            ConfigStationModel.StationDetail stations = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetail>(THelper_Encrypt_Compress.TDecrypting(station.key));
            ConfigStationModel.ConfigPrint configPrint = stations.configPrint;
            // Print settings are cleared before the round trip so the old shape is not read into
            // the version 2 type; they are converted separately below.
            stations.configPrint = null;
            // Serializing the old object and reading it back as version 2 carries over every field
            // with the same name in both formats.
            stationV2 = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelperJson.TSerializeObjectOrDefault(stations));
            stationV2.configPrint = ConfigPrintToV2(configPrint);
            string script = ConfigStationQuery.MigrateConfigV2;
            script = script.Replace("@CONFIGV2", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(stationV2)));
            // The row id comes from the record being migrated, not from the decrypted config.
            script = script.Replace("@ID", station.id);
            // The affected row count is not checked, so a script that matches no row passes
            // without notice.
            int _return = ChangeAndQuery_SqlServer(cnxx, script, false);
        }

        /// <summary>
        /// Activar el teclado digital de una estación
        /// </summary>
        /// <param name="cnxx">Cadena de conexion a la base de datos.</param>
        /// <param name="station">Identificador y configuracion cifrada de la estación.</param>
        private void UpdateStationUseDigitalKeyBoard(string cnxx, GetGenericKey station)
        {
            // The stored config is read as version 2, so this should run only after the station
            // has been migrated.
            ConfigStationModel.StationDetailV2 stations = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(station.key));

            stations.useDigitalKeyBoard = true;

            string script = ConfigStationQuery.MigrateConfigV2;
            script = script.Replace("@CONFIGV2", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(stations)));
            // As in the migration, the row id comes from the record itself, not from the
            // decrypted config.
            script = script.Replace("@ID", station.id);
            int _return = ChangeAndQuery_SqlServer(cnxx, script, false);
        }

        #endregion
    }

    #endregion

}
