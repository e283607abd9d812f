/*
 * Builds a product list with each order quantity split across supplier stock, on a background
 * task. The GetDrugStore query text gets the three day counts and the sBOffice value spliced in,
 * then runs on SQL Server and returns two result sets: products and supplier stock rows. Each
 * product receives its matching supplier rows, and its qtyOrder is handed out across them in list
 * order. The list, or an error status, comes back in the response object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;

using GarnoVio.Package.LINQ;

using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.OrderModel;

namespace GarnoVio.SimplitPOS.BLL
{
    public class Order_BLL : TBaseProyectDAL
    {
        #region Public Properties
        #endregion //Public Properties

        #region Public Constructors
        public Order_BLL() : base()
        {
        }

        public Order_BLL(string sKey) : base(sKey)
        {
        }
        #endregion //Public Constructors

        #region Public Destructor
        ~Order_BLL()
        {
        }
        #endregion //Destructor

        #region Public Methods
        public Task<TInfo_Anonymous_DTO> GetDrugStore(string sKey, long salesDays, long invDays, long dispDays, string lang)
        {
            // The task is created cold and started just before returning, so the caller receives a
            // running task whose body runs on the thread pool.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"BLL:Order_BLL:GetDrugStore(10 I,0 ms,800 mS)[{sKey}(59 s,43 ms,('{salesDays}','{invDays}','{dispDays}'))];");
                try
                {
                    // Remainder of the current product's order quantity; it is reset from qtyOrder
                    // for each product before its suppliers are filled.
                    var decQtyTmp = 0M;

                    string sCnx = TFuncSP.GetCnx(sKey);
                    string sBOffice = TFuncSP.GetBoffice(sKey);

                    string sQuery = OrderQuery.GetDrugStore
                        .Replace("@_SalesDays", salesDays + "")
                        .Replace("@_InvDays", invDays + "")
                        .Replace("@_DispDays", dispDays + "");
                    sQuery = sQuery.Replace("{{BOFFICE}}", sBOffice);

                    DataSet ds = Get_DataSet_SqlServer(sCnx, sQuery, TFuncSP.IsDebug(), TFuncSP.IsTraza());

                    // Table 0 holds the products and table 1 the supplier rows; if either is
                    // missing, the indexing throws into the catch below.
                    List<GetDrugStore> lista = THelperJson.TDeserializeListObjectOrDefault<GetDrugStore>(ds.Tables[0]);

                    List<SupDetail> detailSup = THelperJson.TDeserializeListObjectOrDefault<SupDetail>(ds.Tables[1]);
                    THelperLinq.TForEach(lista, o =>
                    {
                        o.supDetail = THelperLinq.TWhereIf(detailSup, sd => sd.refere == o.refere).TToList();

                        decQtyTmp = o.qtyOrder;
                        if(decQtyTmp > 0)
                        {
                            // Greedy fill in supplier order: each supplier takes the smaller of
                            // the remainder and its exisSup. With qtyOrder 10 and stocks 4, 3, 8,
                            // the amounts are 4, 3 and 3. Once the remainder reaches 0, later
                            // suppliers keep the qtySup they were deserialized with.
                            THelperLinq.TForEach(o.supDetail, od =>
                            {
                                if (decQtyTmp > 0)
                                {
                                    od.qtySup = (decQtyTmp > od.exisSup) ? od.exisSup : decQtyTmp;
                                    decQtyTmp = decQtyTmp - od.qtySup;
                                }
                            });
                        }
                    });

                    _oResp.Data = lista;
                }
                catch (Exception e)
                {
                    // On failure Data is left unset, so callers see only the error status and the
                    // traced exception message.
                    _oResp.InternalServerError_EN(@"Fail process consult DrugStore products.");
                    OnTraza($"\t=>Exception: {e.Message}");
                }
                finally
                {
                    OnTraza($"BLL:Order_BLL:GetDrugStore(0 O,0 ms,0 ms);");
                }
                return _oResp;
            });
            task.Start();
            return task;
        }
        #endregion //Public Methods

        #region Private Methods
        #endregion //Private Methods
    }
}
