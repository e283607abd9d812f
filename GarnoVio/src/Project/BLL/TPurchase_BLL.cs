/*
 * Writes purchase documents to SQL Server and reads purchase orders back, using SQL templates from
 * TPurchase_SQL whose {Name} placeholders are filled with text. PostPurchase fills a header
 * template, builds one item fragment per line (with an optional lot fragment inside it), then
 * joins header, items and footer into one batch. That batch goes through the inherited
 * Get_DataSet_SqlServer, and the inherited IsOK flag read afterwards picks the response. Each
 * public method runs on a started Task and writes its outcome into the inherited _oResp field.
 * Callers get that response by awaiting the task.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.Project.Sql;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business layer for purchases; connection name, office value, tracing and the response field
    /// all come from TBase_GarnoVioProject.
    /// </summary>
    public class TPurchase_BLL : TBase_GarnoVioProject
    {
        #region Constructor
        public TPurchase_BLL() : base() { }

        /// <summary>
        /// sKey and sLang are handed to the base constructor unchanged.
        /// </summary>
        public TPurchase_BLL(string sKey) : base(sKey) { }

        public TPurchase_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        ~TPurchase_BLL() { }
        #endregion
        #region Services
        /// <summary>
        /// The returned task is already started, so callers only await it. Every failure path still
        /// returns a response object, never a faulted task.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostPurchase(TPurchase_DTO.PostPurchase oBody)
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh response is assigned before any work; a new one starts OK, so the
                // guarded branch below runs.
                _oResp=new TInfo_Anonymous_DTO();
                try
                {
                    if (_oResp.IsOK)
                    {
                        if (true)
                        {
                            try
                            {
                                // Gathers the item fragments in list order; it ends up empty when
                                // items has no entries.
                                string string_Sql="";
                                string sqlPostPurchaseHeader = TPurchase_SQL.PostPurchaseHeader;
                                string sqlPostPurchaseFooter = TPurchase_SQL.PostPurchaseFooter;               
                                
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{TypePurchase}",SqlText(oBody.typePurchase));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{SuppliertId}",SqlText(oBody.supplierId));
                                // supplierName is escaped inline rather than through SqlText, so a
                                // null name throws here and the inner catch returns 500-00000.
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{SupplierName}",oBody.supplierName.Replace("'","''"));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{SupplierId3}",SqlText(oBody.supplierId3));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{StorageId}",SqlText(oBody.storageId));
                                // {TAX} takes the inherited BOffice value as is, not from the
                                // request body.
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{TAX}",this.BOffice);
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{StationId}",SqlText(oBody.stationId));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{UserId}",SqlText(oBody.userId));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{DateE}",oBody.dateE.ToString("yyyyMMdd HH:mm:ss"));
                                // Invariant culture keeps the decimal point a dot, so 1234.5
                                // becomes "1234.5" whatever the server culture.
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{Amount}",oBody.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{Taxable}",oBody.taxable.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{Exempt}",oBody.exempt.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{TaxAmount}",oBody.taxAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                sqlPostPurchaseHeader=sqlPostPurchaseHeader.Replace("{TotalAmount}",oBody.totalAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));

                                // Line counter captured by the lambda; items get 1, 2, 3 in list
                                // order, and that number fills {Linea}.
                                int nrolinDgv=0;
                                oBody.items.ForEach
                                (
                                    item =>
                                    {
                                        nrolinDgv=nrolinDgv+1;  
                                        // Each item starts from a fresh copy of the template, so
                                        // values from one item never carry into the next.
                                        string sqlPostPurchaseItem = TPurchase_SQL.PostPurchaseItem;
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{CodItem}",SqlText(item.codItem));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{Descrip}",SqlText(item.descrip));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{Qty}",item.qty.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{StorageId}",SqlText(item.storageId));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{Cost}",item.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{Total}",item.totalItem.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{Linea}",nrolinDgv.ToString());
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{MtoTax}",item.mtoTax.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{IsServ}",item.isServ.ToString());
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{IsLot}",item.isLot.ToString());                                   
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{IsSer}",item.isSer.ToString());
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{IsExempt}",item.isExempt.ToString());
                                        sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{IsUnit}",item.isUnit.ToString());

                                        // Only the value 1 embeds a lot fragment; any other value
                                        // removes the placeholder.
                                        if(item.isLot==1)
                                        {
                                            string sqlPostPurchaseItemLot = TPurchase_SQL.PostPurchaseItemLot;
                                            
                                            sqlPostPurchaseItemLot=sqlPostPurchaseItemLot.Replace("{NroLote}",SqlText(item.nroLote));
                                            if(item.expDateLot !=null)
                                            {
                                                // Convert.ToDateTime turns the stored value into a
                                                // DateTime, which is written as yyyyMMdd.
                                                sqlPostPurchaseItemLot=sqlPostPurchaseItemLot.Replace("{ExpDateLot}",System.Convert.ToDateTime(item.expDateLot).ToString("yyyyMMdd"));
                                            }
                                            else
                                            {
                                                // With a null replacement, string.Replace removes
                                                // the placeholder, leaving nothing at that spot.
                                                sqlPostPurchaseItemLot=sqlPostPurchaseItemLot.Replace("{ExpDateLot}",null);
                                            }
                                            // The lot fragment goes inside the item fragment, so
                                            // it runs as part of that item's SQL.
                                            sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{SQLPostPurchaseMoveWareHouseLot}",sqlPostPurchaseItemLot);
                                        }
                                        else
                                        {
                                            sqlPostPurchaseItem=sqlPostPurchaseItem.Replace("{SQLPostPurchaseMoveWareHouseLot}","");
                                        }
                                        string_Sql=string_Sql+sqlPostPurchaseItem;
                                    }
                                ); 

                                // Header first, then item fragments in counter order, then footer,
                                // sent together in one call.
                                string sqlPostPurchase = sqlPostPurchaseHeader+string_Sql+sqlPostPurchaseFooter;
                        
                                DataSet oDS_Sale = Get_DataSet_SqlServer(this.BD,sqlPostPurchase,true,false);
                                // The query call sets the inherited IsOK flag; it is read right
                                // after the query.
                                if (this.IsOK)
                                {
                                    // On success the value in the first row and column of the
                                    // first table is passed to OK_EN as text.
                                    _oResp.OK_EN(oDS_Sale.Tables[0].Rows[0][0].ToString());
                                }
                                else{
                                    // On failure the second table is expected to carry an integer
                                    // code in column 0 and a message in column 1. For example, a
                                    // row (50001, "duplicate") yields
                                    // InternalServerError_EN(50001, "duplicate").
                                    _oResp.InternalServerError_EN( Convert.ToInt32(oDS_Sale.Tables[1].Rows[0][0]),oDS_Sale.Tables[1].Rows[0][1].ToString() );
                                }
                            }
                            catch (Exception)
                            {
                                // This catch covers template filling and result reading without
                                // tracing; only the outer catch traces.
                                _oResp.InternalServerError_EN("500-00000");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("500-00000");
                    OnTraza("error: "+ex.Message);
                }
                finally
                {
                    // The trace marker is written on every path, success or failure.
                    OnTraza("...");
                }
                return _oResp;
            });
            task.Start();
            return task;    
        }

        /// <summary>
        /// Runs one lookup and returns the first table of the result as Data; a failed query gives
        /// a not-found response.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetPurchaseOrder(string documentId)
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp=new TInfo_Anonymous_DTO();
                try
                {
                    // The document id is escaped with SqlText; {TAX} again takes BOffice
                    // unchanged.
                    DataSet ODS_Customer=Get_DataSet_SqlServer(this.BD,TPurchase_SQL.GetPurchaseOrderById.Replace("{DocumentId}",SqlText(documentId)).Replace("{TAX}",this.BOffice),true,false);
                    if (this.IsOK)
                    {
                        if (true)
                        {
                            // The whole first table is returned, even when it has no rows.
                            _oResp.Data=ODS_Customer.Tables[0];
                        }
                    }
                    else{
                        // Not-found is chosen from IsOK alone, not from the row count.
                        _oResp.NotFound_ES("404-OTROSNOSECONOCE");
                    }
                }
                catch (Exception)
                {
                    // Any exception, including a missing result table, returns 500-00000 with no
                    // trace written.
                    _oResp.InternalServerError_EN("500-00000");
                }
                finally
                {                   
                }
                return _oResp;
            });
            task.Start();
            return task;    
        }
        #endregion

        /// <summary>
        /// Doubles each apostrophe so the value stays inside a quoted SQL literal, e.g. it's
        /// becomes it''s. A null input gives null, which then removes the placeholder it replaces.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'","''");
        }
    }
}
