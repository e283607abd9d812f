using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Spooler;
using static GarnoVio.SimplitPOS.Model.SalesModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Non-fiscal voucher of the IGTF charge of a non-fiscal sale (SalesDAL.Printing): its SIST.IGTF payment
    /// lines go to the non-fiscal printer through the spooler's transaction format, as
    /// SalesDAL.PrintNoFiscalFormat prints a sale.
    /// </summary>
    public class TApi_Print_IGTF_NF
    {
        public const string IGTF_PAYMENT_TYPE = "SIST.IGTF";

        /// <summary>Prints the voucher; OK without printing when the sale has no IGTF line.</summary>
        public TInfoEstatus_DTO Print_IGTF_NF_Print(string sKey, Sales oDto)
        {
            var oInfo = new TInfoEstatus_DTO();
            oInfo.OK();
            try
            {
                List<DetItPag> lIgtf = (oDto.payments ?? new List<DetItPag>()).Where(x => x.PaymentTypeId == IGTF_PAYMENT_TYPE).ToList();
                if (lIgtf.Count == 0)
                    return oInfo;
                var oFormatTrans = new TFormatTrans
                {
                    seller = oDto.sellerName,
                    clientId = oDto.clientId,
                    client = oDto.clientName,
                    saleId = string.IsNullOrEmpty(oDto.numberD) ? oDto.invoiceCode : oDto.numberD,
                    salesType = oDto.salesType,
                    bOffice = oDto.bOffice,
                    items = lIgtf.Select(p => new TListItem_FormatTrans { id = p.PaymentTypeId, desc = p.fpName, cant = 1, amount = p.monto, importe = p.monto }).ToList(),
                    pays = lIgtf.Select(p => new TListPayFormatTrans { pagoDes = p.fpName, pagoMonto = p.monto, paymentTypeId = p.PaymentTypeId }).ToList()
                };
                oFormatTrans.subTotal = oFormatTrans.total = oFormatTrans.pagado = oFormatTrans.pays.Sum(p => p.pagoMonto);
                using (var oTP = new TPublic())
                {
                    var oResult = oTP.GenericFormatTrans(oFormatTrans, 1);
                    if (oResult.Status != 0)
                        oInfo.InternalServerError(oResult.Mensaje, TTypeError.Exclamacion, "");
                }
            }
            catch (Exception ex)
            {
                oInfo.InternalServerError(ex);
            }
            return oInfo;
        }
    }
}
