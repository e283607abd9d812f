/*
 * Builds a plain-text account-cut receipt as one newline-separated string: a dashed header, the
 * sale date, an optional card reference and the seller, one dotted row per item, and total rows
 * when includeTotal is set.
 */
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Spooler.DTO;
using GarnoVio.Package;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using GarnoVio.Package.DAL;

namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        public string FormatCortCta(TCortCta obj){
            string res="";
            res += CompleteSpace(40,'-')+"\n";
            res += CompleteSpace(12,' ') + "CORTE DE CUENTA" + CompleteSpace(13,' ') + "\n";
            res += CompleteSpace(40,'-')+"\n";
            res +="Fecha de la venta: " + obj.date+"\n";
            if(!obj.indexCard.TIsNullOrEmpty()){res +="Referencia de tarjeta: " + obj.indexCard+"\n";}
            res +="Vendedor: " + obj.seller+"\n";
            res += CompleteSpace(40,'-')+"\n";
            res +="TEXTO VENTA " + CompleteSpace(22,'.')+"PRECIO\n";
            res += CompleteSpace(40,'-')+"\n";
            foreach(TItemCC item in obj.item){
                // The count given to CompleteSpace_40 is every character on the row except the
                // dots: for qty "2", item "CAFE" and amount 15 it is 1+2+4+2 = 9.
                res += " " + item.qty + " " + item.item +CompleteSpace_40(item.qty.Length + 2 + item.item.Length + item.amount.ToString().Length,'.')+item.amount+"\n";
            }
            // With includeTotal false the receipt ends after the last item row, with no closing
            // dashed line.
            if(obj.includeTotal){
                res += CompleteSpace(40,'-')+"\n";
                // Each label's hard-coded length matches its literal text ("TOTAL" is 5, the
                // combined label 27), so editing a label means updating its number.
                res +="TOTAL"+CompleteSpace_40(5+obj.amount.Length,'.')+obj.amount+"\n";
                res +="VENTAS GRAVADAS"+CompleteSpace_40(15+obj.taxAmount.Length,'.')+obj.taxAmount+"\n";
                res +="TOTAL IVA (16.0%)"+CompleteSpace_40(17+obj.totalAmount.Length,'.')+obj.totalAmount+"\n";
                if(!obj.amountCalculated.TIsNullOrEmpty()){
                    res +="TOTAL COMBINADO EN BS   BCV"+CompleteSpace_40(27+obj.amountCalculated.Length,'.')+obj.amountCalculated+"\n";
                }
            }

            return res;
        }
    }
}
