/*
 * Business layer for the express cash close. Each method creates its own TCierreDeCajaExpress_DAL
 * and forwards the call to it, so calls share no state and can run in any order. Only
 * GetCloseExpress_MetPagData adds logic: it picks each record's amount, multiplies by quantity,
 * sums per payment-method name and wraps all the totals in one group.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using GarnoVio.Project.BLL.HuellaDactilar;
using GarnoVio.Project.DAL;
using GarnoVio.Project.Model;
using TotalBase.Enums;
using TotalBase.Exceptions;
using TotalBase.Models;
using static TotalBase.Enums.ParameterValueNameEnum;

namespace GarnoVio.Project.BLL
{
    public class TCierreDeCajaExpress_BLL : TBase_GarnoVioProject
    {
        //----------------------------------------------------------------------
        public Try<string> Save(TGpCloseExpressModel p_Record)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();

            // The DAL's Try result is passed back unchanged, so the caller must inspect it for
            // success or failure.
            var OResult = oTCierreDeCajaExpress_DAL.Save(p_Record);
            return OResult;
        }

        public IEnumerable<TGpCloseExpressParametersModel> GetParameters(int merchantCorporateId, ECloseType closeType, int terminalId)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();

            // The close type and terminal are passed through untouched, and the DAL applies the
            // filtering.
            return oTCierreDeCajaExpress_DAL.TGpCloseExpressParameters_GetByFilter(merchantCorporateId, closeType, terminalId);

        }

        /// <summary>
        /// Retorna la moneda base de una empresa
        /// </summary>
        /// <returns></returns>
        public TGpCurrencyModel GetCompanyCurrency(int corporativeId)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();

            return oTCierreDeCajaExpress_DAL.TGpMerchantCurrency_GetByFilter_Active_Base(corporativeId);
        }

        public List<TCloseExpress_MetPag_Model> GetCloseExpress_MetPag(long pAperturaGUID)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();
            return oTCierreDeCajaExpress_DAL.GetCloseExpress_MetPag(pAperturaGUID);
        }

        public IEnumerable<IGrouping<dynamic, TCloseExpress_MetPag_Model>> GetCloseExpress_MetPagData(long pAperturaGUID, int PrefLanguageId, string pCurrencyDefaultDesc, string pCurrencyBaseDesc)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();

            // The same loading query as GetCloseExpress_MetPag; the records are changed in place
            // below.
            var records = oTCierreDeCajaExpress_DAL.GetCloseExpress_MetPag(pAperturaGUID);

            // Only records whose PrefLanguageId matches get OperationAmount and CurrencyDesc reset
            // from the base or default values, while Amount is recomputed for every record.
            // Example: Quantity 3, IsBaseCurrency true and BaseAmount 10 give OperationAmount 10
            // and Amount 30.
            records.ForEach(i =>
            {
                if (i.PrefLanguageId == PrefLanguageId)
                {
                    i.OperationAmount = i.IsBaseCurrency ? i.BaseAmount : i.DefaultAmount;
                    i.CurrencyDesc = i.IsBaseCurrency ?  pCurrencyBaseDesc : pCurrencyDefaultDesc;
                }

                i.Amount = (i.Quantity * i.OperationAmount);
            });

            // One new model per Name carries only the summed Amount and OriginalAmount. The final
            // GroupBy on the constant key 1 puts every summary into a single group; with no
            // records, the result holds no groups.
            IEnumerable<IGrouping<dynamic, TCloseExpress_MetPag_Model>> results = records.GroupBy(x => new { x.Name }, (key, data) => new { key, Data = data.ToList() }).Select(cl => new TCloseExpress_MetPag_Model
            {
                Name = cl.key.Name,
                Amount = cl.Data.Sum(c => c.Amount),
                OriginalAmount = cl.Data.Sum(c => c.OriginalAmount)
            }).GroupBy<TCloseExpress_MetPag_Model, dynamic>(g => 1);

            return results;
        }

        /// <summary>
        /// Retorna información de la apertura de un turno
        /// </summary>
        /// <param name="terminalId">Id de la terminal</param>
        /// <returns></returns>
        public (TGpOpenModel OpenRecord, TGpOpenComments OpenComments) GetCloseExpressDetails(string code, int terminalId)
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();

            // The open record and its comments are returned together as the DAL's tuple.
            return oTCierreDeCajaExpress_DAL.GetCloseExpressDetails(code, terminalId);
        }

        public List<TGpCurrencyModel> GetCurrencies()
        {
            TCierreDeCajaExpress_DAL oTCierreDeCajaExpress_DAL = new TCierreDeCajaExpress_DAL();
            IEnumerable<TGpCurrencyModel> myEnumerableMerchantCurrency = oTCierreDeCajaExpress_DAL.TGpMerchantCurrency_GetByFilter_Active();
            // ToList runs the DAL query once, so callers get a list that can be enumerated
            // repeatedly.
            return myEnumerableMerchantCurrency.ToList();
        }
    }
}
