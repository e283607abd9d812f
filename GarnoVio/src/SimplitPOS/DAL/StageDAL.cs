/*
 * Runs the stage SQL template from StagelQuery on a background task: each placeholder is replaced
 * with an escaped field from the PostStage DTO, and the text is executed against the connection
 * found for sKey. The base class then reports success or failure, which is mapped to a
 * TInfoEstatus_DTO. Exceptions are also turned into a status result.
 */
using GarnoVio.SimplitPOS.Query;
using System;
using System.Net;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;

namespace GarnoVio.SimplitPOS.DAL
{
    public class StageDAL : TBase_ExecScript_DAL
    {
        public StageDAL() : base() { }

        ~StageDAL() { }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null input gives null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        public Task<TInfoEstatus_DTO> PostStage(string sKey, Model.StageModel.PostStage oDto)
        {
            // The task is built unstarted and is started just before it is returned, so callers
            // always receive a running task.
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();
                TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
                try
                {
                    string Cnx = TFuncSP.GetCnx(sKey);

                    string sSentenciaSQL = StagelQuery.TranStage;

                    // Placeholders are swapped by plain text replacement, one DTO field each.
                    sSentenciaSQL = sSentenciaSQL.Replace("@stageId", SqlText(oDto.stageId));
                    sSentenciaSQL = sSentenciaSQL.Replace("@userId", SqlText(oDto.userId));
                    sSentenciaSQL = sSentenciaSQL.Replace("@boffice", SqlText(oDto.boffice));
                    sSentenciaSQL = sSentenciaSQL.Replace("@name", SqlText(oDto.name));

                    TFuncSP.SetConexDB();

                    int iRows = Tran_Exec_SqlServer(Cnx, sSentenciaSQL, (TFuncSP.Log() == 1));

                    // IsOK, Error and MensajeDev come from the base class state after the
                    // execution call.
                    if (IsOK)
                    {
                        oResult.Created("");

                    }
                    else
                    {
                        oResult.InfoEstatus(Error, MensajeDev, HttpStatusCode.InternalServerError, TTypeError.CustomError.CodigoTipoEror(), "");
                    }

                }
                catch (Exception ex)
                {
                    // Only an HResult equal to 500 or 503 sets the gateway-timeout status and
                    // connection message; InternalServerError is then called for every exception.
                    if (ex.HResult == HttpStatusCode.InternalServerError.TInt() ||
                        ex.HResult == HttpStatusCode.ServiceUnavailable.TInt())
                    {
                        oResult.StatusCode = HttpStatusCode.GatewayTimeout;
                        oResult.Mensaje = "Falla en la conexión dentro de la función hacia la base de datos";
                        oResult.Error = HttpStatusCode.InternalServerError.TInt();
                    }
                    oResult.InternalServerError(ex, TFuncSP.LogServerity(), "");
                }
                return oResult;
            });

            task.Start();
            return task;
        }

     }
}
