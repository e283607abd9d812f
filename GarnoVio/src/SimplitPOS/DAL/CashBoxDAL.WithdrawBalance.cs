/*
 * Counts the stored rows whose decrypted template date falls on the request's POS date, and
 * returns that count as a double. The request key is first checked through a decode step, then
 * used to fetch keyed rows with TGet_ScriptListSQLite. Each row's key is decrypted and
 * deserialized into a consolidated template. A failed decode or fetch returns its error message at
 * once.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package.DAL;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.SimplitPOS.Model;
using System.Net.NetworkInformation;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        public TResult<double> TGet_Balance_Withdraw_Money_Today(GenericDateFilter.Request __req)
        {
            // Only success matters here, because the decoded value is never read.
            TResult<string> _sReq = THelper_Encrypt_Compress.TGetValue("KeyELF", __req.key);
            String _msgError = "";
            if (!_sReq.TIsSuccess(out _msgError))
            {
                return new TResult<double>().TSetMessageError(_msgError);
            }
            GenericInfoModel.GetGenericKey _getGenerciKey = new GenericInfoModel.GetGenericKey
            {
                key = __req.key

            };

            List<GenericInfoModel.GetGenericKey> __getBalance = new List<GenericInfoModel.GetGenericKey>();
            var response = TGet_ScriptListSQLite(_getGenerciKey);
            if (!response.TIsSuccess(out _msgError))
            {
                return new TResult<double>().TSetMessageError(_msgError);
            }
            __getBalance.AddRange(response.Data);
            String _posDate = __req.pos_date;
            int _ret = 0;
            __getBalance.ForEach(_item =>
            {
                GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated _template = THelperJson.TDeserializeObjectOrDefault<GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated>(THelper_Encrypt_Compress.TDecrypting(_item.key));
                // Only the calendar day is compared, so a template dated 23:59 matches a pos_date
                // of 00:00 on the same day.
                if (_template.date.Date == Convert.ToDateTime(_posDate).Date)
                {
                    _ret++;
                }
            });
            // Data holds the number of matching rows, widened from int to double.
            return new TResult<double>()
            {
                Data = _ret
            };
        }
    }
}
