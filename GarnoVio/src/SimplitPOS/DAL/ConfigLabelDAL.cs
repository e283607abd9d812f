/*
 * Turns label configuration data into T-SQL by filling placeholders in ConfigLabelQuery templates,
 * then runs it against a connection string looked up from sKey. Each public method builds its work
 * as a Task, starts it and hands it back already running. Writes go through the inherited
 * Tran_Exec_SqlServer and reads through Get_List_SqlServer or Get_Object_SqlServer. Each method
 * calls OK() first and reads the inherited IsOK, Error and message members afterwards, so that
 * status lives on the instance. Outcomes come back as status DTOs rather than thrown exceptions.
 */
#pragma warning disable 1591

namespace GarnoVio.SimplitPOS.DAL
{
    using System;
    using System.Net;
    using System.Threading.Tasks;
    #region Aditional librería   
    using GarnoVio.Package;
    using GarnoVio.Package.DAL;
    using GarnoVio.Package.DTO;
    using GarnoVio.SimplitPOS.Util;
    using GarnoVio.SimplitPOS.Query;
    using static GarnoVio.SimplitPOS.Model.ConfigLabelModel;
    #endregion

    public class ConfigLabelDAL: TBase_ExecScript_DAL
    {
        // Read options of the label queries: objects are validated (1), no query template (0).
        private const int TParameterPilaSecurity = 1, TMemoryCache = 0;

        #region Public Metods
        /// <summary>
        /// Fills the name and the three digit placeholders. Single quotes in name are doubled, so
        /// Joe's becomes Joe''s, and a null name becomes an empty string.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostConfigLabel(string sKey, PostConfigLabel oDto)
        {
            // The task is created cold and is only queued by task.Start below, on the current
            // TaskScheduler. Callers therefore receive a task that is already running.
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                // Called before any query so that the IsOK check after execution is paired with
                // this call.
                OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    string sTSQL = ConfigLabelQuery.TranPostConfigLabel;
                    sTSQL = sTSQL.Replace("<<name>>", (oDto.name ?? "").Replace("'", "''"));
                    sTSQL = sTSQL.Replace("<<initialDigit>>", oDto.initialDigit.ToString());
                    sTSQL = sTSQL.Replace("<<productDigit>>", oDto.productDigit.ToString());
                    sTSQL = sTSQL.Replace("<<quantityDigit>>", oDto.quantityDigit.ToString());

                    string cnx = TFuncSP.GetCnx(sKey);
                    // The constant equals 1, so this always passes true for the validation option.
                    int count = Tran_Exec_SqlServer(cnx, sTSQL, (TParameterPilaSecurity == 1));

                    // A failed execution is reported as Conflict with the BadRequest type and the
                    // developer message. Success is reported as Created.
                    if (!IsOK) oInfo.InfoEstatus(Error, MensajeDev, HttpStatusCode.Conflict, TTypeError.BadRequest, "");
                    else oInfo.Created("Se registró satisfactoriamente el Label");
                }
                catch (Exception ex)
                {
                    // Any exception maps to 500 inside the DTO instead of faulting the task. For
                    // example, a null oDto throws at the first placeholder and lands here.
                    oInfo.InternalServerError(ex, (int)HttpStatusCode.InternalServerError, "");
                }

                return oInfo;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Same flow as PostConfigLabel, with id and active also substituted. The success path also
        /// reports Created.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutConfigLabel(string sKey, PutConfigLabel oDto)
        {
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    string sTSQL = ConfigLabelQuery.TranPutConfigLabel;
                    sTSQL = sTSQL.Replace("<<id>>", oDto.id.ToString());
                    sTSQL = sTSQL.Replace("<<name>>", (oDto.name ?? "").Replace("'", "''"));
                    sTSQL = sTSQL.Replace("<<initialDigit>>", oDto.initialDigit.ToString());
                    sTSQL = sTSQL.Replace("<<productDigit>>", oDto.productDigit.ToString());
                    sTSQL = sTSQL.Replace("<<quantityDigit>>", oDto.quantityDigit.ToString());
                    sTSQL = sTSQL.Replace("<<active>>", oDto.active.ToString());

                    string cnx = TFuncSP.GetCnx(sKey);
                    int count = Tran_Exec_SqlServer(cnx, sTSQL, (TParameterPilaSecurity == 1));

                    if (!IsOK) oInfo.InfoEstatus(Error, MensajeDev, HttpStatusCode.Conflict, TTypeError.BadRequest, "");
                    else oInfo.Created("Se actualizó satisfactoriamente el Label");
                }
                catch (Exception ex)
                {
                    oInfo.InternalServerError(ex, (int)HttpStatusCode.InternalServerError, "");
                }

                return oInfo;
            });
            task.Start();
            return task;
        }

        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> GetConfigLabel(string sKey, string boffice = "00000", string name = "")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>>(() =>
            {
                // The list variant reports failure with Mensaje and the inherited StatusCode under
                // NotSetContent, instead of Conflict.
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> oDto = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    // A null name throws here, and the catch turns it into a 500 result. A null
                    // boffice is handled instead by the ?? fallback.
                    name = name.Replace("'", "''");
                    string sTSQL = ConfigLabelQuery.GetConfigLabel;
                    sTSQL = sTSQL.Replace("<<name>>", name);
                    sTSQL = sTSQL.Replace("<<boffice>>", (boffice ?? "").Replace("'", "''"));

                    TFuncSP.SetConexDB();
                    // TMemoryCache is 0, so the cache flag is false and the validation flag is
                    // true.
                    oDto.Data = Get_List_SqlServer<GenericInfoModel.GetGenericInfo>(cnx, sTSQL, (TParameterPilaSecurity == 1), (TMemoryCache == 1));

                    if (!IsOK) oDto.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NotSetContent, "");
                }
                catch (Exception ex)
                {
                    oDto.Info.InternalServerError(ex, (int)HttpStatusCode.InternalServerError, "");
                }
                return oDto;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// With the default id of 0, the template receives the literal 0.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetConfigLabelDetail>> GetConfigLabelDetail(string sKey, string boffice = "00000", int id = 0)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetConfigLabelDetail>> task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetConfigLabelDetail>>(() =>
            {
                // Unlike the other methods, the connection lookup sits outside the try. An
                // exception here faults the returned task instead of producing a 500 DTO.
                string cnx = TFuncSP.GetCnx(sKey);
                OK();
                TClassGeneric_DTO<TInfoEstatus_DTO, GetConfigLabelDetail> oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, GetConfigLabelDetail>();
                try
                {
                    string sTSQL = ConfigLabelQuery.GetConfigLabelDetail;
                    sTSQL = sTSQL.Replace("<<id>>", id.ToString());
                    sTSQL = sTSQL.Replace("<<boffice>>", (boffice ?? "").Replace("'", "''"));

                    TFuncSP.SetConexDB();
                    oDto.Data = Get_Object_SqlServer<GetConfigLabelDetail>(cnx, sTSQL, (TParameterPilaSecurity == 1), (TMemoryCache == 1));
                    // If no row comes back, the Data value depends on Get_Object_SqlServer. The
                    // status is set only when IsOK is false.
                    if (!IsOK) oDto.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.NotSetContent, "");
                }
                catch (Exception ex)
                {
                    oDto.Info.InternalServerError(ex, (int)HttpStatusCode.InternalServerError, "");
                }
                return oDto;
            });
            task.Start();
            return task;
        }
        #endregion

        ~ConfigLabelDAL()
        {
        }
    }
}
#pragma warning restore 1591
