/*
 * Runs serial-number lookups against SQL Server, each inside a task that is started before it is
 * returned. GetSerial and GetSerialDevo get a connection string from TFuncSP by key. They fill the
 * placeholders in a SerialQuery text with quote-escaped values and read the rows into a
 * TListGeneric_DTO through the inherited Get_List_SqlServer. Errors do not reach the caller as
 * exceptions: inherited status fields or caught exceptions are written into the DTO's Info. Post
 * returns a DTO marked as created without touching the database.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Query.CategoryQuery;
using static GarnoVio.SimplitPOS.Model.CategoryModel;
using static GarnoVio.SimplitPOS.Model.ItemModel;


using Newtonsoft.Json;

using static GarnoVio.SimplitPOS.Model.ClientModel;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using BraneNix;
using QRCoder;
using System.Drawing.Imaging;
using static GarnoVio.SimplitPOS.Model.SerialModel;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Inherits the list reader and the IsOK, Error, Mensaje and StatusCode status that each method
    /// reads after its query.
    /// </summary>
    public class SerialDAL : TBase_ExecScript_DAL
    {
        public SerialDAL()
        {
           

        }

        ~SerialDAL()
        {
        }

        /// <summary>
        /// Makes a value safe to splice between single quotes in SQL text by doubling each quote,
        /// so O'Neil becomes O''Neil; null becomes an empty string. The surrounding quotes are not
        /// added here.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        #region Get Serial
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> GetSerial(string sKey,string storage = "" , string boffice = "00000", string idItem = "")
        {
            // The task is created cold and started just before it is returned, so the body runs on
            // the current task scheduler while the caller awaits the DTO.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> R = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>>(() =>
            {
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetSerial> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>();
                try
                {
                   
                    string oCnx = TFuncSP.GetCnx(sKey);
                    string oQuery = SerialQuery.TranGetSerial;
                    // Replace swaps every occurrence of the placeholder in the text, and an empty
                    // idItem or storage is spliced in as an empty string rather than being left
                    // out.
                    oQuery  = oQuery.Replace("@ITEM", SqlLiteral(idItem));
                    oQuery  = oQuery.Replace("@BOFFICE", SqlLiteral(boffice));
                    oQuery = oQuery.Replace("@STORAGE", SqlLiteral(storage));

                    TFuncSP.SetConexDB();

                    oDTO.Data = Get_List_SqlServer<GetSerial>(oCnx, oQuery, false, false);

                    // When the inherited reader reports trouble through IsOK instead of throwing,
                    // its Error, Mensaje and StatusCode are copied into Info as an analysed error,
                    // and Data keeps whatever the reader returned.
                    if (!IsOK)
                    {
                        oDTO.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.ErrAnalizado, "");
                    }
                }
                catch (Exception ex)
                {
                    // An exception with this HResult is reported with a fixed message, status 500
                    // and the HResult as its error code. Any other exception is recorded as a
                    // business error that carries the exception itself.
                    if (ex.HResult == -2147467259)
                    {
                        oDTO.Info.StatusCode = HttpStatusCode.InternalServerError;
                        oDTO.Info.Mensaje = "Hay problemas con la red";
                        oDTO.Info.Error = ex.HResult;
                    }
                    else
                    {
                        oDTO.Info.InternalServerError(ex, TTypeError.ErrNegocio, "");
                    }
                }
                return oDTO;
            });

            R.Start();
            return R;

        }
        #endregion 
         #region Get Serial 
        /// <summary>
        /// Follows the same flow as GetSerial but uses the return query, which also takes client
        /// id, document number and sales type. It reads without calling SetConexDB first.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> GetSerialDevo(string sKey,string storage = "" ,string clientId = "" , string idItem = "",string numeroD="" , string salesType = "" , string boffice = "00000")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> R = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>>(() =>
            {
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetSerial> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>();
                try
                {
                   
                    string oCnx = TFuncSP.GetCnx(sKey);
                    string oQuery = SerialQuery.TranGetSerialDevo;
                    oQuery  = oQuery.Replace("@ITEM", SqlLiteral(idItem));
                    oQuery  = oQuery.Replace("@BOFFICE", SqlLiteral(boffice));
                    oQuery  = oQuery.Replace("@NUMERO_D", SqlLiteral(numeroD));
                    oQuery  = oQuery.Replace("@SALES_TYPE", SqlLiteral(salesType));
                    oQuery  = oQuery.Replace("@STORAGE", SqlLiteral(storage));
                    oQuery  = oQuery.Replace("@CLIENT_ID", SqlLiteral(clientId));

                    

                    // Both flags are passed through unchanged to the inherited reader, and its
                    // result replaces Data whether or not the status check below then fails.
                    oDTO.Data = Get_List_SqlServer<GetSerial>(oCnx, oQuery, false, false);

                    if (!IsOK)
                    {
                        oDTO.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.ErrAnalizado, "");
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDTO.Info.StatusCode = HttpStatusCode.InternalServerError;
                        oDTO.Info.Mensaje = "Hay problemas con la red";
                        oDTO.Info.Error = ex.HResult;
                    }
                    else
                    {
                        oDTO.Info.InternalServerError(ex, TTypeError.ErrNegocio, "");
                    }
                }
                return oDTO;
            });

            R.Start();
            return R;

        }
        #endregion 
        #region POST

        #region POST Serial
        /// <summary>
        /// Takes no input and runs no query, yet keeps the task shape so callers can await it like
        /// the getters.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> Post()
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>> t = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>>(() =>
            {
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetSerial> oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>();
                try
                {
                    // Only the status is marked as created; Data stays as the DTO constructor left
                    // it.
                    oDTO.Info.Created();
                 
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDTO.Info.StatusCode = HttpStatusCode.InternalServerError;
                        oDTO.Info.Mensaje = "Hay problemas con la red";
                        oDTO.Info.Error = ex.HResult;
                    }
                    else
                    {
                        // Unlike the getters, no error type or extra text is passed, so the
                        // defaults of InternalServerError apply.
                        oDTO.Info.InternalServerError(ex);
                    }
                }
                return oDTO;
            });

            t.Start();
            return t;

        }
        #endregion 

        #endregion

    }

}
