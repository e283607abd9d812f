/*
 * Loads lot records through a SQL template whose placeholders are replaced by filter values, with
 * the work running on a started Task. The result wraps the list together with status info. A
 * failed query copies the base class's error state into that info, and exceptions are turned into
 * status values instead of being thrown. Because base.OK() and the status fields live on the DAL
 * instance, concurrent calls on one instance share that state.
 */
using System;
using System.Threading.Tasks;
using System.Net;

using Microsoft.AspNetCore.Mvc;
using System.Data.Sql;
using System.Data.SqlClient;

using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public class LotDAL : TBase_ExecScript_DAL
    {
        // Error number of a failed lot read (the default of InternalServerError).
        private static class ErrorDef
        {
            internal const int ITEM_LANDED_COST = 1;
        }



        //=======================================================================================
        //[Obtener lote por ID de los lotes]
        //=======================================================================================
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, LotModel.GetLot>> GetLot(string sKey,
                                                                     string storageId = "",
                                                                     string boffice = "00000",
                                                                     string idItem = "",
                                                                     string clientid = "",
                                                                     string saleId = "",
                                                                     int allLot = 0)
        {
            // The task is built cold and started just before return, so callers receive work that
            // is already scheduled on the current task scheduler.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, LotModel.GetLot>> task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, LotModel.GetLot>>(() => {

                // Resets the inherited status so that IsOK reflects only this query.
                base.OK();
                TListGeneric_DTO<TInfoEstatus_DTO, LotModel.GetLot> oGetLot = new TListGeneric_DTO<TInfoEstatus_DTO, LotModel.GetLot>();

                try
                {

                    string cnx = TFuncSP.GetCnx(sKey);

                    string sQuery = LotQuery.GetLot;
                    // Text parameters get their single quotes doubled. A null value makes Replace
                    // remove its placeholder, leaving nothing in its place.
                    sQuery = sQuery.Replace("@idItem", idItem?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@boffice", boffice?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@storageId", storageId?.Replace("'", "''"));
                    // allLot is an int, so it is inserted as plain digits with no quoting; its
                    // default is 0.
                    sQuery = sQuery.Replace("@AllLot", $"{allLot}");
                    sQuery = sQuery.Replace("@clientId", clientid?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@salId", saleId?.Replace("'", "''"));

                    oGetLot.Data = Get_List_SqlServer<LotModel.GetLot>(cnx, sQuery,  false , false );

                    // When the query reports failure, the inherited error number, message and
                    // status code are copied into Info, and Data keeps whatever the list call
                    // returned.
                    if (!IsOK)
                    {
                        oGetLot.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Correcto, "");
                    }

                }
                catch (Exception ex)
                {
                    // This one HResult is reported as status OK with error 0 and a fixed message.
                    // Any other exception becomes an internal server error tagged with
                    // ErrorDef.ITEM_LANDED_COST.
                    if (ex.HResult == -2147217900)
                    {
                        oGetLot.Info.StatusCode = HttpStatusCode.OK;
                        oGetLot.Info.Mensaje = "El registro ya existe en los bancos parciales";
                        oGetLot.Info.Error = 0;
                    }
                    else
                    {
                        oGetLot.Info.InternalServerError(ex, ErrorDef.ITEM_LANDED_COST, "");
                    }
                }


                // Exceptions from the query are caught above, so they reach the caller as Info
                // values rather than as a faulted task.
                return oGetLot;
            });

            task.Start();
            return task;
        }

    }
}
