/*
 * Runs point-of-sale lookups against SQL Server for items, parts, lots, serials, customers,
 * documents, route sheets and formulas, and each public lookup returns an already started Task
 * that yields a TInfo_Anonymous_DTO. Each lookup takes a query template from THelperApp or
 * SheetQuery and replaces its tokens with values whose single quotes are doubled. It then runs the
 * query through the base class's dataset and scalar helpers and shapes the returned tables into
 * model lists, either by serialising a DataTable and deserialising it into a typed list or by
 * direct DataTable conversion. Most methods write into the inherited _oResp field and return it,
 * while GetDocBySheet builds and returns its own local response. Item-style results attach
 * existence rows to kit items and tax rows to non-exempt items by matching ids, and exceptions are
 * caught inside each task body and reported as status on the response.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Model;
using CalvoTia;

#endregion

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Clase de consultas en línea de la aplicación
    /// </summary>
    public class TOnline_BLL : TBase_GarnoVioProject
    {

        #region Constructor :: Destructor

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public TOnline_BLL() : base() { }
        /// <summary>
        /// Constructor de la clase con key
        /// </summary>
        /// <param name="sKey">key</param>
        public TOnline_BLL(string sKey) : base(sKey) { }
        /// <summary>
        /// Constructor de la clase con key
        /// </summary>
        /// <param name="sKey">key</param>
        /// <param name="sLang">sLang</param>
        public TOnline_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        /// <summary>
        /// Destructor de la clase
        /// </summary>
        ~TOnline_BLL() { }

        #endregion

        #region Public methods

        /// <summary>
        /// Get item online
        /// </summary>
        /// <param name="stationId">stationId</param>
        /// <param name="exactSearch">exactSearch</param>
        /// <param name="item">item</param>
        /// <param name="isFav">isFav</param>
        /// <param name="category">category</param>
        /// <param name="hide">hide</param>
        /// <returns>Response</returns>
        public Task<TInfo_Anonymous_DTO> GetOnline(string stationId, bool exactSearch, string item, bool isFav, int category, bool hide)
        {
            // The task is created cold and started further down, so the caller receives a task
            // that is already running and all of the work, including error handling, happens
            // inside this lambda.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Each call replaces the inherited _oResp with a fresh response object, which the
                // lambda fills and returns at the end.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {
                    string sQuery = "";
                    string sWhere = "";
                    string sWhereR = "";
                    // TOP 100 caps the row count unless a favourites search clears it further
                    // down.
                    string sTop = "TOP 100";

                    // Single quotes are doubled before the value is spliced into SQL text; a null
                    // item throws here, and the catch turns that into the generic internal-error
                    // response.
                    item = item.Replace("'", "''");
                    if (exactSearch)
                    {
                        // For an exact search the code is first looked up as typed; when a
                        // non-empty codItem comes back, that stored value replaces the caller's
                        // text so every clause built below uses the value as held in Inv.
                        sQuery = "SELECT TOP 1 codItem FROM Inv WHERE codItem = '" + item + "'";

                        var res = Get_Scalar_SqlServer(BD, sQuery);
                        // The scalar result is only used when the call reports success; a null or
                        // empty result leaves item unchanged.
                        if (IsOK)
                        {
                            if (res != null)
                            {
                                item = THelperValidate.TIsNullOrEmpty(res.ToString()) ? item : res.ToString();
                            }
                        }
                    }
                    // Two parallel sets of conditions are built: names ending in R use the item.
                    // alias and feed the @WHERE token, and the others use bare column names and
                    // feed the @WHEREINV token.
                    string sExactItemR = "item.codItem = '" + item + "'";
                    string sHideR = "Anulado = 0";
                    string sFavR = "fav.idItem IS NOT NULL";
                    string sCategR = string.Format("item.codCateg = {0}", category);
                    string sExactItem = "codItem = '" + item + "'";
                    string sWhereItemR = "";
                    string sWhereItem = "";
                    // The text is split on spaces and each non-empty word becomes one group that
                    // matches the word anywhere in five code columns; the groups are joined with
                    // OR and wrapped in one outer pair of parentheses. Example: "ab cd" gives
                    // ((coditem like '%ab%' or ...) or (coditem like '%cd%' or ...)). Repeated
                    // spaces produce empty words, which are skipped.
                    string[] arrPalabra = item.Split(" ".TMChar());
                    var bFirst = true;
                    if (arrPalabra.Length > 0)
                    {
                        foreach (var pal in arrPalabra)
                        {
                            if (pal != "")
                            {
                                // bFirst decides whether the opening parenthesis or an OR
                                // separator goes in front of the next group.
                                if (!bFirst)
                                {
                                    sWhereItem += " or ";
                                    sWhereItemR += " or ";
                                }
                                else
                                {
                                    sWhereItem += "(";
                                    sWhereItemR += "(";
                                }
                                bFirst = false;

                                sWhereItem += "("
                            + "coditem like '%" + pal + "%' or "
                            + "Codigo_Barra like '%" + pal + "%' or "
                            + "Codigo_General like '%" + pal + "%' or "
                            + "item_kit  like '%" + pal + "%' or "
                            + "Codigo_Unico like '%" + pal + "%')";
                                sWhereItemR += "("
                                + "item.coditem like '%" + pal + "%' or "
                                + "item.Codigo_Barra like '%" + pal + "%' or "
                                + "item.Codigo_General like '%" + pal + "%' or "
                                + "item.item_kit  like '%" + pal + "%' or "
                                + "item.Codigo_Unico like '%" + pal + "%')";
                            }
                        }
                        // The closing parenthesis is only added when at least one word produced a
                        // group, so an all-blank search leaves both item clauses empty.
                        if (sWhereItem != "")
                        {
                            sWhereItem += ")";
                        }
                        if (sWhereItemR != "")
                        {
                            sWhereItemR += ")";
                        }
                    }
                    string sHide = "Anulado = 0";
                    string sFav = "fav.idItem IS NOT NULL";
                    var condCateg = string.Format("codCateg = {0}", category);

                    // Conditions are appended in a fixed order: item match, favourites, hidden,
                    // category. Each fragment is followed by " AND ", so the built text always
                    // ends with that separator. Example: a non-exact "ab" with isFav true, hide
                    // false and category 3 gives sWhere = "((coditem like '%ab%' ...)) AND
                    // fav.idItem IS NOT NULL AND codCateg = 3 AND " and empties sTop.
                    if (exactSearch)
                    {
                        sWhere = sWhere + sExactItem + " AND ";
                        sWhereR = sWhereR + sExactItemR + " AND ";
                    }
                    else
                    {
                        sWhere = sWhere + sWhereItem + " AND ";
                        sWhereR = sWhereR + sWhereItemR + " AND ";
                    }
                    // Favourite searches drop the TOP 100 limit, and both clause sets use the
                    // fav.idItem condition.
                    if (isFav)
                    {
                        sWhere = sWhere + sFav + " AND ";
                        sWhereR = sWhereR + sFavR + " AND ";
                        sTop = "";
                    }
                    if (hide)
                    {
                        sWhere = sWhere + sHide + " AND ";
                        sWhereR = sWhereR + sHideR + " AND ";
                    }
                    // A category of 0 or below means no category filter; a positive number is
                    // formatted straight into the condition.
                    if (category > 0)
                    {
                        sWhere = sWhere + condCateg + " AND ";
                        sWhereR = sWhereR + sCategR + " AND ";
                    }

                    // The template tokens are replaced one at a time, and @WHEREINV is substituted
                    // before @WHERE because the longer token name begins with the shorter one.
                    sQuery = THelperApp.GarnoVio_Online_Item2;
                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    sQuery = sQuery.Replace("@STATION".TMToken(), stationId?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@TOP".TMToken(), sTop);
                    sQuery = sQuery.Replace("@WHEREINV".TMToken(), sWhere);
                    sQuery = sQuery.Replace("@WHERE".TMToken(), sWhereR);
                    sQuery = sQuery.Replace("@QS".TMToken(), GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("YOUR_QUERY_KEY"));
                    DataSet oDataTable = new DataSet();
                    // The first table of the result has a Query column that tDecryptingTables
                    // decrypts in place. AcceptChanges then commits those edits, so the rows no
                    // longer show as modified.
                    oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);
                    oDataTable = tDecryptingTables(oDataTable, 0);
                    oDataTable.Tables[0].AcceptChanges();
                    List<ItemOnlineModelBody> lstResult = new List<ItemOnlineModelBody>();

                    // With fewer than three tables the result stays an empty list. Table 2
                    // supplies the item rows, table 0 the existence rows and table 1 the tax rows,
                    // and each is mapped onto its model through a JSON serialise and deserialise
                    // round trip.
                    if (oDataTable.Tables.Count >= 3)
                    {
                        lstResult = THelperJson.TDeserializeListObjectOrDefault<ItemOnlineModelBody>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[2]));
                        List<ExistOnline> listExist = THelperJson.TDeserializeListObjectOrDefault<ExistOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[0]));
                        List<TaxOnline> listTax = THelperJson.TDeserializeListObjectOrDefault<TaxOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[1]));
                        // Every item gets non-null lists, which may be empty. Only kit items
                        // (ProductItemType.IK) receive the existence rows with the same id, and
                        // only items flagged NoExempt receive the tax rows that match both id and
                        // itemType.
                        lstResult.ForEach(oItem =>
                        {
                            oItem.taxList = new List<TaxOnline>();
                            oItem.existList = new List<ExistOnline>();
                            if (oItem.itemType == (decimal)ProductItemType.IK)
                            {
                                oItem.existList = listExist.Where(x => x.id == oItem.id).ToList();
                            }
                            if (oItem.isExempt == (decimal)ProductItem.NoExempt)
                            {
                                oItem.taxList = listTax.Where(x => x.id == oItem.id)
                                    .Where(x => x.itemType == oItem.itemType).ToList();
                            }
                        });

                    }

                    _oResp.Data = lstResult;
                    // Data is set even when the list is empty. An exact search that found nothing
                    // also marks the response as an error, while a broad search with no hits still
                    // reports success.
                    if (exactSearch)
                    {
                        if (lstResult.Count == 0)
                        {
                            _oResp.InternalServerError_EN("No se encontro la información");
                        }
                    }

                }
                catch (Exception oException)
                {
                    // Any exception ends up as a generic error status plus a trace line with the
                    // message; the task itself still completes with the response object.
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            // Start schedules the lambda, and the method returns without waiting for it.
            task.Start();

            return task;
        }

        /// <summary>
        /// Get part item online
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>Response</returns>
        public Task<TInfo_Anonymous_DTO> GetPartOnline(string item)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {
                    // Uses the same result-shaping flow as GetOnline, but the template takes the
                    // item directly through @ITEM, with no word splitting and no exact-search
                    // lookup.
                    var sQuery = THelperApp.GarnoVio_Online_Part;

                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    // A null item stays null through the ?. operator, and string.Replace with a
                    // null new value removes the token from the template.
                    sQuery = sQuery.Replace("@ITEM".TMToken(), item?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@QS".TMToken(), GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("YOUR_QUERY_KEY"));
                    DataSet oDataTable = new DataSet();
                    oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);
                    // Table 0 is decrypted and committed exactly as in GetOnline before the tables
                    // are mapped.
                    oDataTable = tDecryptingTables(oDataTable, 0);
                    oDataTable.Tables[0].AcceptChanges();
                    List<ItemOnlineModelBody> lstResult = new List<ItemOnlineModelBody>();

                    // Items, existence rows and tax rows come from tables 2, 0 and 1 and are
                    // linked as in GetOnline: existence rows for kit items, and tax rows for
                    // NoExempt items by id and itemType.
                    if (oDataTable.Tables.Count >= 3)
                    {
                        lstResult = THelperJson.TDeserializeListObjectOrDefault<ItemOnlineModelBody>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[2]));
                        List<ExistOnline> listExist = THelperJson.TDeserializeListObjectOrDefault<ExistOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[0]));
                        List<TaxOnline> listTax = THelperJson.TDeserializeListObjectOrDefault<TaxOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[1]));
                        lstResult.ForEach(oItem =>
                        {
                            oItem.taxList = new List<TaxOnline>();
                            oItem.existList = new List<ExistOnline>();
                            if (oItem.itemType == (decimal)ProductItemType.IK)
                            {
                                oItem.existList = listExist.Where(x => x.id == oItem.id).ToList();
                            }
                            if (oItem.isExempt == (decimal)ProductItem.NoExempt) 
                            {
                                oItem.taxList = listTax.Where(x => x.id == oItem.id)
                                    .Where(x => x.itemType == oItem.itemType).ToList();
                            }
                        });

                    }

                    // There is no empty-result check here, so an unknown part yields success with
                    // an empty list.
                    _oResp.Data = lstResult;

                }
                catch (Exception oException)
                {
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get lot
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>Response</returns>
        public Task<TInfo_Anonymous_DTO> GetLot(string item, string ubic)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {
                    // Fills the lot template with the branch office, the item and the location,
                    // each with its quotes doubled; a null item or location removes its token.
                    var sQuery = THelperApp.GarnoVio_Online_Lot;

                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    sQuery = sQuery.Replace("@ITEM".TMToken(), item?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@UBIC".TMToken(), ubic?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@QS".TMToken(), GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("YOUR_QUERY_KEY"));
                    DataSet oDataTable = new DataSet();
                    oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);

                    // The DataTable at index 2 becomes Data as it is, without mapping to a model.
                    // When IsOK is false, Data stays unset and this method writes no error status.
                    if (IsOK)
                    {
                        if (oDataTable.Tables.Count > 0)
                        {
                            _oResp.Data = oDataTable.Tables[2];
                        }
                    }

                }
                catch (Exception oException)
                {
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get serial
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>Response</returns>
        public Task<TInfo_Anonymous_DTO> GetSerial(string item, string ubic)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {
                    // Follows the same steps as GetLot, using the serial template instead of the
                    // lot template.
                    var sQuery = THelperApp.GarnoVio_Online_Seri;

                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    sQuery = sQuery.Replace("@ITEM".TMToken(), item?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@UBIC".TMToken(), ubic?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@QS".TMToken(), GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt("YOUR_QUERY_KEY"));
                    DataSet oDataTable = new DataSet();
                    oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);

                    if (IsOK)
                    {
                        if (oDataTable.Tables.Count > 0)
                        {
                            // As in GetLot, the third table is handed back unmapped when the call
                            // succeeded.
                            _oResp.Data = oDataTable.Tables[2];
                        }
                    }

                }
                catch (Exception oException)
                {
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get online customer
        /// </summary>
        /// <param name="exactSearch">exactSearch</param>
        /// <param name="customer">customer</param>
        /// <param name="sellerId">sellerId</param>
        /// <returns>Response</returns>
        public Task<TInfo_Anonymous_DTO> GetCustomer(bool exactSearch, string customer, string sellerId)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {
                    // Fills the customer template with the branch office and the seller id, then
                    // chooses between a wildcard search and an exact code match.
                    var sQuery = THelperApp.GarnoVio_Online_Customer;

                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    sQuery = sQuery.Replace("@Codvdo".TMToken(), sellerId?.Replace("'", "''"));
                    // Non-exact mode turns spaces into % wildcards and matches on Codcli or
                    // Nombre; for example, "juan perez" becomes Codcli like '%juan%perez%' or
                    // Nombre like '%juan%perez%'. Exact mode compares Codcli = 'value'.
                    // @SEARCHEXACT is replaced before @SEARCH, whose name it begins with. In
                    // non-exact mode a null customer throws and ends in the catch.
                    sQuery = !exactSearch
                        ? sQuery.Replace("@SEARCHEXACT".TMToken(), "Codcli like")
                          .Replace("@SEARCH".TMToken(), "'%" + customer.Replace("'", "''").Replace(" ", "%") + "%' or Nombre like '%" + customer.Replace("'", "''").Replace(" ", "%") + "%'")
                        : sQuery.Replace("@SEARCHEXACT".TMToken(), "Codcli =")
                          .Replace("@SEARCH".TMToken(), "'" + customer?.Replace("'", "''") + "'");

                    DataSet oDataTable = new DataSet();
                    oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);

                    // A successful call with no tables reports "No hay datos disponible". A failed
                    // call leaves Data unset, and this method sets no error for it.
                    if (IsOK)
                    {
                        if (oDataTable.Tables.Count > 0)
                        {
                            // Only the first table is returned, unmapped.
                            _oResp.Data = oDataTable.Tables[0];
                        }
                        else
                        {
                            _oResp.InternalServerError_EN("No hay datos disponible");
                        }
                    }

                }
                catch (Exception oException)
                {
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get detail doc
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDocumentDetail(string docType = "", string id = "", string originDoc = "", string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Total sums the chosen quantity of every line. downKitItem and downSer are
                // captured by the per-line lambda, so once one line sets a flag it stays set for
                // all later lines. Unlike the other lookups, this lambda does not create a new
                // _oResp but writes into the object the field already holds.
                decimal Total = 0;
                bool downKitItem = false;
                OK();
                bool downSer = false;
                GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, DocOnline> oResult = new GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, DocOnline>();
                
                try
                {
                    var sQuery = THelperApp.GarnoVioDoc_Online;
                    // The price-type flag picks the column name for @IPA: 1 gives eaVpvp and
                    // anything else gives eaIpa. A null scalar converts to 0 and therefore selects
                    // eaIpa.
                    int iTipPvp = Convert.ToInt16(Get_Scalar_SqlServer(BD, SalesQuery.TipoPvpExist));
                    sQuery = sQuery.Replace("@ID".TMToken(), id?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@Suc_Vta".TMToken(), BOffice);
                    sQuery = sQuery.Replace("@DocType".TMToken(), docType?.Replace("'", "''"));

                    sQuery =  iTipPvp == 1 ? sQuery.Replace("@IPA".TMToken(), "eaVpvp") :
                        sQuery.Replace("@IPA".TMToken(), "eaIpa");

                    // Expected table layout: 0 header, 1 lines, 2 detItPag rows, 3 existence, 4
                    // taxes, 5 serials, 6 per-line document taxes.
                    var oDataTable = Get_DataSet_SqlServer(BD, sQuery, true);

                    // When the call fails, the response gets the localized not-found notice and no
                    // data.
                    if (!IsOK)
                    {
                        _oResp.Set_Notif_EN(Error, CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));
                    }
                    else
                    { 
                        oResult.Data = oDataTable.Tables[0].TDeserializeObjectOrDefault<DocOnline>(true);
                        // When the line table is empty, the header is read but never copied to
                        // _oResp.Data.
                        if (!oDataTable.Tables[1].TIsNullOrEmptyTable())
                        {
                            oResult.Data.saleDetail = oDataTable.Tables[1].TDataTableToListOrDefault<DocOnlineItem>();
                            oResult.Data.detItPag = oDataTable.Tables[2].TDataTableToListOrDefault<DocIpaVta>();
                            var existOnline = THelperJson.TDeserializeListObjectOrDefault<ExistOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[3]));
                            var taxOnline = THelperJson.TDeserializeListObjectOrDefault<TaxOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[4]));
                            var detSeris = THelperJson.TDeserializeListObjectOrDefault<DetSeriOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[5]));
                            oResult.Data.saleDetail.TForEach(detail =>
                            {
                                // Table 6 is converted again for every line and then filtered to
                                // the rows whose oLine matches this line.
                                var docTaxes = oDataTable.Tables[6].TDataTableToListOrDefault<DocTax>();

                                if (!docTaxes.TIsNullOrEmpty())
                                {
                                    detail.itemTax = THelperJson.TDeserializeListObjectOrDefault<DocTax>(THelperJson.TSerializeObjectOrDefault(docTaxes.TWhereIf(s => s.oLine == detail.oLine).TToList()));
                                }

                                // For lot lines, the existence shown is the lot quantity.
                                if (detail.isLot == 1)
                                {
                                    detail.exist = detail.qtyLot;
                                }

                                // The pair of origin code and docType decides which stored
                                // quantity becomes the line quantity. The default is oQty when it
                                // is non-zero, otherwise qty. Certain pairs use qtyCtrl or qtySa
                                // instead and set downKitItem, and some also set downSer. Example:
                                // origin 0000000004 with docType 0000000003 and qtyCtrl 2 sets qty
                                // and exist to 2 and turns on both flags.
                                if (originDoc == "0000000008")
                                {
                                    detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                }
                                else if (originDoc == "0000000007")
                                {
                                    if (docType == "0000000008")
                                    {
                                        detail.qty = detail.qtyCtrl;
                                        downKitItem = true;
                                    }
                                    else
                                    {
                                        detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                    }
                                }
                                else if (originDoc == "0000000006")
                                {
                                    if (docType == "0000000005")
                                    {
                                        detail.qty = detail.qtyCtrl;
                                        downKitItem = true;
                                        downSer = true;
                                    }
                                    else
                                    {
                                        detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                    }

                                    // For this origin, the existence is forced to the chosen
                                    // quantity whichever branch ran.
                                    detail.exist = detail.qty;
                                }
                                else if (originDoc == "0000000005")
                                {
                                    if (docType == "0000000007" || docType == "0000000008")
                                    {
                                        detail.qty = detail.qtySa;
                                        downKitItem = true;
                                    }
                                    else
                                    {
                                        detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                    }
                                }
                                else if (originDoc == "0000000004")
                                {
                                    if (docType == "0000000003")
                                    {
                                        detail.qty = detail.qtyCtrl;
                                        downKitItem = true;
                                        downSer = true;
                                    }
                                    else
                                    {
                                        detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                    }
                                    // The same forcing of existence to the chosen quantity applies
                                    // to this origin.
                                    detail.exist = detail.qty;
                                }
                                else if (originDoc == "0000000003")
                                {
                                    if (docType == "0000000005")
                                    {
                                        detail.qty = detail.qtyCtrl;
                                        downKitItem = true;
                                        downSer = true;

                                    }
                                    else if (docType == "0000000007" || docType == "0000000008")
                                    {
                                        detail.qty = detail.qtySa;
                                        downKitItem = true;
                                    }
                                    else
                                    {
                                        detail.qty = detail.oQty == 0 ? detail.qty : detail.oQty;
                                    }
                                }

                                // docType 0000000056 always enables serial loading, regardless of
                                // origin.
                                if (docType == "0000000056")
                                {
                                    downSer = true;
                                }

                                // Total is accumulated after the quantity choice, so it reflects
                                // the adjusted values.
                                Total += detail.qty;
                                // detSeri is never null: it stays empty unless serial loading is
                                // on and the line is serialised. In that case the serials must
                                // match the line's id, oLine, oLineC and storage.
                                detail.detSeri = new string[0];
                                if (downSer)
                                {
                                    if (detail.isSer == 1)
                                    {
                                        detail.detSeri = detSeris.Where(x => x.id == detail.id)
                                            .Where(x => x.oLine == detail.oLine)
                                            .Where(x => x.oLineC == detail.oLineC)
                                            .Where(x => x.storage == detail.storageId)
                                        .ToList().Select(s => s.serial).ToArray();
                                    }
                                }
                                // qtyBo copies the final chosen quantity.
                                detail.qtyBo = detail.qty;

                                detail.taxList = new List<TaxOnline>();
                                detail.existList = new List<ExistOnline>();

                                // Existence and tax lists follow the same kit and NoExempt rules
                                // as in GetOnline.
                                if (detail.itemType == (decimal)ProductItemType.IK)
                                {
                                    detail.existList = existOnline.Where(x => x.id == detail.id).ToList();
                                }
                                if (detail.isExempt == (decimal)ProductItem.NoExempt) 
                                {
                                    detail.taxList = taxOnline.Where(x => x.id == detail.id)
                                        .Where(x => x.itemType == detail.itemType).ToList();
                                }
                            });
                            
                            // Data points at the same DocOnline instance as oResult.Data, so the
                            // removal of zero-quantity lines below still shows in the response.
                            _oResp.Data = oResult.Data;
                            // When a quantity-transfer pair was used and every line came out at
                            // zero, the response becomes a localized not-found notice with {0}
                            // replaced by the document id, while the data stays attached.
                            if (downKitItem)
                            {
                                if (Total == 0)
                                {
                                    _oResp.NotFound_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.LD_ProccesDocument(lang).Replace("{0}", id));
                                }

                            }
                            // Lines with quantity 0 are removed last, after Total and the flags
                            // have been computed from them.
                            var iTotal = oResult.Data.saleDetail.RemoveAll(x => x.qty == 0);

                        }

                    }
                }
                catch (Exception oException)
                {
                    // The exception detail is recorded only on oResult.Info, and the returned
                    // _oResp carries just the generic message; this method writes no trace lines.
                    oResult.Info.InternalServerError(oException, (int)ApiResponseCode.InternalError, "");
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                }
                return _oResp;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get info doc by sheetId
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDocBySheet(string bOffice, string sheetId, string stationId, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // This method builds and returns its own local response instead of the shared
                // _oResp, and it uses the bOffice argument rather than the inherited BOffice.
                TInfo_Anonymous_DTO oResult = new TInfo_Anonymous_DTO();

                OnTraza("INICIO");

                try
                {
                    
                    // First checks whether a route sheet already exists for this sheet, office and
                    // station. sheetId and stationId are used without ?., so null values throw and
                    // reach the catch.
                    var sQuery = SheetQuery.CheckIfSheetExist;

                    sQuery = sQuery.Replace("@codHoja".TMToken(), sheetId.Replace("'", "''"));
                    sQuery = sQuery.Replace("@codOfi".TMToken(), bOffice?.Replace("'", "''"));
                    sQuery = sQuery.Replace("@codUsua".TMToken(), stationId.Replace("'", "''"));

                    var oDataTable = Get_DataSet_SqlServer(BD, sQuery, true, true);

                    // Creation only continues when the check call is not OK and its first table is
                    // empty. In both other paths the budget number is read from row 0 of that
                    // table for the "already created" message.
                    if (!IsOK)
                    {
                        if (oDataTable.Tables[0].TIsNullOrEmptyTable())
                        {
                            var sDocQuery = THelperApp.GarnoVioDoc_Online;

                            sDocQuery = sDocQuery.Replace("@ID".TMToken(), sheetId.Replace("'", "''"));
                            sDocQuery = sDocQuery.Replace("@Suc_Vta".TMToken(), bOffice?.Replace("'", "''"));
                            // Here @DocType receives the literal eaVpvp, while @IPA is chosen from
                            // the price-type flag as in GetDocumentDetail.
                            sDocQuery = sDocQuery.Replace("@DocType".TMToken(), "eaVpvp");

                            int iTipPvp = Convert.ToInt16(Get_Scalar_SqlServer(BD, SalesQuery.TipoPvpExist));

                            sDocQuery = iTipPvp == 1 ? sDocQuery.Replace("@IPA".TMToken(), "eaVpvp") :
                                sDocQuery.Replace("@IPA".TMToken(), "eaIpa");

                            ConfigSpDAL oService = new ConfigSpDAL(this.Key);

                            // The Documentos configuration is fetched synchronously by blocking on
                            // Result and then deserialised into Conf.
                            Conf oConfig = THelperJson.TDeserializeObjectOrDefault<Conf>(oService.GetConfigSP("Documentos", lang).Result.Data);

                            // sheets stays null when the client check fails, and a null or empty
                            // set later leads to the not-configured messages.
                            IEnumerable<string> sheets = null;

                            // Without the client option, sheets holds the configured entries equal
                            // to sheetId. With it, a successful client check yields the single
                            // entry "Cliente", which makes the set non-empty.
                            if (!oConfig.useCodClieInSheet)
                            {
                                sheets = oConfig.sheets.TWhereIf(sheet => sheet == sheetId);
                            }
                            else
                            {
                                var sClientQuery = SheetQuery.CheckIfSheetExist_Client;

                                sClientQuery = sClientQuery.Replace("@codHoja".TMToken(), sheetId.Replace("'", "''"));

                                DataSet oClientDataTable = Get_DataSet_SqlServer(BD, sClientQuery, true, true);

                                if (IsOK)
                                {
                                    List<string> validClient = new List<string>
                                    {
                                        "Cliente"
                                    };

                                    sheets = validClient.TAsEnumerable();
                                }
                            }

                            // The document query result replaces oDataTable; the header, the lines
                            // and the existence, tax and serial lists come from tables 0, 1, 3, 4
                            // and 5.
                            oDataTable = Get_DataSet_SqlServer(BD, sDocQuery, true, true);

                            DocOnline header = THelperJson.TDeserializeObjectOrDefault<DocOnline>(oDataTable.Tables[0]);

                            List<DocOnlineItem> details = THelperJson.TDeserializeListObjectOrDefault<DocOnlineItem>(oDataTable.Tables[1]);
                            List<ExistOnline> existList = THelperJson.TDeserializeListObjectOrDefault<ExistOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[3]));
                            List<TaxOnline> taxList = THelperJson.TDeserializeListObjectOrDefault<TaxOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[4]));
                            List<DetSeriOnline> detSeriList = THelperJson.TDeserializeListObjectOrDefault<DetSeriOnline>(THelperJson.TSerializeObjectOrDefault(oDataTable.Tables[5]));

                            if (!sheets.TIsNullOrEmpty())
                            {
                                if (!header.TIsNull())
                                {
                                    // oResult.Data is the header object itself, so the line
                                    // changes made in the loop below are part of the returned
                                    // data.
                                    header.saleDetail = new List<DocOnlineItem>();
                                    header.saleDetail = details;

                                    oResult.Data = header;
                                    
                                    header.saleDetail.TForEach(detail =>
                                    {
                                        var docTaxes = oDataTable.Tables[6].TDataTableToListOrDefault<DocTax>();

                                        if (!docTaxes.TIsNullOrEmpty())
                                        {
                                            detail.itemTax = THelperJson.TDeserializeListObjectOrDefault<DocTax>(THelperJson
                                            .TSerializeObjectOrDefault(docTaxes
                                            .TWhereIf(s => s.oLine == detail.oLine).TToList()));
                                        }

                                        detail.detSeri = new string[0];
                                        // Unlike GetDocumentDetail, serials are attached to every
                                        // serialised line without any document-type condition, and
                                        // quantities are left as loaded.
                                        if (detail.isSer == 1)
                                        {
                                            detail.detSeri = detSeriList.Where(x => x.id == detail.id)
                                            .Where(x => x.oLine == detail.oLine)
                                            .Where(x => x.oLineC == detail.oLineC)
                                            .Where(x => x.storage == detail.storageId).
                                                Select(s => s.serial).ToArray();
                                        }

                                        detail.qtyBo = detail.qty;

                                        detail.taxList = new List<TaxOnline>();
                                        detail.existList = new List<ExistOnline>();

                                        if (detail.itemType == (decimal)ProductItemType.IK)
                                        {
                                            detail.existList = existList.Where(x => x.id == detail.id).ToList();
                                        }
                                        if (detail.isExempt == (decimal)ProductItem.NoExempt) 
                                        {
                                            detail.taxList = taxList.Where(x => x.id == detail.id)
                                                .Where(x => x.itemType == detail.itemType).ToList();
                                        }

                                    
                                    });
                                }
                                else
                                {
                                    // A configured sheet with no header gets a not-found notice,
                                    // but the sheet is still posted below.
                                    oResult.Set_Notif_EN((int)ApiResponseCode.NotFound, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoData(lang));
                                }

                                // PostSheet runs with the same sheet, station and office whenever
                                // the sheet set is non-empty, and its result is not checked.
                                sQuery = SheetQuery.PostSheet;

                                sQuery = sQuery.Replace("@codHoja".TMToken(), sheetId.Replace("'", "''"));
                                sQuery = sQuery.Replace("@codUsua".TMToken(), stationId.Replace("'", "''"));
                                sQuery = sQuery.Replace("@codOfi".TMToken(), bOffice?.Replace("'", "''"));

                                Get_DataSet_SqlServer(BD, sQuery, true, true);
                            }
                            else if (!header.TIsNull())
                            {
                                // When no sheet is allowed, the message depends on whether the
                                // document has a header, and nothing is posted.
                                oResult.InternalServerError();
                                oResult.Set_Notif_EN((int)ApiResponseCode.NotCreated, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoConfigWithSale(lang));
                            }
                            else
                            {
                                oResult.InternalServerError();
                                oResult.Set_Notif_EN((int)ApiResponseCode.NotCreated, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Sheet_NoConfig(lang));
                            }

                        }
                        else
                        {
                            oResult.NotFound_EN(((int)ApiResponseCode.NotCreated), "La hoja de ruta con el Presupuesto No. " + oDataTable.Tables[0].Rows[0]["NroPresup"].ToString() + " ya fue creada.");
                        }
                    }
                    else
                    {
                        oResult.NotFound_EN((int)ApiResponseCode.NotCreated, "La hoja de ruta con el Presupuesto No. " + oDataTable.Tables[0].Rows[0]["NroPresup"].ToString() + " ya fue creada.");
                    }
                }
                catch (Exception)
                {
                    // Any exception becomes a localized creation-error status with the NotCreated
                    // code.
                    oResult.InternalServerError_EN((int)ApiResponseCode.NotCreated, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
                }
                finally { OnTraza("FIN"); }

                return oResult;
            });

            task.Start();

            return task;
        }

        /// <summary>
        /// Get Tables a Dictionary Form
        /// </summary>
        /// <param name="DataSetTables"></param>
        /// <param name="iColEncrypt"></param>
        /// <returns></returns>
        private DataSet tDecryptingTables(DataSet DataSetTables, int iColEncrypt)
        {
            // iColEncrypt is used as a table index. Every row of that table must have a Query
            // column, which is replaced in place by its decrypted text, and the same DataSet
            // instance is returned. Any failure is rethrown as a new Exception that carries only
            // the original message.
            try
            {
                foreach (DataRow item in DataSetTables.Tables[iColEncrypt].Rows)
                {
                    item["Query"] = GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(item["Query"].ToString());
                }
            }
            catch (Exception oException)
            {
                throw new Exception(oException.Message);
            }
            return DataSetTables;
        }

        /// <summary>
        /// Get formula online
        /// </summary>
        /// <param name="sCodeItem"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetFormulaOnline(string sCodeItem)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("INICIO");
                try
                {

                    // The formula template takes the item code with its quotes doubled. The result
                    // tables are then read by name (Tabla, Formulas, Formulas1, Exist), and a
                    // missing name makes the indexer return null, which throws into the catch.
                    DataSet oDataTable = Get_DataSet_SqlServer(BD, THelperApp.TGetOnlineFormula.Replace("@codItem".TMToken(), sCodeItem?.Replace("'", "''")), true);

                    if (IsOK)
                    {
                        // Rows in Tabla decide between found and not found. Formulas is returned
                        // as a raw DataTable header, and Formulas1 as typed detail lines.
                        if (oDataTable.Tables["Tabla"].Rows.Count > 0)
                        {
                            var result1 = oDataTable.Tables["Formulas"];
                            var result2 = oDataTable.Tables["Formulas1"].TDataTableToListOrDefault<GarnoVio.Project.Model.FormulaOnline_DTO.FormulaDetailOnline_Model>();

                            // Existence rows are attached to each detail by codItem only when
                            // Exist has rows; otherwise listExists keeps whatever the conversion
                            // produced.
                            if (oDataTable.Tables["Exist"].Rows.Count > 0)
                            {
                                var result3 = oDataTable.Tables["Exist"].TDataTableToListOrDefault<GarnoVio.Project.Model.FormulaOnline_DTO.FormulaExistOnline_Model>();

                                result2.TForEach(detail =>
                                {
                                    detail.listExists = result3.Where(x => x.codItem == detail.codItem).ToList();
                                });
                            }
                            // Data is an anonymous object with Header and Details properties.
                            _oResp.Data = new { Header = result1, Details = result2 };
                        }
                        else
                        {
                            _oResp.NotFound_EN("No se encontro la información");
                        }
                    }
                    else
                    {
                        // A failed query is reported with the same generic message as an
                        // exception.
                        _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    }

                }
                catch (Exception oException)
                {
                    _oResp.InternalServerError_EN("Se produjo una excepción interna, contacte al administrador: ");
                    OnTraza("Error: " + oException.Message);
                }
                finally { OnTraza("FIN"); }

                return _oResp;
            });

            task.Start();

            return task;
        }

        #endregion

    }
}
