/*
 * Saves and reads the SQL Server connection settings kept in a local SQLite store at TFuncSP._sBD.
 * PostConfigDB checks the submitted server, user and password, tests a SQL Server connection built
 * from them, and replaces the stored row only when the inherited IsOK state reports success.
 * GetConfigDB reads that row back. Both methods build a task without starting it, start it
 * themselves and return it already running. Both report their outcome through the returned DTO's
 * status, and exceptions inside the task are caught and turned into an error status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using TTM = GarnoVio.Package.TTypeError;

namespace GarnoVio.SimplitPOS.DAL
{
    public class ConfigDBDAL:TBase_ExecScript_DAL
    {


        public ConfigDBDAL()
        {
             
        }




        public Task<TInfoEstatus_DTO> PostConfigDB(TConexDB_DTO oDTO, String lang = "ES")
        {


            // The task is created unstarted and started just before it is returned, so callers get
            // a running task and must not call Start on it again.
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();
                
                 TInfoEstatus_DTO oDTOReturn = new TInfoEstatus_DTO();
                 

                try
                {
                    //1.- Definimos el alias 
                    oDTO.DB = "conex0";

                    // The checks run in the order server, user, password, and only the first
                    // missing value is reported. When any value is missing, nothing is tested or
                    // saved.
                    if (THelperValidate.TIsNullOrEmpty(oDTO.Server))
                        oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_ServerRequired(lang), TTM.MENSAJE_PERSONALIZADO);
                    else if (THelperValidate.TIsNullOrEmpty(oDTO.User))
                        oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_UserRequired(lang), TTM.MENSAJE_PERSONALIZADO);
                    else if (THelperValidate.TIsNullOrEmpty(oDTO.Pass))
                        oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_PassRequired(lang), TTM.MENSAJE_PERSONALIZADO);
                    else
                    {
  
                        // DB was set to the alias just above, so both the connection string and
                        // the stored row carry that alias as their database value.
                        string str = THelper.CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass);
                        bool resOK = VerificarConexionSqlServer(str);


                        // The branch follows the inherited IsOK state, not the boolean value
                        // returned by the connection check.
                        if (!IsOK)
                            oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.AccesDenied(lang), TTM.MENSAJE_PERSONALIZADO);


                        else
                        {

                            TDBMSQLite oConex = new TDBMSQLite();

                            try
                            {

                                //1.- Eliminamos nuestra configuración previa...
                                bool deleteConfig=oConex.DropTableAndCreateTable<TConexDB_DTO>(TFuncSP._sBD);
                                // Dropping and recreating the table before the single insert
                                // leaves exactly one stored configuration, which GetConfigDB
                                // relies on when it takes the first row.
                                if(oConex.Error!= 0)
                                    oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_SorryImposibleSave(lang), TTM.MENSAJE_PERSONALIZADO);
                                else
                                {

                                    //2.- Guardamos la configuración
                                    int id_return= oConex.Insert<TConexDB_DTO>(TFuncSP._sBD, oDTO);
                                    if (oConex.Error != 0)
                                        oDTOReturn.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_SorryImposibleSave(lang), TTM.MENSAJE_PERSONALIZADO);
                                    else
                                    {
                                        // 3.- Guardamos la configuración en session para no volver a consultar en la BD
                                        //Eliminamos datos de Session;
                                        TFuncSP.ConexBD = new TDatosConex_DTO();
                                        // Replacing TFuncSP.ConexBD with an empty object discards
                                        // the previously cached connection data, so the old values
                                        // are not reused after a successful save.
                                        oDTOReturn.OK((int)TypeErrorSniff.SUCCESS, CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_SuccesSave(lang));
                                    }


                                    //Liberamos memoria
                                    oDTO = null;

                                }

                            }
                            catch (Exception) { oDTOReturn.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.DB_SorryImposibleSave(lang), TTM.MENSAJE_PERSONALIZADO); }
                            finally { oConex = null; }
                        }
                    }

                }
                catch (Exception x)
                {
                    // Unlike the inner failures, this catch reports the exception object itself
                    // rather than a localized message.
                    oDTOReturn.InternalServerError(x, TTM.MENSAJE_PERSONALIZADO);

                }

                return oDTOReturn;


            });


            oTask.Start();
            return oTask;

        }

        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO>> GetConfigDB(String lang = "ES")
        {


            Task<TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO> oDTOReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO>();
                
                try
                {
                    TDBMSQLite oConex= new TDBMSQLite();
               
                    // An empty table still gives Error 0, and li[0] then throws an
                    // ArgumentOutOfRangeException, which the outer catch turns into an internal
                    // server error status.
                    List<TConexDB_DTO> li = oConex.GetList<TConexDB_DTO>(TFuncSP._sBD);
 
                    if (oConex.Error == 0)
                        oDTOReturn.Data = li[0];
                    else
                    {
                        // A missing table means no configuration has been saved yet. Only other
                        // SQLite errors also get an internal-error status, and NotFound is applied
                        // after it in both cases.
                        if (!oConex.Mensaje.Contains("no such table"))
                            oDTOReturn.Info.InternalServerError( CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInRequest(lang), TTM.MENSAJE_PERSONALIZADO);

                        oDTOReturn.Info.NotFound( CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), TTM.MENSAJE_PERSONALIZADO);
                    }


                    
                }
                catch (Exception x)
                {
                    oDTOReturn.Info.InternalServerError(x, TTM.MENSAJE_PERSONALIZADO);

                }
               


                return oDTOReturn;


            });


            oTask.Start();
            return oTask;

        }
         
         

    }
}
