/*
 * Reads operation types from SQL Server for one company, either as a list filtered by name or as a
 * single record by id. Each public method resets the inherited status, resolves a connection
 * string from the key, and fills a stored query by replacing binding tokens with quote-escaped
 * values. It then runs the query through the inherited list or object fetch. Fetch failures are
 * copied from the inherited Error, Mensaje and StatusCode into the returned Info, and caught
 * exceptions become a bad-request or internal-error status in the DTO instead of propagating.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;

using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.PelvavexPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public class OperationTypeDAL : TBase_ExecScript_DAL
    {
        public OperationTypeDAL() : base()
        {

        }
         
        public async Task<TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> GetOperationType(string sKey, string boffice = "", string name = "")
        {
            // Clears the inherited status first so that IsOK, tested after the fetch, reflects
            // only this call and not an earlier one on the same instance.
            this.OK();

            TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> oData = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();

            try
            {
                string sCnx = TFuncSP.GetCnx(sKey);
  
                // A null name throws here, inside the try, so the call ends in the catch block
                // instead of reaching the query.
                name = name.Replace(TConstantesGenerales.PorCentoSimple, TConstantesGenerales.PorCento);

                string sqlQuery = OperationTypeQuery.GetOperationType;

                // Single quotes are doubled before substitution, so a filter of it's becomes it''s
                // and stays one literal in the query text.
                sqlQuery = sqlQuery.Replace(TDataQuery.TextBindingByFilter, EscapeSqlText(name));
                sqlQuery = sqlQuery.Replace(TSDQuery.NameBindingDBByCommpany, EscapeSqlText(boffice));

                oData.Data = this.Get_List_SqlServer<GenericInfoModel.GetGenericInfo>(sCnx, sqlQuery);

                // The fetch reports failure through inherited state rather than by throwing, so
                // its error details are copied into Info here; Data keeps whatever the fetch
                // returned.
                if (!this.IsOK)
                {
                    oData.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.SQLServerException);
                }


            }
            catch (Exception ex)
            {
                // An exception whose HResult equals the configured constant is reported as 400
                // with the bad-argument message; any other exception becomes a 500 through
                // InternalServerError.
                if (ex.HResult == TConstantesGenerales.ExceptionHResult)
                {
                    oData.Info.StatusCode = System.Net.HttpStatusCode.BadRequest;
                    oData.Info.Mensaje = TConstantesGenerales.BadArgumentException;
                    oData.Info.Error = QLogs.EXCEPCION_ARGUMENTO;

                 }
                else
                {
                    oData.Info.InternalServerError(ex, SQLServer.ExceptionCatchSQLServerException, "");
                }
            }

            return oData;
        }

        public async Task<TClassGeneric_DTO<TInfoEstatus_DTO, OperationTypeModel.GetOperationType>> GetOperationTypeDetail(string sKey, string boffice = "", string id = "")
        {
            this.OK();

            TClassGeneric_DTO<TInfoEstatus_DTO, OperationTypeModel.GetOperationType> oData = new TClassGeneric_DTO<TInfoEstatus_DTO, OperationTypeModel.GetOperationType>();

            try
            {
                String sCnx = TFuncSP.GetCnx(sKey);

                string sqlQuery = OperationTypeQuery.GetOperationTypeDetail;

                sqlQuery = sqlQuery.Replace(TFilterQuery.IDBinding, EscapeSqlText(id));
                sqlQuery = sqlQuery.Replace(TSDQuery.NameBindingDBByCommpany, EscapeSqlText(boffice));

                TFuncSP.SetConexDB();

                oData.Data = this.Get_Object_SqlServer<OperationTypeModel.GetOperationType>(sCnx, sqlQuery);

                if (!this.IsOK)
                {
                    oData.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.SQLServerException);
                }

                // This check runs after the IsOK branch, so when no row comes back these three
                // values replace any that InfoEstatus set, and an unknown id reports NotFound with
                // error 2000.
                if (oData.Data == null)
                {
                    oData.Info.StatusCode = System.Net.HttpStatusCode.NotFound;
                    oData.Info.Mensaje = TConstantesGenerales.NotFound;
                    oData.Info.Error = 2000;
                }

            }
            catch (Exception ex)
            {

                if (ex.HResult == TConstantesGenerales.ExceptionHResult)
                {
                    oData.Info.StatusCode = System.Net.HttpStatusCode.BadRequest;
                    oData.Info.Mensaje = TConstantesGenerales.BadArgumentException;
                    oData.Info.Error = QLogs.EXCEPCION_ARGUMENTO;
                }
                else
                {
                    oData.Info.InternalServerError(ex, SQLServer.ExceptionCatchSQLServerException, "");
                }
            }

            return oData;
        }

        /// <summary>
        /// Returns null unchanged; otherwise doubles every single quote, which is the only change
        /// made to values spliced into the query text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
      
    }

}
