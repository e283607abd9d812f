/*
 * Loads company configuration from SQL Server and keeps an encrypted copy in a local SQLite
 * database for offline use. GetConfigEmpre runs the company query on a task it starts itself.
 * GetConfigEmpreSync waits on that task with its default option; when rows come back, it replaces
 * the local TblCompany table with one row holding the list serialized to JSON and encrypted.
 * GetConfigEmpreOffline reverses that path by decrypting the first TblCompany row and
 * deserializing it back into the list, so it returns data only after a sync has stored some.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using TTM = GarnoVio.Package.TTypeError;

namespace GarnoVio.SimplitPOS.DAL
{
    public class ConfigEmpre: TBase_ExecScript_DAL
    {
        public ConfigEmpre()
        {
             
        }




        public TInfo_Anonymous_DTO GetConfigEmpreSync()
        {
            TInfo_Anonymous_DTO oDTO = new TInfo_Anonymous_DTO();
            TDBMSQLite oConex = new TDBMSQLite();
            TblCompany oModel = new TblCompany();
             
            try
            {
                string sPathBD = TFuncSP.PathOfflineDBGeneral();
                oConex.CreateBD(sPathBD, false, ExtBDSqlite.Ninguna);

                // Reading .Result blocks this thread until the query task finishes. With the
                // default opc of 0, the query has no company filter, and its station condition is
                // always false.
                List<TConfigEmpre_DTO> lsta = GetConfigEmpre().Result.Data;
                // When the query yields null or no rows, the local table is left untouched, so the
                // previous offline copy stays in place.
                if (!THelperValidate.TIsNull(lsta))
                    if(lsta.Count>0)
                    {
                        oConex.DropTableAndCreateTable<TblCompany>(sPathBD, false, ExtBDSqlite.Ninguna);
                        oModel.data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(lsta));
                        //Guardamos el archivo encriptado en BD();
                        int id_return = oConex.Insert<TblCompany>(sPathBD, oModel);

                    } 

                // Only the SQLite object's Error decides the status here; the Info status from the
                // server query is not consulted.
                if (oConex.Error == 0)
                    oDTO.OK_EN();
                else
                    oDTO.InternalServerError_EN(oConex.Mensaje);
                

            }
            catch (Exception x)
            {
                oDTO.InternalServerError_EN(x.Message);
               
            }


            return oDTO;
        }



        public TInfo_Anonymous_DTO GetConfigEmpreOffline()
        {
            TInfo_Anonymous_DTO oDTO = new TInfo_Anonymous_DTO();
            TDBMSQLite oConex = new TDBMSQLite();
            TblStation oModel = new TblStation();

            try
            {
                string sPathBD = TFuncSP.PathOfflineDBGeneral();
                oConex.CreateBD(sPathBD, false, ExtBDSqlite.Ninguna);
                List<TblCompany> lsta= oConex.GetList<TblCompany>(sPathBD, false, ExtBDSqlite.Ninguna);
                // Only the first row is used. With no rows, Data stays unset and no error status
                // is recorded.
                if (!THelperValidate.TIsNullOrEmpty(lsta))
                    oDTO.Data=THelperJson.TDeserializeListObjectOrDefault<TConfigEmpre_DTO>(THelper_Encrypt_Compress.TDecrypting(lsta[0].data));
                 
            }
            catch (Exception x)
            {
                oDTO.InternalServerError<String>(x.Message);
               
            }


            return oDTO;
        }

 


        public Task<TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO>> GetConfigEmpre(int opc = 0)
        {

            // Like the other query methods, the task is started before it is returned, so callers
            // can read .Result or await it directly.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO>>(() =>
            {

                TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO> oDTOReturn = new TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO>();
                string sConex = "";
                string sSQL = ConfigEmpreQuery.GetEmpresas;


                try
                {
                    //Where only EMpresa
                    if (opc == 0)
                    {
                        // For opc 0, the filter placeholder becomes the always-true 1=1 and the
                        // station placeholder becomes the always-false 1=2. Any other opc inserts
                        // ConfigEmpreQuery.AddFilter and the always-true 2=2. Both placeholders
                        // are replaced in every case.
                        sSQL = sSQL.Replace("[:{AddFilter}:]", " 1=1 ");
                         sSQL = sSQL.Replace("[:{AddFilterStation}:]", " and 1=2 ");
                    }
                    else
                    {
                        sSQL = sSQL.Replace("[:{AddFilter}:]", ConfigEmpreQuery.AddFilter);
                         sSQL = sSQL.Replace("[:{AddFilterStation}:]", " and 2=2 ");
                    }

                    // A failure resolving the conex0 alias marks Info as NotFound, and the IsOK
                    // check below then skips the query entirely.
                    try
                    {
                        //Definimos el alias
                        sConex = TFuncSP.GetConexDB("conex0");
                    }
                    catch (Exception x)
                    {
                        oDTOReturn.Info.NotFound(x.Message, TTM.MENSAJE_PERSONALIZADO);

                    }

                    if (oDTOReturn.Info.IsOK)
                    {
                        //Consultamos.....
                        oDTOReturn.Data = Get_List_SqlServer<TConfigEmpre_DTO>(sConex, sSQL);
                        // The inherited IsOK, Error, Mensaje and StatusCode carry the outcome of
                        // Get_List_SqlServer and are copied into Info as they are. A successful
                        // but empty result becomes NotFound.
                        if (!IsOK)
                            oDTOReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, TTM.MENSAJE_PERSONALIZADO);
                        else if (THelperValidate.TIsNullOrEmpty(oDTOReturn.Data))
                            oDTOReturn.Info.NotFound("Not found data.", TTM.MENSAJE_PERSONALIZADO);

                    }

                }
                catch (Exception)
                {
                    // Any other exception is reported with a fixed message, and the exception text
                    // is not passed on.
                    oDTOReturn.Info.InternalServerError("An error has occurred", TTM.MENSAJE_PERSONALIZADO);

                }



                return oDTOReturn;


            });


            oTask.Start();
            return oTask;

        }

    }
}
