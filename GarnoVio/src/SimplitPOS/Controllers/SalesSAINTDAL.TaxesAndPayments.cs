/*
 * Builds SQL text for sale tax lines, payment lines and document discounts by copying query
 * templates from SalesQuery and replacing their placeholder tokens with each item's values. It
 * also copies payment lines into a posted document's payment methods and deletes held documents.
 * The tax and payment builders pick the {prefix} value from their ieps argument. deleteWait runs
 * its statements through ExecuteCommand, which calls the base class, using the connection and
 * branch office that TFuncSP resolves from siTenStr.
 */
using System;
using GarnoVio.SimplitPOS.Model;
using Microsoft.AspNetCore.Mvc;
using System.Data.SqlClient;

using GarnoVio.Project.Model;

using static GarnoVio.SimplitPOS.Model.SalesModel;
using System.Dynamic;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using GarnoVio.Package;
using static GarnoVio.Project.Model.TCxc_Model;
using QRCoder;
using System.Text;
using System.Management;
using GarnoVio.SimplitPOS.Query;
using System.ComponentModel.DataAnnotations;


namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        // Prefix of the tax lines: value added tax or the special tax (IEPS).
        private static class TVentas
        {
            /// <summary>
            /// These are the two values written into the {prefix} token: ieps 0 selects IVA, and
            /// any other ieps value selects IEPS.
            /// </summary>
            internal const string Prefijo_IVA = "IVA";
            internal const string Prefijo_IEPS = "IEPS";
        }

        // Runs a statement through the base class and returns its affected rows.
        private int ExecuteCommand(string sCnx, string sSql, bool bIsUsarPlantilla) => Tran_Exec_SqlServer(sCnx, sSql, bIsUsarPlantilla);

        

        
        /// <summary>
        /// For each tax line, takes a fresh copy of SalesQuery.TranTaxVta, fills its tokens from
        /// the item and appends the filled copy to values in list order. For example, two items
        /// give the first item's filled statement followed directly by the second's, with no
        /// separator. An empty list leaves values empty.
        /// </summary>
        public void InsertTaxesVta(List<GarnoVio.SimplitPOS.Model.SalesModel.TaxSale> taxSales, int ieps  )
        {
             
                StringBuilder values = new StringBuilder();
                taxSales.ForEach(item =>
                {
                    string ConsultSalesTax = SalesQuery.TranTaxVta;
                    ConsultSalesTax = ConsultSalesTax.Replace("{taxsId}", item.taxsId);
                    // Values go in as plain text with no quoting added here, so the template
                    // decides how each token is enclosed.
                    ConsultSalesTax = ConsultSalesTax.Replace("{amount}", item.amount.ToString());                                
                    ConsultSalesTax = ConsultSalesTax.Replace("{taxable}",item.taxable.ToString());
                ConsultSalesTax = ConsultSalesTax.Replace("{taxAmount}", item.taxAmount.ToString());
                ConsultSalesTax = ConsultSalesTax.Replace("{isRet}", item.isRet.ToString());
                // The prefix depends only on ieps and not on the item, so every line in one call
                // gets the same prefix: ieps 0 gives IVA, while 1 or -1 gives IEPS.
                if (ieps == 0)
                    ConsultSalesTax = ConsultSalesTax.Replace("{prefix}", TVentas.Prefijo_IVA);
                else
                    ConsultSalesTax = ConsultSalesTax.Replace("{prefix}", TVentas.Prefijo_IEPS);

             

                values.Append(ConsultSalesTax);
                   
                });

            

        }




         
        /// <summary>
        /// Works like InsertTaxesVta but uses the TranIpaVta payment template. It fills card,
        /// reference, currency and tax tokens from each payment line.
        /// </summary>
        public void InsertItPayVta(List<GarnoVio.SimplitPOS.Model.SalesModel.DetItPag> detpagoS, int ieps )
        {
          
                StringBuilder values = new StringBuilder();
                detpagoS.ForEach(item =>
                {
                    // Each statement is preceded by a space, so two items produce a space, the
                    // first statement, a space and then the second statement. This keeps
                    // consecutive statements from running together.
                    values.Append(" ");
                    
                    string ConsultInsert = SalesQuery.TranIpaVta;
	                ConsultInsert = ConsultInsert.Replace("{payType}", item.payType.ToString());
	                ConsultInsert = ConsultInsert.Replace("{id}", item.id);
	                ConsultInsert = ConsultInsert.Replace("{name}",item.name);
	                ConsultInsert = ConsultInsert.Replace("{amount}", item.amount.ToString());
	                ConsultInsert = ConsultInsert.Replace("{tip}", item.tip.ToString()); 
                    // The {iva} token takes item.tax, while {taxAmount} and {codTaxs} take their
                    // own fields further down.
                    ConsultInsert = ConsultInsert.Replace("{iva}", item.tax. ToString()); 
                    ConsultInsert = ConsultInsert.Replace("{retenT}", item.retenT.ToString()); 
                    ConsultInsert = ConsultInsert.Replace("{name1}", item.name1);
	                ConsultInsert = ConsultInsert.Replace("{account}", item.account);
	                ConsultInsert = ConsultInsert.Replace("{lotNumber}", item.lotNumber);
	                ConsultInsert = ConsultInsert.Replace("{affiliate}", item.affiliate);
	                ConsultInsert = ConsultInsert.Replace("{terminal}", item.terminal);
	                ConsultInsert = ConsultInsert.Replace("{approved}", item.approved);
	                ConsultInsert = ConsultInsert.Replace("{refere}", item.refere);
	                ConsultInsert = ConsultInsert.Replace("{trace}", item.trace);
	                ConsultInsert = ConsultInsert.Replace("{idCurrency}", item.idCurrency.ToString());
	                ConsultInsert = ConsultInsert.Replace("{originalAmount}", item.originalAmount.ToString());
	                ConsultInsert = ConsultInsert.Replace("{factor}", item.factor.ToString());
	                ConsultInsert = ConsultInsert.Replace("{codTaxs}", item.codTaxs.ToString());
	                ConsultInsert = ConsultInsert.Replace("{taxAmount}", item.taxAmount.ToString());
	                ConsultInsert = ConsultInsert.Replace("{isPercent}", item.isPercent.ToString());
                    if (ieps == 0)
                        ConsultInsert = ConsultInsert.Replace("{prefix}", TVentas.Prefijo_IVA);
                    else
                        ConsultInsert = ConsultInsert.Replace("{prefix}", TVentas.Prefijo_IEPS);
	                 

	                values.Append(ConsultInsert);

                 
                 
                });

             

        }

       



        /// <summary>
        /// Concatenates one filled DiscountForDoc template per discount: {idTypeDes} takes the
        /// item's id and {amount} takes its amount.
        /// </summary>
        public void DiscountForDocs(List<DetAdvacenment> discounts, bool insert )
        {
            // With an empty list, nothing is built.
            if (discounts.Count > 0)
            {
                string consulDiscount = "";
                discounts.ForEach(item =>
                {
                    string consult = SalesQuery.DiscountForDoc;
                   consult = consult.Replace("{idTypeDes}", item.id.ToString());
                    consult = consult.Replace("{amount}", item.amount.ToString());

                    consulDiscount = consulDiscount + consult;
                   
                });
               
               
            }

           
        }

        /// <summary>
        /// Maps each payment line to a PayMet and adds it to postDocument.payMets in the same
        /// order, with the line's id becoming codPag. postDocument.payMets must already be
        /// instantiated.
        /// </summary>
        private void FillPayMets(PostDocument postDocument, List<GarnoVio.SimplitPOS.Model.SalesModel.DetItPag> detpagoS)
        {
            detpagoS.ForEach(item =>
            {
                PayMet payMet = new PayMet();
                payMet.amount = item.amount;
                payMet.codPag = item.id;
                payMet.factor = item.factor;
                postDocument.payMets.Add(payMet);
            });
        }

        /// <summary>
        /// Deletes the held documents referenced by the sale details, handling each distinct
        /// oNumber once and skipping empty ones. For example, details with oNumber A, A, B and ""
        /// form three groups: A and B are deleted once each, and "" is skipped by the check below.
        /// </summary>
        public void deleteWait(List<GarnoVio.SimplitPOS.Model.SalesModel.SalesDetail> details, string siTenStr)
        {
            List<GarnoVio.SimplitPOS.Model.SalesModel.SalesDetail> waitDocs = new List<GarnoVio.SimplitPOS.Model.SalesModel.SalesDetail>();
            // The anonymous-type key compares by the value of oNumber, and First keeps the first
            // detail seen for each number.
            foreach (var group in details.GroupBy(d => new { d.oNumber }))
                waitDocs.Add(group.First());

            waitDocs.ForEach(item =>
            {
                if (!THelperValidate.TIsNullOrEmpty(item.oNumber))
                {
                    // The connection and the {boffice} value are resolved again for each document
                    // from the same siTenStr.
                    string cnx = TFuncSP.GetCnx(siTenStr);
                    string query = DocumentLoadQuery.DeleteWaitDoc;
                    query = query.Replace("{valor}", item.oNumber);
                    // The {estado} token is always filled with "0".
                    query = query.Replace("{estado}", "0");
                    query = query.Replace("{boffice}", TFuncSP.GetBoffice(siTenStr));
                    int result = ExecuteCommand(cnx, query, true);
                }
            });
        }
    }
}
