/*
 * Builds the rows and SQL that record a point-of-sale sale, in three steps. One builds an UPDATE
 * for a card-terminal transaction from a sale's client and document data. Another turns sale
 * details and payments into item, serial and payment rows and bulk-copies them through the
 * supplied key DAL. A third checks whether a sale document already exists. The shared pattern is a
 * query template from a query class whose placeholders are replaced with escaped values, then run
 * through the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Project.BLL;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using System.Data.SqlClient;
using GarnoVio.Package.SQLite;
using GarnoVio.Package;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        // Reads a query through the base class.
        private System.Data.DataSet TExecuteDataSet(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla) => Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);

        #region Internal Method
        /// <summary>
        /// Arma la consulta de actualización de la transacción SITEF con los datos de la venta
        /// </summary>
        /// <returns></returns>
        internal string TSaFactToSitef(GarnoVio.SimplitPOS.Model.SalesModel.Sales sales, string transactId, TblSitefData sitefData)
        {
            // Accumulator that the delegate below appends to; since the delegate runs once, the
            // result is a single pipe character followed by one filled-in UPDATE statement.
            string queryUpdate = string.Empty;

            Action<TblSitefData> salesSitefModelStructure = delegate (TblSitefData sitefRow)
            {
                // The stored JSON of the transaction row is deserialized so its fiscal code can be
                // reused; the sale's client, branch, document number, type and id3 overwrite the
                // matching fields before the template is filled.
                SitefModelHistTransactV2 aux_jsonSitef = THelperJson.TDeserializeObjectOrDefault<SitefModelHistTransactV2>(sitefRow.JsonSitef);

                aux_jsonSitef.Cliente = sales.clientName;
                aux_jsonSitef.CodClie = sales.clientId;
                aux_jsonSitef.CodSucu = sales.bOffice;
                aux_jsonSitef.NumeroD = sales.numberD;
                aux_jsonSitef.TipoFact = sales.salesType;
                // The status always becomes the SenttoSitef value of TE_TransactResult, whatever
                // the stored JSON held.
                aux_jsonSitef.Estatus = (int)TE_TransactResult.SenttoSitef;
                aux_jsonSitef.ID3 = sales.id3;

                string insertTranSitef = SitefQuery.UpdateTranTaspSitef;
                // Every text value goes through TEscapeSql before replacing its placeholder; only
                // the integer status is inserted unescaped.
                insertTranSitef = insertTranSitef.Replace("_cfiscal", TEscapeSql(aux_jsonSitef.CFiscal));
                insertTranSitef = insertTranSitef.Replace("_codclie", TEscapeSql(aux_jsonSitef.CodClie));
                insertTranSitef = insertTranSitef.Replace("_cliente", TEscapeSql(aux_jsonSitef.Cliente));
                insertTranSitef = insertTranSitef.Replace("_id3", TEscapeSql(aux_jsonSitef.ID3));
                insertTranSitef = insertTranSitef.Replace("_estatus", aux_jsonSitef.Estatus.ToString());
                insertTranSitef = insertTranSitef.Replace("_codSucu", TEscapeSql(aux_jsonSitef.CodSucu));
                insertTranSitef = insertTranSitef.Replace("_transactID", TEscapeSql(transactId));
                insertTranSitef = insertTranSitef.Replace("_tipoFact", TEscapeSql(aux_jsonSitef.TipoFact));
                queryUpdate += "|" + insertTranSitef;
            };

            salesSitefModelStructure(sitefData);

            return queryUpdate;
        }

        /// <summary>
        /// Fills three lists from the sale in a set order and then bulk-copies them through PKDal:
        /// item rows, serial rows, then payment rows.
        /// </summary>
        internal void TInsertSafact(GarnoVio.SimplitPOS.Model.SalesModel.Sales sales, GarnoVio.Spooler.DTO.SAFACT safact, List<SalesDetail> salesDetails, List<GarnoVio.SimplitPOS.Model.SalesModel.DetItPag> itPags, GarnoVio.Spooler.DTO.TConf conf, GarnoVio.Project.DAL.TPKDal PKDal)
        {
            List<GarnoVio.Spooler.DTO.SAITEMFAC> siTEmfac = new List<GarnoVio.Spooler.DTO.SAITEMFAC>();
            List<GarnoVio.Spooler.DTO.SASEPRFAC> listSASEPRFAC = new List<GarnoVio.Spooler.DTO.SASEPRFAC>();
            List<GarnoVio.Spooler.DTO.SAIPAVTA> listSaIpaVta = new List<GarnoVio.Spooler.DTO.SAIPAVTA>();

            GarnoVio.Spooler.DTO.SAITEMFAC referencia;
            GarnoVio.Spooler.DTO.SASEPRFAC oSEPRFAC;
            GarnoVio.Spooler.DTO.SAIPAVTA saipavta;
            // Running line counter shared by the item delegate and, through NroLinea, by the
            // serial rows of that item; for three details the items get consecutive numbers in
            // list order.
            int CantLinea = 0;
            Action<SalesDetail> saitemfacStructure = delegate (SalesDetail detail)
            {
                referencia = new GarnoVio.Spooler.DTO.SAITEMFAC();

                CantLinea += Instance.INTEGER_ONE;
                referencia.NroLinea = CantLinea;
                referencia.EsServ = detail.isServ;
                referencia.CodItem = detail.itemId;
                referencia.Descrip1 = detail.itemName;               
                referencia.Cantidad = detail.qty;                   
                referencia.Precio = detail.price;
                referencia.PriceO = detail.priceO; //Precio original de los items                   
                referencia.Descto = detail.discount;
                referencia.TotalItem = detail.amount;               
                referencia.Descrip2 = detail.descrip2 ?? "";
                referencia.Descrip3 = detail.descrip3 ?? "";
                referencia.EsExento = detail.isExempt;
                referencia.NroLote = detail.lotNumber;
                referencia.DEsSeri = detail.isSeri;
                referencia.Numerod = sales.numberD;
                referencia.TipoFac = sales.salesType;

                // Non-exempt items take amount, tax code and type from the first entry of itemTax;
                // if that access throws, for example on an empty or missing list, the code falls
                // back to an empty tax code and type 3 and leaves MtoTax unset.
                if (detail.isExempt == 0)
                {
                    try
                    {
                        referencia.MtoTax = detail.itemTax[0].taxAmount;        
                        referencia.CodTaxs = detail.itemTax[0].taxsId;  
                        referencia.TipoIVA = detail.itemTax[0].taxType;     
                    }
                    catch
                    {
                        referencia.CodTaxs = "";
                        referencia.TipoIVA = 3;                   
                    }
                }
                else
                {
                    // Exempt items get the same fallback values as a failed tax lookup.
                    referencia.CodTaxs = "";
                    referencia.TipoIVA = 3;
                }

                referencia.Refere = detail.refere ?? "Sin Referencia...";
                referencia.PuestoI = detail.iSpot;
                siTEmfac.Add(referencia);

                // Serial rows are made only for items flagged as serialized, one per string in
                // detSeri, each tied to the item's line number. The document number and type come
                // from safact, not from sales.
                if (detail.isSeri == Convert.ToInt32(TFactory.YesOrNo.SI))
                {
                    Action<string> addSerialRow = delegate (string serial)
                    {
                        oSEPRFAC = new GarnoVio.Spooler.DTO.SASEPRFAC();
                        oSEPRFAC.CodItem = detail.itemId;
                        oSEPRFAC.NroLinea = referencia.NroLinea;
                        oSEPRFAC.CodUbic = detail.storageId;
                        oSEPRFAC.NroSerial = serial;
                        oSEPRFAC.NumeroD = safact.NumeroD;
                        oSEPRFAC.TipoFac = safact.TipoFac;
                        listSASEPRFAC.Add(oSEPRFAC);
                    };

                    THelperLinq.TForEach(detail.detSeri, addSerialRow);
                }
            };

            // Builds one payment row per payment entry; NroPag starts at 0 and is resolved later
            // against the configuration.
            Action<GarnoVio.SimplitPOS.Model.SalesModel.DetItPag> pagoAux = delegate (GarnoVio.SimplitPOS.Model.SalesModel.DetItPag itPag)
            {
                saipavta = new GarnoVio.Spooler.DTO.SAIPAVTA();
                saipavta.Monto = itPag.amount;
                saipavta.CodPago = itPag.id;
                saipavta.NroPag = 0;
                saipavta.CodTaxs = itPag.codTaxs;
                // isCash is true only when the payment code, upper-cased, equals "000001".
                saipavta.isCash = itPag.id.ToString().ToUpper() == "000001" ? true : false;
                listSaIpaVta.Add(saipavta);
            };

            // Looks up the first active configured payment whose CodIP matches the row's payment
            // code. If none matches, indexing the empty result throws and the catch zeroes Nro.
            Action<GarnoVio.Spooler.DTO.SAIPAVTA> nroPagStructure = delegate (GarnoVio.Spooler.DTO.SAIPAVTA itPagVta)
            {
                GarnoVio.Spooler.DTO.iPagT itPagT = new GarnoVio.Spooler.DTO.iPagT();
                try
                {
                    itPagT = THelperLinq.TToList(THelperLinq.TWhereIf(conf.iPag.liPag, f => f.CodIP == itPagVta.CodPago && f.Active))[0];
                    itPagVta.NroPag = itPagT.Nro;
                    itPagVta.DescripPag = itPagT.Descrip;
                }
                catch
                {
                    itPagT.Nro = 0;
                }

                // Final rule: NroPag is the configured Nro only when it is positive and the entry
                // is active, otherwise 1. A match with Nro 4 gives 4; no match or Nro 0 gives 1.
                itPagVta.NroPag = itPagT.Nro <= 0 ? 1 : (!itPagT.Active ? 1 : itPagT.Nro);
            };

            // The payment rows must exist before their numbers are resolved, so the payment loop
            // runs before the NroPag loop.
            THelperLinq.TForEach(salesDetails, saitemfacStructure);
            THelperLinq.TForEach(itPags, pagoAux);
            THelperLinq.TForEach(listSaIpaVta, nroPagStructure);

            // Inserts run in the order items, serials, payments, each list mapped to its DTO type;
            // empty lists are still passed.
            localSetting.Sp.PKDal.TSqlBulkCopy_Execute(PKDal, siTEmfac, typeof(GarnoVio.Spooler.DTO.SAITEMFAC));
            localSetting.Sp.PKDal.TSqlBulkCopy_Execute(PKDal, listSASEPRFAC, typeof(GarnoVio.Spooler.DTO.SASEPRFAC));
            localSetting.Sp.PKDal.TSqlBulkCopy_Execute(PKDal, listSaIpaVta, typeof(GarnoVio.Spooler.DTO.SAIPAVTA));
        }

        /// <summary>
        /// Verifica si el documento ya existe en SAFACT
        /// </summary>
        /// <returns></returns>
        internal TInfoEstatus_DTO TExistSafact(string cnxName, string numeroD, string tipoFac, string codSucu, int periodo)
        {
            TInfoEstatus_DTO infoEstatus = new TInfoEstatus_DTO();

            // Resolves the connection string from the connection name, then fills the existence
            // query with the document number, type and branch (escaped) and the period (as a plain
            // integer).
            string cnx = TFuncSP.GetCnx(cnxName);
            string query = SalesQuery.ExistSafact;
            query = query.Replace("_param1", TEscapeSql(numeroD));
            query = query.Replace("_param2", TEscapeSql(tipoFac));
            query = query.Replace("_param3", TEscapeSql(codSucu));
            query = query.Replace("_param4", periodo.ToString());

            // The first-table check is turned off here, so the result is judged only by the row
            // count below.
            DataSet Ds = TExecuteDataSet(cnx, query, false, false);

            // Any row means the document exists and the status is marked OK; no rows gives a
            // NotFound status with Warning severity and empty messages.
            if (Ds.Tables[0].Rows.Count > 0)
            {
                infoEstatus.OK();
            }
            else
            {
                infoEstatus.NotFound(0, "", TTypeError.Warning, "");
            }

            return infoEstatus;
        }

        #endregion
    }
}
