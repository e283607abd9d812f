/*
 * Reads storage records for one office from SQL Server and wraps the rows, or the failure status,
 * in response objects. Each method builds a task, starts it and returns it to the caller. Inside
 * the task, a connection comes from the key, and query placeholders are filled with caller text
 * whose single quotes are doubled. The base class then runs the query, and its Error, Mensaje and
 * StatusCode are copied into the response when IsOK is false. Exceptions are caught and turned
 * into status codes rather than rethrown.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.StorageModel;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public class StorageDAL : TBase_ExecScript_DAL
    {
        public StorageDAL() { }

        #region Metodo que retorna un listado de todos los pedidos realizados en el pos

        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetStorage(string sKey, string boffice = "00000", string name = "")
        {
            // The task is created unstarted and started just before returning, so the caller gets
            // one that is already running.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> _task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>
            (() =>
            {
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> _response = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
                try
                {
                    var cnxx = TFuncSP.GetCnx(sKey);
                    // Encoded spaces are restored before quoting, e.g. "Main%20Store" becomes
                    // "Main Store". A null name throws here and ends in the catch block.
                    name = name.Replace("%20", " ");
                    // Doubling quotes keeps a value such as O'Neil as one literal, O''Neil, inside
                    // the script.
                    string script = StorageQuery.GetStorage.Replace("#NAME#", name.Replace("'", "''"));
                    script = script.Replace("@BOFFICE", boffice?.Replace("'", "''"));
                    TFuncSP.SetConexDB();
                    _response.Data = Get_List_SqlServer<GetGenericInfo>(cnxx, script); ;

                    // The base status is copied into both Info and the top-level fields, so
                    // callers can read either.
                    if (!IsOK)
                    {
                        _response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.OK_EN, "");
                        _response.StatusCode = StatusCode;
                        _response.Mensaje = Mensaje;
                        _response.Error = Error;
                    }
                }
                catch (Exception ex)
                {
                    // When the HResult matches this value, the response gets NotImplemented and
                    // error 300005.
                    if ((uint)ex.HResult == 0x80131904)
                    {
                        _response.Info.StatusCode = HttpStatusCode.NotImplemented;
                        _response.StatusCode = HttpStatusCode.NotImplemented;
                        _response.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.CnxSqlServer;
                        _response.Error = 300005;
                    }
                    // This runs for every exception, including the matched case above, after those
                    // fields are set.
                    _response.Info.InternalServerError(ex, 300002, "");
                }
                return _response;
            });
            _task.Start();
            return _task;
        }

        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail>> GetStorageDetail(string sKey, string id = "", string boffice = "00000")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail>> _task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail>>
            (() =>
            {
                OK();
                TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail> _response = new TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail>();
                try
                {
                    var cnxx = TFuncSP.GetCnx(sKey);
                    string script = StorageQuery.GetStorageDetail.Replace("@ID", id?.Replace("'", "''"));
                    script = script.Replace("@BOFFICE", boffice?.Replace("'", "''"));

                    // Only one object is read. The false argument goes to the base call unchanged.
                    _response.Data = Get_Object_SqlServer<GetStorageDetail>(cnxx, script, false);

                    if (!IsOK)
                    {
                        _response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.OK_EN, "");
                        _response.StatusCode = StatusCode;
                        _response.Mensaje = Mensaje;
                        _response.Error = Error;
                    }
                    else if ((_response.Data) == null)
                    {
                        _response.Info.StatusCode = HttpStatusCode.NoContent;
                        _response.Info.Mensaje = null;
                        _response.Info.Error = 300007;
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the list method, the matched and unmatched cases are exclusive here:
                    // 300008 or 300009.
                    if ((uint)ex.HResult == 0x80131904)
                    {
                        _response.StatusCode = HttpStatusCode.NotImplemented;
                        _response.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.CnxSqlServer;
                        _response.Error = 300008;
                    }
                    else
                    {
                        _response.InternalServerError(ex, 300009, "");
                    }
                }
                return _response;
            });
            _task.Start();
            return _task;
        }
        #endregion

        ~StorageDAL()
        {
        }
    }
}
