/*
 * Loads product data for a point-of-sale backend from SQL Server. Each public query method fills
 * placeholders such as {ID}, {BOFFICE} or {STORAGE} in a query text from ItemQuery, runs it with a
 * connection string resolved from sKey, and wraps the result and its status in a generic DTO. The
 * work runs inside an unstarted Task that the method starts and returns, and errors caught inside
 * that task are reported through the DTO's Info rather than thrown. GetItemDetailV2 also calls
 * GetOffers and GetAgreements synchronously inside its task, and those two rethrow so that the
 * task's catch maps their errors. Query outcome is read through the inherited IsOK, Error, Mensaje
 * and StatusCode members, and the multi-table methods park their result set in the shared _ds
 * field.
 */
using System;
using GarnoVio.Package.LINQ;
using System.Net;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.ClientModel;
using System.Linq;
using CalvoTia.Config;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Inherits the Get_Object_SqlServer, Get_List_SqlServer and Get_DataSet_SqlServer helpers and
    /// the OK, IsOK, Error, Mensaje and StatusCode status members that every method here uses
    /// around its query.
    /// </summary>
    public class ItemDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Holds the DataSet from the latest multi-table query. GetItemDetail, GetItemDetailV2 and
        /// GetItemBilling assign it inside their tasks and read its Tables[0], Tables[1] and
        /// Tables[2] right after.
        /// </summary>
        DataSet _ds;

        #region "SqlServer"
        /// <summary>
        /// Returns one product matching id, type, branch office, category and name. A null result
        /// is reported as NotFound inside the DTO, not as an exception.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>> GetItem(string sKey, string id, int type, string boffice = "00000", string category = "", string name = "")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>>(() =>
            {
                // OK() runs first inside the task, ahead of the query whose outcome is then
                // checked through IsOK.
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct> oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);
                    // Spaces in the search name become percent signs, so "coca cola" is
                    // substituted as "coca%cola".
                    name = name.Replace(" ", "%");
                    // Unlike GetItemGeneral, no CheckTableImages text is prepended here; the
                    // script is the GetItem text alone.
                    string Query = string.Concat(
                                                 GarnoVio.SimplitPOS.Query.ItemQuery.GetItem);

                    Query = Query.Replace("{ID}", id);
                    Query = Query.Replace("{TYPE}", type.ToString());
                    Query = Query.Replace("{NAME}", name);
                    Query = Query.Replace("{CATEGORY}", category);
                    Query = Query.Replace("{BOFFICE}", boffice);
                    // The limit placeholder is emptied, so the single-object lookup carries no
                    // row-limit value.
                    Query = Query.Replace("{LIMIT}", "");

                    oReturn.Data = Get_Object_SqlServer<ItemModel.GetProduct>(cnx, Query);
                    // On failure the inherited Error, Mensaje and StatusCode, tagged
                    // TTypeError.SqlServer, are copied into Info together with the final query
                    // text.
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);
                    }

                    // This check runs whether or not IsOK was true. When Data is null it sets
                    // StatusCode, Mensaje and Error to NotFound, the not-found message and 1,
                    // replacing those three values even if InfoEstatus just filled them.
                    if (oReturn.Data is null)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.NotFound;
                        oReturn.Info.Mensaje = "No se encontraron datos con los valores suministrados";
                        oReturn.Info.Error = 1;
                    }
                }
                catch (Exception ex)
                {

                    // An exception with exactly this HResult is reported as 409 Conflict with a
                    // connection-error message and Error 2. Any other exception goes to
                    // InternalServerError.
                    if (ex.HResult == -2147467259)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.Conflict;
                        oReturn.Info.Mensaje = "Error de conexión";
                        oReturn.Info.Error = 2;
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex);
                    }
                }

                return oReturn;
            });

            // The Task was built with its constructor, so it stays cold until Start schedules it.
            // Without this call, a caller awaiting the returned task would wait forever.
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns a list of products for the same filters as GetItem. Index caps the result
        /// through the {LIMIT} placeholder and defaults to 50.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>> GetItemGeneral(string sKey, string id, int type, string boffice = "00000", string category = "", string name = "", int index = 50)
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>>(() =>
            {
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct> oReturn = new TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.GetProduct>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);
                    name = name.Replace(" ", "%");
                    // CheckTableImages is concatenated in front of the GetItem text, so both run
                    // as one script in that order.
                    string Query = string.Concat(
                                                 GarnoVio.SimplitPOS.Query.ImageQuery.CheckTableImages,
                                                 GarnoVio.SimplitPOS.Query.ItemQuery.GetItem);

                    Query = Query.Replace("{ID}", id);
                    Query = Query.Replace("{TYPE}", type.ToString());
                    Query = Query.Replace("{NAME}", name);
                    Query = Query.Replace("{CATEGORY}", category);
                    Query = Query.Replace("{BOFFICE}", boffice);

                    // Only a positive index is written into the query. With index 50 {LIMIT}
                    // becomes "50"; with 0 or -5 it becomes an empty string, as in GetItem.
                    if (index > 0)
                    {
                        Query = Query.Replace("{LIMIT}", index.ToString());
                    }
                    else
                    {
                        Query = Query.Replace("{LIMIT}", "");
                    }

                    // Unlike GetItem, no NotFound status is set here when nothing matches; only a
                    // failed query alters Info.
                    oReturn.Data = Get_List_SqlServer<ItemModel.GetProduct>(cnx, Query);
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.Conflict;
                        oReturn.Info.Mensaje = "Error de conexión";
                        oReturn.Info.Error = 2;
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex);
                    }
                }

                return oReturn;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns one item's billing detail, built from a multi-table result: item fields, its
        /// taxes and, for type 0, its parts.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>> GetItemDetail(string sKey, string boffice = "00000", string id = "", int type = 0, string idstorage = "", string client = "")
        {
            GeneralConfig Gconfig = new GeneralConfig();
            int puertores = Gconfig.GetPort();
            string codId = "CODID_PLACEHOLDER";
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling> oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>();
                try
                {
                    string Query = GarnoVio.SimplitPOS.Query.ItemQuery.GetItemDetail;
                    string cnx = TFuncSP.GetCnx(sKey);

                    Query = Query.Replace("{ID}", id);
                    Query = Query.Replace("{STORAGE}", idstorage);
                    Query = Query.Replace("{BOFFICE}", boffice);
                    Query = Query.Replace("{TYPE}", type.ToString());
                    // The codId value passes through TEncrypt before it is substituted into
                    // {CODID}; the query text receives only the encrypted form.
                    Query = Query.Replace("{CODID}", GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(codId));
                    Query = Query.Replace("{CLIENT}", client);
                    // The DataSet is read by position: table 0 holds the item, table 1 its taxes
                    // and table 2 its parts.
                    _ds = Get_DataSet_SqlServer(cnx, Query);
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);
                    }
                    else
                    {
                        // Tables are read only when IsOK is true; on failure Data stays unset and
                        // only Info is filled.
                        oReturn.Data = THelperJson.TDeserializeObjectOrDefault<ItemModel.ItemDetailBilling>(_ds.Tables[0], false);
                        oReturn.Data.tax = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.tax>(_ds.Tables[1]);
                        // The parts table is touched only when type is 0. For any other type, part
                        // keeps whatever the deserializer gave it.
                        if (type == 0)
                        {
                            oReturn.Data.part = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.Part>(_ds.Tables[2]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.Conflict;
                        oReturn.Info.Mensaje = "Error de conexión";
                        oReturn.Info.Error = 2;
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex);
                    }
                }

                return oReturn;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Same lookup as GetItemDetail, plus optional offers decoded from offer and an optional
        /// agreement looked up by idConv, both added onto the returned item.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>> GetItemDetailV2(string sKey, string boffice = "00000", string id = "", int type = 0, string idstorage = "", string client = "", int isfixed = 2, string offer = "", string idConv = "")
        {
            GeneralConfig Gconfig = new GeneralConfig();
            int puertores = Gconfig.GetPort();
            string codId = "CODID_PLACEHOLDER";
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling> oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemDetailBilling>();
                try
                {
                    string Query = GarnoVio.SimplitPOS.Query.ItemQuery.GetItemDetail;
                    string cnx = TFuncSP.GetCnx(sKey);

                    Query = Query.Replace("{ID}", id);
                    Query = Query.Replace("{STORAGE}", idstorage);
                    Query = Query.Replace("{BOFFICE}", boffice);
                    Query = Query.Replace("{TYPE}", type.ToString());
                    Query = Query.Replace("{CODID}", GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(codId));
                    Query = Query.Replace("{CLIENT}", client);
                    _ds = Get_DataSet_SqlServer(cnx, Query);
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);
                    }
                    else
                    {
                        oReturn.Data = THelperJson.TDeserializeObjectOrDefault<ItemModel.ItemDetailBilling>(_ds.Tables[0], false);
                        oReturn.Data.tax = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.tax>(_ds.Tables[1]);
                        if (type == 0)
                        {
                            oReturn.Data.part = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.Part>(_ds.Tables[2]);
                        }
                        // Offers are fetched only when offer is non-empty and either the item has
                        // isOff set to 1 or type is 3. With a non-empty offer, isOff 0 and type 3
                        // fetches offers; with isOff 0 and type 1 it skips them.
                        if (!THelperValidate.TIsNullOrEmpty(offer))
                        {
                            if (oReturn.Data.isOff == 1 || type == 3)
                            {
                                if (!THelperValidate.TIsNullOrEmpty(offer))
                                {
                                    // The item's categoryId from table 0 is passed along so the
                                    // offer query can match by category as well as by item id.
                                    oReturn.Data.offer = GetOffers(cnx, offer, id, oReturn.Data.categoryId);
                                }
                            }

                        }
                        // The agreement is loaded only when idConv is given; otherwise the
                        // agreement field keeps its deserialized value.
                        if (!THelperValidate.TIsNullOrEmpty(idConv))
                        {
                            oReturn.Data.agreement = GetAgreements(cnx, idConv, id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.Conflict;
                        oReturn.Info.Mensaje = "Error de conexión";
                        oReturn.Info.Error = 2;
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex);
                    }
                }

                return oReturn;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Decodes offer from Base64 into JSON, reads it as a list of OfferAvailables, then runs
        /// one offer query per entry's codOffer against connection string obd. Each entry that
        /// returns rows adds one Offert.
        /// </summary>
        public List<ItemModel.Offert> GetOffers(string obd, string offer, string item, string category)
        {
            var lsOffert = new List<ItemModel.Offert>();
            try
            {
                var offer2 = THelperBase64.TBase64DecodeOrDefault(offer);
                var offers = THelperJson.TDeserializeListObjectOrDefault<OfferAvailables>(offer2);
                var oOffert = new ItemModel.Offert();
                // Every offer runs its own query. Ten entries in the decoded list therefore mean
                // ten round trips to the database.
                THelperLinq.TForEach(offers, cb =>
                {
                    var query = GarnoVio.SimplitPOS.Query.ItemQuery.GetItemOfferV2;
                    query = query.Replace("{OFFER}", cb.codOffer);
                    query = query.Replace("{ID}", item);
                    query = query.Replace("{CATEGORY}", category);
                    var list = Get_List_SqlServer<ItemModel.OfferNoGroup>(obd, query);
                    // An offer code whose query returns no rows adds nothing to the result.
                    if (list.Count > 0)
                    {
                        // Rows are grouped by idIteOffer in the order the query returns them.
                        var listGroup = list.GroupBy(n => n.idIteOffer).ToList();
                        if (!THelperValidate.TIsNullOrEmpty(listGroup))
                        {
                            // The first row of the first group is read as the offer header.
                            var group = THelperJson.TDeserializeListObjectOrDefault<ItemModel.Offert_Internal>(listGroup[0])[0];
                            var group2 = THelperJson.TDeserializeListObjectOrDefault<ItemModel.IteOffert_Internal>(listGroup[1]);
                            // The header moves from Offert_Internal to Offert by serializing it to
                            // JSON and deserializing it again. Only properties whose JSON names
                            // match carry over.
                            oOffert = THelperJson.TDeserializeObjectOrDefault<ItemModel.Offert>(THelperJson.TSerializeObjectOrDefault(group));
                            oOffert.detail = THelperJson.TDeserializeListObjectOrDefault<ItemModel.IteOffert>(THelperJson.TSerializeObjectOrDefault(group2));
                            lsOffert.Add(oOffert);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // The rethrow keeps the original stack trace. In GetItemDetailV2 the exception
                // reaches that task's catch, which maps it to Conflict or InternalServerError.
                throw;
            }

            return lsOffert;
        }

        /// <summary>
        /// Loads one agreement for item under idConv. It returns an empty Agreement when the query
        /// yields no rows, and rethrows any exception to the caller.
        /// </summary>
        public ItemModel.Agreement GetAgreements(string obd, string idConv, string item)
        {
            var oAgreement = new ItemModel.Agreement();
            try
            {
                var query = GarnoVio.SimplitPOS.Query.ItemQuery.GetItemConv;
                query = query.Replace("{IDCONV}", idConv);
                query = query.Replace("{ID}", item);
                var list = Get_List_SqlServer<ItemModel.AgreementNoGroup>(obd, query);
                if (list.Count > 0)
                {
                    // Rows are grouped by agreement id. The first row of the first group becomes
                    // the header through the same JSON round trip used for offers.
                    var listGroup = list.GroupBy(n => n.id).ToList();
                    if (!THelperValidate.TIsNull(listGroup))
                    {
                        var agreement = THelperJson.TDeserializeListObjectOrDefault<ItemModel.Agreement_Internal>(listGroup[0])[0];
                        oAgreement = THelperJson.TDeserializeObjectOrDefault<ItemModel.Agreement>(THelperJson.TSerializeObjectOrDefault(agreement));
                        var agreement2 = list.GroupBy(n => n.idIte).ToList();
                        if (!THelperValidate.TIsNull(agreement2))
                        {
                            var detailAgreement = THelperJson.TDeserializeListObjectOrDefault<ItemModel.AgreementDetail_Internal>(listGroup[0]);
                            // Detail rows move from AgreementDetail_Internal to AgreementDetail by
                            // serializing to JSON and deserializing, so only properties with
                            // matching JSON names survive.
                            oAgreement.detail = THelperJson.TDeserializeListObjectOrDefault<ItemModel.AgreementDetail>(THelperJson.TSerializeObjectOrDefault(detailAgreement));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The rethrow keeps the stack trace, and GetItemDetailV2's catch turns the
                // exception into a status.
                throw;
            }

            return oAgreement;
        }

        /// <summary>
        /// Returns the items of a category available for a branch office and storage. Each item
        /// carries the tax rows and part rows that belong to it.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemCategory>> GetItemBilling(string sKey, string boffice = "00000", string category = "", string idstorage = "")
        {
            GeneralConfig Gconfig = new GeneralConfig();
            int puertores = Gconfig.GetPort();
            string codId = "CODID_PLACEHOLDER";
            Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemCategory>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemCategory>>(() =>
            {
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemCategory> oReturn = new TListGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemCategory>();
                try
                {
                    string Query = GarnoVio.SimplitPOS.Query.ItemQuery.GetItemtBilling;
                    string cnx = TFuncSP.GetCnx(sKey);

                    Query = Query.Replace("{CATEGORY}", category);
                    Query = Query.Replace("{STORAGE}", idstorage);
                    Query = Query.Replace("{BOFFICE}", boffice);
                    Query = Query.Replace("{CODID}", GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(codId));
                    // The same query text runs twice. The DataSet keeps all tables for the
                    // matching below, and the typed list only decides whether anything was found.
                    _ds = Get_DataSet_SqlServer(cnx, Query);
                    oReturn.Data = Get_List_SqlServer<ItemModel.ItemCategory>(cnx, Query);
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);

                    }
                    else
                    {
                        // An empty first result is reported as NotFound with Error 2 and the
                        // control-not-active message instead of an empty success.
                        if (oReturn.Data.Count > 0)
                        {
                            List<ItemModel.tax> ls2 = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.tax>(_ds.Tables[1]);
                            List<ItemModel.Part> ls3 = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.Part>(_ds.Tables[2]);

                            // The list is rebuilt from table 0 of the DataSet, so the items that
                            // get enriched are the ones sitting beside the tax and part tables.
                            oReturn.Data = GarnoVio.Package.THelperConvert.TDataTableToListOrDefault<ItemModel.ItemCategory>(_ds.Tables[0]);
                            // Each item gets only its own rows. An item with id "A1" receives the
                            // tax rows whose iditem is "A1" and the part rows whose codProd is
                            // "A1". An empty tax or part table leaves that field untouched.
                            THelperLinq.TForEach(oReturn.Data, cb =>
                            {
                                if (!THelperValidate.TIsNullOrEmpty(ls2))
                                {
                                    cb.tax = ls2.Where(n => n.iditem == cb.id).ToList();
                                }

                                if (!THelperValidate.TIsNullOrEmpty(ls3))
                                {
                                    cb.part = ls3.Where(n => n.codProd == cb.id).ToList();
                                }
                            });

                            foreach (ItemModel.ItemCategory oItem in oReturn.Data)
                            {
                                oItem.tax = ls2.Where(n => n.iditem == oItem.id).ToList();
                            }
                        }
                        else
                        {
                            oReturn.Info.StatusCode = HttpStatusCode.NotFound;
                            oReturn.Info.Mensaje = "El control no esta activo para la oficina como para el almacen";
                            oReturn.Info.Error = 2;
                        }
                    }
                }
                catch (Exception _Exception)
                {
                    // Unlike the other query methods, every exception here becomes
                    // InternalServerError; no HResult is singled out as a connection error.
                    oReturn.Info.InternalServerError(_Exception);
                }

                return oReturn;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Computes tax data for one item from id, a price passed as text and an integer quantity.
        /// The value substituted for {TYPE} is chosen from type.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemTax>> GetItemTax(string sKey, string id = "", string price = "", int qty = 0, int type = 0)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemTax>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemTax>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemTax> oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, ItemModel.ItemTax>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    // CheckTableImages runs in front of the GetItemTax text, as in GetItemGeneral.
                    string Query = string.Concat(
                                                 GarnoVio.SimplitPOS.Query.ImageQuery.CheckTableImages,
                                                 GarnoVio.SimplitPOS.Query.ItemQuery.GetItemTax);

                    Query = Query.Replace("{ID}", id);
                    // price goes into the query exactly as the caller wrote it; no parsing or
                    // formatting happens here.
                    Query = Query.Replace("{PRICE}", price);
                    Query = Query.Replace("{QTY}", qty.ToString());

                    // Only type 1 selects "item". Any other value, including the default 0,
                    // selects "pricebrand".
                    if (type == 1)
                        Query = Query.Replace("{TYPE}", "item");
                    else
                        Query = Query.Replace("{TYPE}", "pricebrand");


                    TFuncSP.SetConexDB();
                    oReturn.Data = Get_Object_SqlServer<ItemModel.ItemTax>(cnx, Query);
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, GarnoVio.Package.TTypeError.SqlServer, Query);
                    }

                    // As in GetItem, a null object yields NotFound with Error 1 even after a
                    // failed query.
                    if (oReturn.Data is null)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.NotFound;
                        oReturn.Info.Mensaje = "No se encontraron datos con los valores suministrados";
                        oReturn.Info.Error = 1;
                    }
                }
                catch (Exception ex)
                {

                    if (ex.HResult == -2147467259)
                    {
                        oReturn.Info.StatusCode = HttpStatusCode.Conflict;
                        oReturn.Info.Mensaje = "Error de conexión";
                        oReturn.Info.Error = 2;
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex);
                    }
                }

                return oReturn;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the first IPv4 (InterNetwork) address in the order DNS lists this host's
        /// addresses, skipping IPv6 entries. If the host has no IPv4 address, it throws.
        /// </summary>
        private static string GetLocalIPv4()
        {
            System.Net.IPHostEntry host;
            host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            throw new Exception("Local IP Address Not Found!");
        }
        #endregion

        ~ItemDAL()
        {
        }
    }
}
