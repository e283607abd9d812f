/*
 * Reads and saves authorization records in SQL Server using the inherited TBase_ExecScript_DAL
 * helpers. Each public method fills placeholder tokens in a query template with escaped values,
 * runs the SQL on the connection resolved from the key, and wraps the result in a status DTO. Both
 * methods reset the instance status with OK() first, then read IsOK, Error and the message
 * properties after the helper call. The work runs on a task that is started before it is returned.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.AuthorizationModel;
using Authorization = GarnoVio.SimplitPOS.Model.AuthorizationModel.Authorization;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Autorización DAL
    /// </summary>
    public class   AuthorizationDAL : TBase_ExecScript_DAL
    {
        public AuthorizationDAL()
        {
        }

        ~AuthorizationDAL()
        {
        }

        /// <summary>
        /// Autorización
        /// </summary>
        /// <param name="sKey">Llave TBase</param>
        /// <param name="idfac">Serie</param>
        /// <param name="tipofac">Tipo de Factura</param>
        /// <returns>Task: TClassGeneric_DTO</returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetAuth>> GetAuth(string sKey, string idfac = "", string tipofac = "")
        {
            // The task is created cold and started just before returning, so callers always
            // receive a running task.
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetAuth>> eTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetAuth>>(() =>
            {
                // Clears the status left by any earlier call, so IsOK below reflects only this
                // query.
                this.OK();

                var oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, GetAuth>();

                try
                {
                    var sConnection = TFuncSP.GetCnx(sKey);
                    var sQuery = AuthorizationQuery.GetAuth;
                    // Replace substitutes every occurrence of the token, and escaping doubles
                    // single quotes (O'Neil becomes O''Neil), so the value stays inside its quoted
                    // literal.
                    sQuery = sQuery.Replace("@@idfac", SqlEscape(idfac));
                    sQuery = sQuery.Replace("@@tipofac", SqlEscape(tipofac));

                    oDto.Data = this.Get_Object_SqlServer<GetAuth>(sConnection, sQuery, false, false);

                    if (this.IsOK == false)
                    {
                        // On failure, Info carries the helper's error, message and status code,
                        // marked as rollback. Data keeps whatever the helper returned.
                        oDto.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.RollBack, "");
                        return oDto;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions become an internal-error status instead of faulting the task, so
                    // awaiting it always yields a DTO.
                    oDto.Info.InternalServerError(ex, TTypeError.InternalError, "");
                }

                return oDto;
            });
            eTask.Start();
            return eTask;
        }

        /// <summary>
        /// Guardar Autorización
        /// </summary>
        /// <param name="sKey">Llave TBase</param>
        /// <param name="oDto">DTO Autorización</param>
        /// <returns>Task: TInfoEstatus_DTO</returns>
        public Task<TInfoEstatus_DTO> PostClient(string sKey, Authorization oDto)
        {
            Task<TInfoEstatus_DTO> eTask = new Task<TInfoEstatus_DTO>(() =>
            {
                this.OK();

                var iDto = new TInfoEstatus_DTO();

                try
                {
                    var sConnection = TFuncSP.GetCnx(sKey);
                    var sQuery = AuthorizationQuery.TranPostAuth;
                    sQuery = sQuery.Replace("@@id", SqlEscape(oDto.id));
                    sQuery = sQuery.Replace("@@tipofac", SqlEscape(oDto.facType));
                    sQuery = sQuery.Replace("@@codusu", SqlEscape(oDto.codUsu));
                    // valid is inserted as its ToString text.
                    sQuery = sQuery.Replace("@@valid", SqlEscape(oDto.valid.ToString()));

                    // Success or failure is decided by IsOK, not by the returned value.
                    var iResultado = this.Tran_Exec_SqlServer(sConnection, sQuery, false);

                    // Si el resultado no es Ok 
                    if (this.IsOK == false)
                    {
                        // Failure is always reported as a Conflict warning, using MensajeDev where
                        // GetAuth uses Mensaje.
                        iDto.InfoEstatus(this.Error, this.MensajeDev, HttpStatusCode.Conflict, TTypeError.Warning, "");
                    }
                    else
                    {
                        iDto.Created("");
                    }
                }
                catch (Exception ex)
                {
                    iDto.InternalServerError(ex, TTypeError.InternalError, "");
                }

                return iDto;
            });
            eTask.Start();
            return eTask;
        }

        /// <summary>
        /// Escapa comillas simples para valores literales SQL
        /// </summary>
        private static string SqlEscape(string value)
        {
            // A null value stays null, and String.Replace with a null replacement removes the
            // placeholder token entirely.
            return value?.Replace("'", "''");
        }
    }



}
