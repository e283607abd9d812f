/*
 * Reads payment methods from SQL Server for one company, either as a list filtered by name or as
 * one record by id. Each method resets the inherited status, resolves a connection string from the
 * key, and substitutes quote-escaped values for the binding tokens in a stored query before the
 * inherited fetch runs it. Fetch failures are copied into the returned Info, and caught exceptions
 * are turned into a bad-request or internal-error status rather than rethrown.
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
    public class PaymentMethodDAL : TBase_ExecScript_DAL
    {
        public PaymentMethodDAL() : base()
        {

        }
         
        /// <summary>
        /// When boffice is omitted, the default "00000" is what replaces the company token in the
        /// query.
        /// </summary>
        public async Task<TListGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.PaymentMethod>> GetPaymentMethod(string sKey, string boffice = "00000", string name ="")
        {

            // Resetting first keeps a failure from an earlier call on this instance from making
            // IsOK false for this one.
            this.OK();

            TListGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.PaymentMethod> oData = new TListGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.PaymentMethod>();

            try
            {

                string sCnx = TFuncSP.GetCnx(sKey);

                // The default name is empty, but a caller passing null throws here and lands in
                // the catch block.
                name = name.Replace(TConstantesGenerales.PorCentoSimple, TConstantesGenerales.PorCento);

                string sqlQuery = PaymentMethodQuery.GetPaymentMethod;

                // Quotes are doubled before substitution, so it's is placed in the query as it''s.
                sqlQuery = sqlQuery.Replace(TDataQuery.TextBindingByFilter, EscapeSqlText(name));
                sqlQuery = sqlQuery.Replace(TSDQuery.NameBindingDBByCommpany, EscapeSqlText(boffice));

                oData.Data = this.Get_List_SqlServer<PaymentMethodModel.PaymentMethod>(sCnx, sqlQuery);

                if (!this.IsOK)
                {
                    oData.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.SQLServerException);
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


        public async Task<TClassGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.GetPaymentMethod>> GetPaymentMethodDetail(string sKey, string boffice = "00000", string id = "")
        {
            this.OK();

            TClassGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.GetPaymentMethod> oData = new TClassGeneric_DTO<TInfoEstatus_DTO, PaymentMethodModel.GetPaymentMethod>();

            try
            {
                String sCnx = TFuncSP.GetCnx(sKey);

                string sqlQuery = PaymentMethodQuery.GetPaymentMethodDetail;

                sqlQuery = sqlQuery.Replace(TFilterQuery.IDBinding, EscapeSqlText(id));
                sqlQuery = sqlQuery.Replace(TSDQuery.NameBindingDBByCommpany, EscapeSqlText(boffice));

                // No null check follows, so a missing row leaves Data null and Info unchanged
                // unless IsOK is false; callers must test Data themselves.
                oData.Data = this.Get_Object_SqlServer<PaymentMethodModel.GetPaymentMethod>(sCnx, sqlQuery);

                if (!this.IsOK)
                {
                    oData.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.SQLServerException);
                }

            }
            catch (Exception ex)
            {
                // An HResult equal to the configured constant maps to 400 with the bad-argument
                // message; anything else goes to InternalServerError as a 500.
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
        /// Null passes through unchanged; any other value has each single quote doubled, for
        /// example it's to it''s.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

    }
}
