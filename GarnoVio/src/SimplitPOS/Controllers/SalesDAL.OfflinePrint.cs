/*
 * Turns point-of-sale data into ERP records and print jobs, reading local SQLite journal tables
 * through TDBMSQLite and reaching the ERP database through connection strings from
 * TFuncSP.GetCnx(sKey). Save_Sitef copies Sitef rows that match a lot or document number into
 * insert statements and runs them as one batch. PrintOffline maps a sale onto an SAFACT invoice
 * with its item, serial and payment lines, then hands it with the print configuration to
 * TPublic.Print. ExistFact checks the local journal first and falls back to a stored procedure to
 * tell whether a document already exists. InitCom writes a COM port name and number into
 * config/config.ini beside the running executable. Save_Sitef and PrintOffline turn exceptions
 * into an error status, InitCom rethrows them, and exceptions inside ExistFact fault its task.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;

using GarnoVio.Package.DTO;

using GarnoVio.PerSimplitPos.Model;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;

//Para sobrescribir en guardar Json
using Newtonsoft.Json;

//Para guardar en la carpeta spooler
using GarnoVio.Spooler.DTO;


//Usar interfaces
using GarnoVio.Spooler;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using MySqlConnector;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Proceso para guardar tabla sitef
        /// </summary>
        /// <param name="sKey">Clave de acceso a saint</param>
        /// <param name="oDto">Dto a guardar</param>
        /// <param name="lang">Idioma al recibir la respuesta</param>
        /// <returns></returns>
        public TInfoEstatus_DTO Save_Sitef(string sKey, string lot, string numeroD, SalesModel.Sales oDto, string lang = "ES")
        {
            // Stays a default status when no row matches, since OK or an error is only set once
            // some SQL has been built.
            TInfoEstatus_DTO rInfo = new TInfoEstatus_DTO();

            try
            {

                // Reads journal rows whose DateDelete equals new DateTime() as text, newest Id
                // first; the (Licencia._iFel != 0) argument is false here because that constant is
                // 0.
                List<TblSitefData> ListSiftef = new TDBMSQLite().GetList<TblSitefData>(TFuncSP._sBD, (Licencia._iFel != 0), $"Where DateDelete == '{new DateTime()}' Order By Id Desc");

                string sConn = TFuncSP.GetCnx(sKey);
                string sSql = "";

                // Keeps rows whose LotOrNum equals either the lot or the document number, so one
                // call gathers rows stored under either key.
                ListSiftef.TWhereIf(t => t.LotOrNum == lot || t.LotOrNum == numeroD).TForEach(oData =>
                        {
                            // Builds a fresh record instead of reusing the journal row, blanking
                            // Dispos and stamping TFuncSP._sCaja as CodCaja.
                            TblSitefData oSitefData = new TblSitefData();

                            oSitefData.Dispos = "";
                            oSitefData.Descrip = oData.Descrip;
                            oSitefData.CodSucu = oData.CodSucu;
                            oSitefData.CodUsua = oData.CodUsua;
                            oSitefData.Total = oData.Total;
                            oSitefData.Banco = oData.Banco;
                            oSitefData.Lote = oData.Lote;
                            oSitefData.CodVend = oData.CodVend;
                            oSitefData.Serial = oData.Serial;
                            oSitefData.Num_Cheque = oData.Num_Cheque;
                            oSitefData.Numero = oData.Numero;
                            oSitefData.Terminal = oData.Terminal;
                            oSitefData.Estacion = oData.Estacion;
                            oSitefData.Star = oData.Star;
                            oSitefData.id3 = oData.id3;
                            oSitefData.CodCaja =  TFuncSP._sCaja;

                            List<Sitef_Monto> oMonto = new List<Sitef_Monto>();

                            // Each entry of the DataJson list yields one Sitef_Monto carrying that
                            // entry's CodigoWeb as FormaPago but the row's own Monto, so a row
                            // whose JSON holds two entries produces two amount lines of the same
                            // value.
                            oData.DataJson.TDeserializeObjectOrDefault<SitefDataJson>().TForEach(oJson =>
                            {
                                Sitef_Monto oSitefMonto = new Sitef_Monto();
                                oSitefMonto.Monto = oData.Monto;
                                oSitefMonto.FormaPago = oJson.CodigoWeb;
                                oMonto.Add(oSitefMonto);
                            });

                            oSitefData.Sitef_Montos = oMonto;
                            
                            // Appends the header insert, a '|' separator, the amount inserts and a
                            // space, so two rows give header|amounts header|amounts, and
                            // Tran_Exec_SqlServer receives the whole text at once.
                            sSql += $"{oSitefData.AsSqlInsert("Sitef_Data")}{"|"}{oSitefData.Sitef_Montos.AsSqlInsert("Sitef_Monto")} ";

                            oData.IsActive = false;
                        });

                        // An empty batch skips the database call, leaving the default status.
                        if (!sSql.TIsNullOrEmpty())
                        {
                        Tran_Exec_SqlServer(sConn, sSql);
                            // The outcome depends on IsOK right after the batch runs: a success
                            // message, or otherwise a creation error.
                            if (IsOK)
                                rInfo.OK(Message.RegisterSucces(lang));
                            else
                                rInfo.InternalServerError(Message.ErrorInCreate(lang), TTypeError.InternalServerError);
                        }


            }
            catch (Exception ex)
            {
                // Any failure ends as the same creation error; the exception text is not passed
                // on.
                rInfo.InternalServerError(Message.ErrorInCreate(lang), TTypeError.InternalServerError);
            }

            return rInfo;
        }


        public TInfoEstatus_DTO InitCom(string com)
        {
            TInfoEstatus_DTO rInfo = new TInfoEstatus_DTO();

            // Uppercasing happens outside the try, so a null port name throws before any file is
            // touched.
            string sServerCode = com.ToUpper();

            try
            {

                // config/config.ini is resolved against the folder of the running executable
                // rather than the working directory.
                string exePath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                string directoryPath = Path.GetDirectoryName(exePath);

                TIni _TIni = new TIni(Path.Combine(directoryPath, "config", "config.ini"));
                _TIni.WriteIni("Nombre", "BASEDATO", sServerCode);
                // The port number is the name with COM removed, e.g. com3 gives COM3 and 3; a name
                // without COM is written unchanged to both keys.
                _TIni.WriteIni("Port", "BASEDATO", sServerCode.Replace("COM", ""));
            }
            catch (Exception)
            {

                // Errors reach the caller unchanged; on success the returned status is a default
                // one with nothing set.
                throw;
            }

            return rInfo;
        }
        /// <summary>
        /// Proceso para imprimir una factura a partir de la venta
        /// </summary>
        /// <param name="simplitSale"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public TInfoEstatus_DTO PrintOffline(SalesModel.Sales simplitSale, string sKey)
        {
            TInfoEstatus_DTO rInfo = new TInfoEstatus_DTO();


            SAFACT oFact = new SAFACT();
            SAITEMFAC oItem = new SAITEMFAC();
            SASEPRFAC oSerie = new SASEPRFAC();
            List<SASEPRFAC> ListSerie = new List<SASEPRFAC>();
            SAIPAVTA oTaxes = new SAIPAVTA();
            PrintJson oPrint = new PrintJson();
            List<SAITEMFAC> ListItem = new List<SAITEMFAC>();
            List<SAIPAVTA> ListTaxes = new List<SAIPAVTA>();

            // Fixed at 1, it becomes ConteoPedido for every item.
            int iUnidMin = 1;


            string spupType = $"";


            try
            {
                TIDBMSQLite oDb = new TDBMSQLite();
                // Loads the spooler configuration rows whose Codigo matches spupType.
                List<TblConfigSpooler> Dt = oDb.GetList<TblConfigSpooler>(TFuncSP._sBD, (Licencia._iFel != 0), $"Where Codigo == '{spupType}'");

                // Only a clean read proceeds; Dt[0] assumes at least one row, and an empty list
                // throws into the general catch.
                if (oDb.Error == 0)
                {
                    //Plantilla de trabajado de impresión
                    TConf oConf = Dt[0].JsonConfig.TDeserializeObjectOrDefault<TConf>();

                    //Documento con punto de venta
                    oFact.NumeroD = simplitSale.numberD;
                    oFact.CodSucu = simplitSale.bOffice;
                    oFact.TipoFac = simplitSale.salesType;
                    oFact.CodUsua = simplitSale.userId;
                    oFact.Descrip = simplitSale.clientName;
                    oFact.ID3 = simplitSale.id3;
                    oFact.CodVend = simplitSale.sellerId;
                    oFact.Monto = simplitSale.amount;
                    oFact.MtoTotal = simplitSale.totalAmount;
                    // The printed cash amount includes the cash back, e.g. cancelE 100 and
                    // cashBack 20 give CancelE 120.
                    oFact.CancelE = simplitSale.cancelE + simplitSale.cashBack;
                    oFact.CancelT = simplitSale.cancelT;
                    oFact.Contado = simplitSale.counted;
                    oFact.Credito = simplitSale.credit;
                    oFact.TExento = simplitSale.exempt;
                    // Both discount fields are added into one.
                    oFact.Descuentos = simplitSale.discount1 + simplitSale.discount2;

                    //Datos defaults para impresión
                    oFact.CodSucu = simplitSale.bOffice;
                    // The taxable amounts of all tax entries with typeCurrency 1 are added; zero
                    // entries give an IGTF amount of 0.
                    oFact.IGTFAmount = simplitSale.saleTax.Where(t => t.typeCurrency == 1).Count() > 0 ? simplitSale.saleTax.Where(t => t.typeCurrency == 1).Sum(t => t.taxable) : 0;
                    // TipoFac "0" prints as a control document, and any other type as a cash sale.
                    if (oFact.TipoFac == "0")
                        oFact.Tipo = "Control";
                    else
                        oFact.Tipo = "Venta de Caja";

                    // Type "1" also carries the referenced invoice number, order number and date
                    // in DevDet.
                    if (oFact.TipoFac == "1")
                    {
                        Devol oDev = new Devol();
                        oDev.NumeroF = simplitSale.numF;
                        oDev.NumeroP = simplitSale.numP;
                        oDev.Fecha = simplitSale.dateE;
                        oFact.DevDet = oDev;
                    }

                    // Fields the sale does not provide are filled with blanks and zeros, NroUnico
                    // is set to -1, and TGravable takes the sale amount.
                    oFact.FechaE = DateTime.Now;
                    oFact.Direc1 = "";
                    oFact.Direc2 = "";
                    oFact.Telef = "";
                    oFact.CancelC = 0;
                    oFact.CancelI = 0;
                    oFact.CancelA = 0;
                    oFact.NroUnico = -1;
                    oFact.NumeroR = "";
                    oFact.DescripExt = "";
                    oFact.TGravable = simplitSale.amount;
                    oFact.RetenIVA = 0;
                    oFact.Notas1 = "";
                    oFact.Notas2 = "";
                    oFact.Notas3 = "";
                    oFact.DescVend = "";


                    //Items
                    simplitSale.saleDetail.TForEach(oDetail => 
                                                    {
                        // dRate starts at 1 and only changes when TasaIva is positive.
                        decimal dRate = 1;
                        decimal dMontoNeto = 0;

                        int iCantidad = oDetail.quantity;
                        int iFractions = iUnidMin;

                        SAITEMFAC oSaItem = new SAITEMFAC();

                        oSaItem.CodProd = oDetail.itemCode;
                        oSaItem.Descrip = oDetail.itemDescrip;
                        oSaItem.Mont_Bruto = oDetail.amount;
                        oSaItem.MtoTax = oDetail.taxAmount;
                        // Each item is sent as one ordered unit, with the real quantity in
                        // CantUnidVenta and iUnidMin in ConteoPedido.
                        oSaItem.Cant_Ped = 1;
                        oSaItem.SerialP = "";
                        oSaItem.DescuentoP = 0;
                        oSaItem.Precio = oDetail.amount;
                        oSaItem.Monto = oDetail.amount;
                        oSaItem.Mont_Neto = oDetail.neto;
                        oSaItem.PrecioAnt = oDetail.amount;
                        oSaItem.Cancel = 0;
                        oSaItem.Costo = 0;
                        oSaItem.Categoria = "";
                        oSaItem.TipoI = "";
                        oSaItem.SubTipo = "";
                        oSaItem.Cod_Prv = "";
                        oSaItem.Exento = oDetail.exento;
                        oSaItem.Modelo = "";
                        oSaItem.Origen = "";
                        oSaItem.Acondicionam = "SaintONE";
                        oSaItem.Tama = 1;
                        oSaItem.ExportadoWMS = 0;
                        oSaItem.Barra = oDetail.itemBarra;
                        oSaItem.Reten1 = 0;
                        oSaItem.Fecha = DateTime.Now;
                        oSaItem.Hora = DateTime.Now.ToString("HH:mm");
                        oSaItem.MontoRef = oDetail.amount;
                        oSaItem.TGravable = oDetail.amount;
                        oSaItem.RetenIVA = 0;
                        oSaItem.PrecioD = oDetail.amount;
                        oSaItem.PrecioUSD = 0;
                        oSaItem.CancelUSD = 0;


                        oSaItem.Ubica = "";
                        oSaItem.Comision1 = 0;
                        oSaItem.Costo_Actual = 0;
                        oSaItem.CostoPro = 0;
                        oSaItem.TasaIva = 0;
                        oSaItem.Dcto = 0;
                        oSaItem.MontoPVP = 0;
                        oSaItem.MontoLista = 0;
                        oSaItem.CostoPromRef = 0;
                        oSaItem.ConteoPedido = iFractions;
                        oSaItem.CantUnidVenta = iCantidad;
                        oSaItem.NoUsadoenPrint = 0;

                        if (oSaItem.TasaIva > 0)
                            dRate = oSaItem.TasaIva;

                        oSaItem.TasaIva = dRate;
                        oSaItem.MontIva = oDetail.taxAmount;

                        dMontoNeto = oDetail.neto;
                        oSaItem.Mont_Neto = dMontoNeto;

                        ListItem.Add(oSaItem);


                        //Aqui preparo los seriales
                        if (oDetail.bc3 != null && oDetail.bc3.Trim() != "")
                        {
                            // A serial is recorded only when bc3 holds non-blank text; it is tied
                            // to its item by CodProd and NroUnico.
                            SASEPRFAC oSerial = new SASEPRFAC();
                            oSerial.CodProd = oSaItem.CodProd;
                            oSerial.NroUnico = oSaItem.NroUnico;
                            oSerial.Serial = oDetail.bc3;

                            ListSerie.Add(oSerial);
                        }


                    });


                    // Each payment in detItPag becomes one SAIPAVTA line under the invoice's
                    // Transac and TFuncSP._sCaja; vueltoType 1 marks it as change.
                    simplitSale.detItPag.TForEach(t =>
                    {
                        SAIPAVTA oSaipavta = new SAIPAVTA();
                        oSaipavta.Transac = oFact.Transac;
                        oSaipavta.CodPago = t.codeFormPayment;
                        oSaipavta.Descrip = t.descripFormPayment;
                        oSaipavta.Monto = t.amount;
                        oSaipavta.Discrimina = t.detPayment;
                        oSaipavta.Referencia = t.refPayment;
                        oSaipavta.IDBanco = t.bankId;
                        oSaipavta.Vuelto = t.vueltoType == 1 ? true : false;
                        oSaipavta.CodCaja = TFuncSP._sCaja;

                        ListTaxes.Add(oSaipavta);
                    });

                    // The three lists are attached after both loops, so the invoice carries every
                    // item, serial and payment line.
                    oFact.ITEMFAC = ListItem;
                    oFact.SERIALES = ListSerie;
                    oFact.IPAVTA = ListTaxes;
                    

                    // When CancelT is positive, every payment line first copies Monto into
                    // MontoEquivalente; unless the configured Fabricante is SAINT SERVER, Monto is
                    // then zeroed, e.g. a line of 50 ends with MontoEquivalente 50 and Monto 0.
                    if (oFact.CancelT > 0)
                    {
                        ListTaxes.ToList().TForEach(oss => oss.MontoEquivalente = oss.Monto);
                        if (oConf.Fabricante.ToString() != "SAINT SERVER")
                            ListTaxes.ToList().TForEach(oss => oss.Monto = 0);
                    }


                    oPrint.Fact = oFact;
                    oPrint.Config = oConf;
                    oPrint.Conex_SAINT = "";



                    using (TPublic oTPublic = new TPublic())
                    {
                        // The job counts as offline when isOffline is non-zero or isSync is 0;
                        // only isOffline 0 with a non-zero isSync sends it as online.
                        oTPublic.IsOffline = (simplitSale.isOffline != 0 ? true : (simplitSale.isSync == 0 ? true : false));
                        // Print receives the sale's uniqueSpId and key along with the invoice and
                        // configuration; TPublic is disposed when the block ends.
                        rInfo = oTPublic.Print(simplitSale.uniqueSpId, sKey, oPrint);

                        if (rInfo.IsOK)
                        {

                            // On success the printed number NumeroF is returned both inside the
                            // message and on its own in MensajeDev.
                            rInfo.Mensaje = "Factura " + oTPublic.NumeroF + " generada de forma exitosa";
                            rInfo.MensajeDev = oTPublic.NumeroF;
                            rInfo.Error = 0;
                        }
                        else
                        {
                            // On failure, the Mensaje and MensajeDev set by Print are joined by
                            // '-' and kept as the reason in the detail.
                            rInfo.InternalServerError("Error al generar factura", $"Motivo: {rInfo.Mensaje}{"-"}{rInfo.MensajeDev}");
                        }
                    }
                }
                else
                {
                    // A failed configuration read passes the database error through, except that a
                    // message containing UV095000123 is replaced by a 404 warning asking for a
                    // fiscal or document printer.
                    rInfo.Error = oDb.Error;
                    rInfo.Mensaje = oDb.Mensaje;
                    if (oDb.Mensaje.Contains("UV095000123"))
                    {
                        rInfo.Error = 404;
                        rInfo.Mensaje = "Advertencia: No se encontró configuración de impresión. Por favor configure una impresora fiscal o documental";
                    }
                }

            }
            catch (Exception)
            {
                // Any exception while building or printing, such as an empty configuration list,
                // yields this one generic error.
                rInfo.InternalServerError("Error: No se pudo encontrar convestaciones", TTypeError.InternalServerError);
            }


            return rInfo;
        }


        public Task<TInfoEstatus_DTO> ExistFact(string sKey, string sNumeroD, string sTipoFac, int isCorrelSer, string sCodSucu = "00000")
        {

            // The work is wrapped in a cold Task that is started before returning, so the caller
            // gets a running task to await; exceptions inside it fault the task.
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() => {

                TInfoEstatus_DTO rInfo = new TInfoEstatus_DTO();


                bool bExist = false;

                //Journal
                List<TblFactFiscalContStatus> ldt_JFac = new TDBMSQLite().GetList<TblFactFiscalContStatus>(TFuncSP._sBD, (Licencia._iFel != 0), $"Where NumeroD == '{sNumeroD?.Replace("'", "''")}' And TipoFac = '{sTipoFac?.Replace("'", "''")}' Order By Id Desc");

                // The local journal is checked first, matching NumeroD and TipoFac with single
                // quotes doubled; any row means the document exists and the ERP is not queried.
                if (ldt_JFac.Count > 0)
                {
                    bExist = true;
                }
                else
                {

                    //Position
                    string sSQLFld = Extenciones.TBDName("START")+".SavePOS";
                    // Only when the journal has no match is the ERP asked, through the SavePOS
                    // procedure qualified by TBDName.
                    string cnxS = TFuncSP.GetCnx(sKey);
                    List<MySqlParameter> lMySqlParameter = new List<MySqlParameter>();
                    // iTipo is 1 for numbers longer than three characters that start with 5_, e.g.
                    // 5_0012 gives 1 and 00012 gives 0; a null sNumeroD throws here.
                    lMySqlParameter.Add(new MySqlParameter("iTipo", (sNumeroD.Length > 3 && sNumeroD.Substring(0, 2) == "5_") ? 1 : 0));
                    lMySqlParameter.Add(new MySqlParameter("cTpoFac", sTipoFac));
                    lMySqlParameter.Add(new MySqlParameter("cDocum", sNumeroD));
                    lMySqlParameter.Add(new MySqlParameter("isCorrelSer", isCorrelSer));
                    lMySqlParameter.Add(new MySqlParameter("cCodSucu", sCodSucu));
                    // The MySqlParameter list is accepted because TRead_Proc takes any
                    // DbParameter.
                    DataSet ldtP = _TLibSqlServer.Instance.TRead_Proc(cnxS, sSQLFld, lMySqlParameter);

                    // Any row reported by TNumFilas counts as an existing document.
                    if (ldtP.TNumFilas() > 0)
                    {
                        bExist = true;
                    }

                }

                // An existing document gives a conflict status with the ExistFact message in Lang;
                // otherwise the status is OK.
                if (bExist)
                    rInfo.InternalServerConflic(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ExistFact(Lang));
                else
                    rInfo.OK(Message.OK(Lang));

                return rInfo;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>Electronic invoicing flag of the licence; 0 reads the journal by its full path (TFuncSP._sBD).</summary>
        private static class Licencia
        {
            /// <summary>
            /// Being a const 0, it makes every (Licencia._iFel != 0) argument in this file false.
            /// </summary>
            internal const int _iFel = 0;
        }

        /// <summary>Qualifies an object of the ERP database with its schema name.</summary>
        private static class Extenciones
        {
            /// <summary>
            /// Wraps the name in square brackets, e.g. START becomes [START], which SQL Server
            /// reads as a delimited identifier.
            /// </summary>
            internal static string TBDName(string sSchema) => "[" + sSchema + "]";
        }

        /// <summary>
        /// Runs a stored procedure of the ERP database (SQL Server) with the given parameters, copied by
        /// name and value, and returns its result sets.
        /// </summary>
        private sealed class _TLibSqlServer
        {
            /// <summary>
            /// One shared instance; the class keeps no state, so separate calls do not share data.
            /// </summary>
            internal static readonly _TLibSqlServer Instance = new _TLibSqlServer();

            internal DataSet TRead_Proc(string sCnx, string sProcedure, IEnumerable<System.Data.Common.DbParameter> lParameters)
            {
                var ds = new DataSet();
                // Fill opens the connection when needed and closes it again; the using blocks
                // dispose the command and connection even when Fill throws, and the exception
                // still reaches the caller.
                using (var cn = new System.Data.SqlClient.SqlConnection(sCnx))
                using (var cmd = new System.Data.SqlClient.SqlCommand(sProcedure, cn) { CommandType = CommandType.StoredProcedure })
                {
                    foreach (var p in lParameters)
                        cmd.Parameters.AddWithValue("@" + p.ParameterName.TrimStart('@'), p.Value ?? DBNull.Value);
                    using (var da = new System.Data.SqlClient.SqlDataAdapter(cmd))
                        da.Fill(ds);
                }
                // Each result set the procedure returns is held as its own table in the DataSet.
                return ds;
            }
        }
    }
}
