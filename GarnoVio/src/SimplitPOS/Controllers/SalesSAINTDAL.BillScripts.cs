/*
 * Checks stock for a sale line and turns a POS sale into T-SQL text for the SAINT billing tables.
 * GetExistence runs a parameterized query on a started task and logs a failure record when the
 * line cannot be served. The builder methods each return a tuple of status, message and script.
 * The script is made by filling query templates with text replacement or plain concatenation,
 * doubling single quotes in text values; a caught exception gives status -1 and an empty script.
 * Several builders first read column checks into the shared instance fields withTotalPVPField,
 * withMtoTaxoField and TipoPvp. The nested constant classes and the two SQL helpers at the end
 * supply the codes, options and database access the methods use.
 */
using System.Threading.Tasks;

namespace GarnoVio.SimplitPOS.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Threading;
    using System.Linq;
    using System.Text;

    using GarnoVio.Package;
    using GarnoVio.Package.LINQ;
    using GarnoVio.Package.DAL;
    using GarnoVio.Package.DTO;
    using GarnoVio.Spooler.DTO;
    using static GarnoVio.SimplitPOS.Model.SalesModel;
    using static GarnoVio.SimplitPOS.Query.SalesQuery;
    using Newtonsoft.Json;

    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Metodo para obtener la existencia de un producto
        /// </summary>
        /// <param name="sKey">Clave de cifrado</param>
        /// <param name="codProd">Código del producto</param>
        /// <param name="codUbic">Código de la ubicación</param>
        /// <param name="orderQty">Cantidad del producto a consultat</param>
        /// <returns>TInfoEstatus_DTO lsinfoStatus</returns>
        public Task<TInfoEstatus_DTO> GetExistence(string sKey, string codProd, string codUbic, decimal orderQty)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            // The task is created cold and only runs once Start is called below. Callers get a
            // Task they can await.
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                // Estatus 0 with an empty Mensaje is the success result. Tag is the availability
                // answer and is set in the try below.
                TInfoEstatus_DTO lsinfoStatus = new TInfoEstatus_DTO() { Estatus = 0, Mensaje = "" };
                // This runs outside the try. An exception while resolving the connection therefore
                // faults the task instead of becoming a -1 status.
                string sConnection = TFuncSP.GetCnx(sKey);
                string query = string.Empty;
                Dictionary<string, object> parametros = null;
                try
                {
                    // A location code of exactly "NA" selects the product-only ExistenceGeneral
                    // query. Any other code, including null, uses Existence with both product and
                    // location.
                    if (codUbic == "NA")
                    {
                        // string.Format fills any numbered placeholders in the template with the
                        // raw codes. The same codes are also bound as @CodProd and @CodUbic below.
                        query = string.Format(GarnoVio.SimplitPOS.Query.SalesQuery.ExistenceGeneral, codProd);
                        // This dictionary is kept so the failure log below can reuse the same
                        // parameter values.
                        parametros = new Dictionary<string, object>();
                        parametros.Add("@CodProd", codProd);
                    }
                    else
                    {
                        query = string.Format(GarnoVio.SimplitPOS.Query.SalesQuery.Existence, codProd, codUbic);
                        parametros = new Dictionary<string, object>();
                        parametros.Add("@CodProd", codProd);
                        parametros.Add("@CodUbic", codUbic);
                    }
                    // Get_Table_SqlServer swallows database errors and returns an empty table. A
                    // query failure therefore lands in the else branch as "not available", not in
                    // the catch.
                    var result = Get_Table_SqlServer(sConnection, query, parametros);
                    if (result.Rows.Count > 0)
                    {
                        double existencia = Convert.ToDouble(result.Rows[0]["Exist"].ToString());
                        double MtoPVP = Convert.ToDouble(result.Rows[0]["MtoPVP"].ToString());
                        // The line is available only when stock covers the quantity and the price
                        // is non-zero. For example, Exist 5 and orderQty 3 gives true, and a
                        // following MtoPVP of 0 turns it back to false.
                        lsinfoStatus.Tag = existencia >= Convert.ToDouble(orderQty) ? true : false;
                        lsinfoStatus.Tag = MtoPVP !=0 ? lsinfoStatus.Tag : false;
                    }
                    else
                        lsinfoStatus.Tag = false;
                    // A negative answer is recorded through InsertFalloTrans, using the same
                    // parameters plus @Origen "Cliente".
                    if (lsinfoStatus.Tag == false)
                        Set_Error_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.InsertFalloTrans, parametros, "Cliente");
                }
                catch (Exception ex)
                {
                    // Estatus becomes -1, and Mensaje becomes "Error: " followed by the exception
                    // text.
                    lsinfoStatus.Estatus = (int)Estatus.CatchCode;
                    lsinfoStatus.Mensaje = Mensaje.CatchMesage + ex.Message;
                }
                return lsinfoStatus;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Metodo para crear el pedidos a procesar
        /// </summary>
        /// <param name="source">Objeto sales</param>
        /// <param name="nroFact">Id del pedido</param>
        /// <returns>SAFACT factura</returns>
        private SAFACT create(Sales source, string nroFact)
        {
            // This maps the sale header onto a SAFACT under the given document number. Text fields
            // with no source value are set to "".
            SAFACT safact = new SAFACT()
            {
                TipoFac = source.salesType,
                Tipo = "",
                NumeroD = nroFact,
                ID3 = "",
                Descrip = "",
                Direc1 = "",
                Direc2 = "",
                CodUsua = source.userId,
                CodVend = source.sellerId,
                Monto = source.amount,
                MtoTotal = source.totalAmount,
                TGravable = source.taxable,
                Descuentos = source.discount1,
                RetenIVA = source.taxAmount,
                CancelE = source.cancelE,
                CancelT = source.cancelT,
                Credito = source.credit,
                Contado = source.counted
            };
            // One SAITEMFAC is made per sale detail, each with the same NumeroD as the header.
            List<SAITEMFAC> detail = new List<SAITEMFAC>();
            source.saleDetail.TForEach(_detail =>
            {
                detail.Add(new SAITEMFAC()
                {
                    NumeroD = nroFact,
                    CodItem = _detail.itemId,
                    DescPro = _detail.itemDescription,
                    Unidad = _detail.UndVenta,
                    Cant = _detail.quantity,
                    Precio = _detail.itemPrice,
                    Monto = Convert.ToDecimal(_detail.itemAmount, System.Globalization.CultureInfo.InvariantCulture),
                    Imponible = _detail.taxable,
                    Descuen = _detail.discount1,
                    CodAlmac = _detail.whsId
                });
            });
            safact.ITEMFAC = detail;
            // One SAIPAVTA is made per payment line in detItPag. Customer, operator, dates and
            // exchange rate come from the sale header, and TipoDoc is fixed to "FAC".
            List<SAIPAVTA> ipavta = new List<SAIPAVTA>();
            source.detItPag.TForEach(detIpagtVta =>
            {
                // MtoDivisa takes the foreign amount with its sign flipped, so amountExt 20 is
                // stored as -20. The .Date calls drop the time of day from both dates.
                ipavta.Add(new SAIPAVTA()
                {
                    Cliente = source.customerId,
                    NumeroD = nroFact,
                    CodProg = detIpagtVta.idFormaPag,
                    TipoDoc = "FAC",
                    Monto = detIpagtVta.amount,
                    NumRefer = detIpagtVta.payTypeId,
                    CodCaja = detIpagtVta.cashRegCode,
                    CodOpera = source.userId,
                    FechaVen = source.dueDate.Date,
                    FechCobr = source.cobrDate.Date,
                    Mda = detIpagtVta.currency,
                    MtoDivisa = -(detIpagtVta.amountExt),
                    Divisa = source.exchRate,
                    CodBanco = detIpagtVta.retPg,
                    Maquina = "1",
                    Otros = "",
                    Transferida = "",
                    RegSerial = "",
                    CodPostal = "",
                    Factor = 1
                });
            });
            // Both child lists are attached to the header, which is then returned.
            safact.IPAVTA = ipavta;
            return safact;
        }

        /// <summary>
        /// Método para insertar la factura e ipavta en SAINTDAL
        /// </summary>
        /// <returns>TInfo_Anonymous_DTO</returns>
        public Task<TInfo_Anonymous_DTO> GetBill()
        {
            // The task body builds nothing and completes with a null result.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                return null;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Metodo para crear cabecera de la facturación
        /// </summary>
        /// <param name="sKey">Clave de ciframiento</param>
        /// <param name="sale">Datos de la venta</param>
        /// <returns>(int Estatus, string Mensaje, string SQLScript)</returns>
        private (int Estatus, string Mensaje, string SQLScript) createBillHeadr(string sKey, Sales sale)
        {
            // TranDetailBilling is the shared row template that is filled once per detail with the
            // @dat1…@dat13 markers.
            string Sp = TranDetailBilling;
            // With Setting.ItemPrice at 0, productExist is InActive (0). The check inside the loop
            // then fails for every detail and the returned script is "".
            int productExist = Setting.ItemPrice == 1 ? (int)Estatus.Active : (int)Estatus.InActive;
            string strInsert = string.Empty;
            string strdat1 = string.Empty;
            string strdat2 = string.Empty;
            string strdat3 = string.Empty;
            string strdat4 = string.Empty;
            string strdat5 = string.Empty;
            string strdat6 = string.Empty;
            string strdat7 = string.Empty;
            string strdat8 = string.Empty;
            string strdat9 = string.Empty;
            string strdat10 = string.Empty;
            string strdat11 = string.Empty;
            string strdat12 = string.Empty;
            string strdat13 = string.Empty;
            StringBuilder QuerySQL = new StringBuilder();
            try
            {
                string sConnection = TFuncSP.GetCnx(sKey);
                // Both column checks are stored in the instance fields, so later builders on this
                // instance see these values. A null scalar converts to 0.
                withTotalPVPField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.TipoPvpExist, Setting.WithPVP != 0));
                withMtoTaxoField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.MtoTaxoExist, Setting.WithRetTax != 0));

                sale.saleDetail.TForEach(detail =>
                {
                    if (productExist == (int)Estatus.Active)
                    {
                        // Text values are wrapped in quotes with embedded quotes doubled, so
                        // O'Neil becomes 'O''Neil'. A null description gives ''.
                        strdat1 = "'" + detail.detItemDescription?.Replace("'", "''") + "'";
                        strdat2 = "NULL";
                        strdat3 = "NULL";
                        strdat4 = "NULL";
                        strdat5 = "NULL";
                        strdat6 = "NULL";
                        strdat7 = "NULL";
                        strdat8 = "NULL";
                        strdat9 = "NULL";
                        strdat10 = "NULL";
                        strdat11 = "'" + sale.userId?.Replace("'", "''") + "'";
                        strdat12 = "'6'";
                        // The stamp uses the local clock. H writes the hour without a leading
                        // zero, and ':' is the current culture's time separator.
                        strdat13 = "'" + DateTime.Now.ToString("yyyy-MM-dd H:mm") + "'";

                        // Replace swaps every occurrence of each marker text in the template with
                        // its value.
                        strInsert = Sp.Replace("@dat1", strdat1);
                        strInsert = strInsert.Replace("@dat2", strdat2);
                        strInsert = strInsert.Replace("@dat3", strdat3);
                        strInsert = strInsert.Replace("@dat4", strdat4);
                        strInsert = strInsert.Replace("@dat5", strdat5);
                        strInsert = strInsert.Replace("@dat6", strdat6);
                        strInsert = strInsert.Replace("@dat7", strdat7);
                        strInsert = strInsert.Replace("@dat8", strdat8);
                        strInsert = strInsert.Replace("@dat9", strdat9);
                        strInsert = strInsert.Replace("@dat10", strdat10);
                        strInsert = strInsert.Replace("@dat11", strdat11);
                        strInsert = strInsert.Replace("@dat12", strdat12);
                        strInsert = strInsert.Replace("@dat13", strdat13);

                        // One filled copy of the template is appended per detail, with nothing
                        // added between copies.
                        QuerySQL.Append(strInsert);

                    }
                });
            }
            catch (Exception e)
            {
                // Any exception discards what was built so far and returns -1 with an empty
                // script.
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }
            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: QuerySQL.ToString());
        }


        /// <summary>
        /// Metodo para crear los items de la facturación
        /// </summary>
        /// <param name="sKey">Clave de ciframiento</param>
        /// <param name="sales">Detalle de la venta</param>
        /// <param name="mydata">Datos de la venta</param>
        /// <param name="productExist">Cantidad de productos</param>
        /// <param name="invoiceNumber">Número de factura</param>
        /// <returns>(int Estatus, string Mensaje, string SQLScript)</returns>
        private (int Estatus, string Mensaje, string SQLScript) create(string sKey, List<SalesDetail> sales, Sales mydata, int productExist, string invoiceNumber)
        {
            // This fills the same row template per detail, but with prices, discount, PVP and tax
            // formatted as numbers.
            string Sp = TranDetailBilling;
            // With Setting.ItemPrice at 0, ItemExchange is 0, so the decimal counts below are
            // taken from the value 1 instead of the sale's exchange rate.
            int ItemExchange = Setting.ItemPrice == 1 ? (int)Estatus.Active : (int)Estatus.InActive;
            string strInsert = string.Empty;
            string strdat1 = string.Empty;
            string strdat2 = string.Empty;
            string strdat3 = string.Empty;
            string strdat4 = string.Empty;
            string strdat5 = string.Empty;
            string strdat6 = string.Empty;
            string strdat7 = string.Empty;
            string strdat8 = string.Empty;
            string strdat9 = string.Empty;
            string strdat10 = string.Empty;
            string strdat11 = string.Empty;
            string strdat12 = string.Empty;
            string strdat13 = string.Empty;
            StringBuilder QuerySQL = new StringBuilder();
            try
            {
                string sConnection = TFuncSP.GetCnx(sKey);
                withTotalPVPField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.TipoPvpExist, Setting.WithPVP != 0));
                withMtoTaxoField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.MtoTaxoExist, Setting.WithRetTax != 0));
                sales.TForEach(detail =>
                {
                    // Rows are written only when the caller passes productExist 1. Any other value
                    // yields an empty script with success status.
                    if (productExist == 1)
                    {
                        strdat1 = "'" + detail.detItemDescription?.Replace("'", "''") + "'";
                        // The decimal count is the number of characters after "." in the
                        // normalized rate. For example, 36.50 becomes "36.5", and 4 - 2 - 1 gives
                        // 1. For the value 1, IndexOf gives -1, so 1 + 1 - 1 also gives 1. A
                        // culture using a comma separator also makes IndexOf return -1. The count
                        // goes to QFormatStd together with '0' and the current decimal separator.
                        strdat2 = detail.detItemPrice.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        strdat3 = detail.detItemDiscount1.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        strdat4 = "0";
                        strdat5 = "0";
                        strdat6 = "0";
                        strdat7 = "0";
                        strdat8 = "0";
                        // The PVP is written only when the column check returned 1; otherwise it
                        // is 0. Here the rate text is not normalized by TFunc.Truncate, so a
                        // decimal rate holding 36.50 gives 2 instead of 1.
                        strdat9 = withTotalPVPField == 1 ? detail.detTotalPVP.QFormatStd(mydata.exchRate.ToString().Length - mydata.exchRate.ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) : "0";
                        strdat10 = withMtoTaxoField == 1 ? detail.detAmountTax.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) : "0";
                        strdat11 = "0";
                        // The serial and weight flags are written with their ToString text.
                        strdat12 = detail.detIsSeriable.ToString();
                        strdat13 = detail.detIsWeight.ToString();
                        strInsert = Sp.Replace("@dat1", strdat1);
                        strInsert = strInsert.Replace("@dat2", strdat2);
                        strInsert = strInsert.Replace("@dat3", strdat3);
                        strInsert = strInsert.Replace("@dat4", strdat4);
                        strInsert = strInsert.Replace("@dat5", strdat5);
                        strInsert = strInsert.Replace("@dat6", strdat6);
                        strInsert = strInsert.Replace("@dat7", strdat7);
                        strInsert = strInsert.Replace("@dat8", strdat8);
                        strInsert = strInsert.Replace("@dat9", strdat9);
                        strInsert = strInsert.Replace("@dat10", strdat10);
                        strInsert = strInsert.Replace("@dat11", strdat11);
                        strInsert = strInsert.Replace("@dat12", strdat12);
                        strInsert = strInsert.Replace("@dat13", strdat13);
                        QuerySQL.Append(strInsert);
                        // After each row is appended, two more scalar queries run, storing into
                        // TipoPvp and withMtoTaxoField.
                        TipoPvp = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.TipoPvpExist, Setting.WithPVP != 0));
                        withMtoTaxoField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.MtoTaxoExist, Setting.WithRetTax != 0));
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception discards the partial script and returns -1 with an empty script.
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }
            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: QuerySQL.ToString());
        }

        /// <summary>
        /// Metodo para crear detalles de seriales para la facturación
        /// </summary>
        /// <param name="sKey">Clave de cifrado</param>
        /// <param name="salesSeries">Detalle de los datos de la venta X seriales</param>
        /// <returns></returns>
        private (int Estatus, string Mensaje, string SQLScript) createDetSeri(string sKey, SalesDetail salesSeries)
        {
            string SQLScript = string.Empty;
            string SQLComand = string.Empty;
            try
            {
                // One EXEC of _sp_Pos_Agranel2 is written per serial in detSeri, with quotes
                // doubled. Serials A1 and B2 give "EXEC _sp_Pos_Agranel2 'A1'EXEC _sp_Pos_Agranel2
                // 'B2'".
                salesSeries.detSeri.TForEach(DetailSales =>
                    {
                        SQLScript = $"EXEC _sp_Pos_Agranel2 '{DetailSales?.Replace("'", "''")}'";
                        SQLComand += SQLScript;
                    });
            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }
            return (Estatus: (int)Estatus.Active,
                    Mensaje: Mensaje.SuccessOperatio,
                    SQLScript: SQLComand);
        }

        /// <summary>
        /// Metodo para crear el detalle por serial del item para la facturación
        /// </summary>
        /// <param name="sKey">Clave de cifrado</param>
        /// <param name="salesSeries">Detalle de los datos de la venta X seriales</param>
        /// <returns>(int Estatus, string Mensaje, string SQLScript)</returns>
        private (int Estatus, string Mensaje, string SQLScript) createDTOItf(string sKey, SalesDetail salesSeries)
        {
            string SQLScript = string.Empty;
            string SQLComand = string.Empty;
            try
            {
                salesSeries.detSeri.TForEach(serial =>
                    {
                        // No quotes are added here, so any quoting must come from the DtoItfInsert
                        // template. Replace with a null value removes the @dat1 marker entirely.
                        SQLScript = GarnoVio.SimplitPOS.Query.SalesQuery.DtoItfInsert.Replace("@dat1", serial?.Replace("'", "''"));
                        SQLComand += SQLScript;
                    });
            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }

            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: SQLComand);
        }

        /// <summary>
        /// Metodo para crear impuestos de cada item para la facturación
        /// </summary>
        /// <param name="sKey">Clave de ciframiento</param>
        /// <param name="saleTax">Datos de los impuestos</param>
        /// <param name="productExist">Contador de productos</param>
        /// <returns>(int Estatus, string Mensaje, string SQLScript)</returns>
        private (int Estatus, string Mensaje, string SQLScript) createItfMtIT(string sKey, SalesDetail saleTax, int productExist)
        {
            string strMtTaxo = "";

            try
            {
                saleTax.itemTax.TForEach(dataTaxFact =>
                {
                    // One exec of _sp_Caja_ITF_MTIMP_2 is written per itemTax entry, with Column1
                    // as a quoted string and quotes doubled. A null Column1 gives ''.
                    strMtTaxo += $"exec _sp_Caja_ITF_MTIMP_2 '{Convert.ToString(dataTaxFact.Column1)?.Replace("'", "''")}'";
                }
                );
            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }

            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: strMtTaxo);
        }

        /// <summary>
        /// Metodo para crear un pedido
        /// </summary>
        /// <param name="sKey">Clave de ciframiento</param>
        /// <param name="sales">Detalle de la venta</param>
        /// <param name="mydata">Datos de la venta</param>
        /// <param name="productExist">Número de productos</param>
        /// <param name="invoiceNumber">Número de facturacion</param>
        /// <returns></returns>
        private (int Estatus, string Mensaje, string SQLScript) createDetail(string sKey, List<SalesDetail> sales, Sales mydata, int productExist, string invoiceNumber)
        {
            // This fills the same row template as the create overload above: same markers, same
            // number formatting, same productExist 1 gate.
            string Sp = TranDetailBilling;
            int ItemExchange = Setting.ItemPrice == 1 ? (int)Estatus.Active : (int)Estatus.InActive;
            string strInsert = string.Empty;
            string strdat1 = string.Empty;
            string strdat2 = string.Empty;
            string strdat3 = string.Empty;
            string strdat4 = string.Empty;
            string strdat5 = string.Empty;
            string strdat6 = string.Empty;
            string strdat7 = string.Empty;
            string strdat8 = string.Empty;
            string strdat9 = string.Empty;
            string strdat10 = string.Empty;
            string strdat11 = string.Empty;
            string strdat12 = string.Empty;
            string strdat13 = string.Empty;
            StringBuilder QuerySQL = new StringBuilder();

            try
            {
                string sConnection = TFuncSP.GetCnx(sKey);
                // These reads overwrite the shared column-check fields before any row is built.
                withTotalPVPField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.TipoPvpExist, Setting.WithPVP != 0));
                withMtoTaxoField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.MtoTaxoExist, Setting.WithRetTax != 0));
                sales.TForEach(detail =>
                {
                    if (productExist == 1)
                    {
                        strdat1 = "'" + detail.detItemDescription?.Replace("'", "''") + "'";
                        // The price and discount use the rate-based decimal count. Under the
                        // current ItemPrice of 0 the count is 1, as traced in create.
                        strdat2 = detail.detItemPrice.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        strdat3 = detail.detItemDiscount1.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        strdat4 = "0";
                        strdat5 = "0";
                        strdat6 = "0";
                        strdat7 = "0";
                        strdat8 = "0";
                        strdat9 = withTotalPVPField == 1 ? detail.detTotalPVP.QFormatStd(mydata.exchRate.ToString().Length - mydata.exchRate.ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) : "0";
                        strdat10 = withMtoTaxoField == 1 ? detail.detAmountTax.QFormatStd(TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().Length - TFunc.Truncate(ItemExchange == 1 ? mydata.exchRate : 1).ToString().IndexOf(".") - 1, '0', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) : "0";
                        strdat11 = "0";
                        strdat12 = detail.detIsSeriable.ToString();
                        strdat13 = detail.detIsWeight.ToString();

                        strInsert = Sp.Replace("@dat1", strdat1);
                        strInsert = strInsert.Replace("@dat2", strdat2);
                        strInsert = strInsert.Replace("@dat3", strdat3);
                        strInsert = strInsert.Replace("@dat4", strdat4);
                        strInsert = strInsert.Replace("@dat5", strdat5);
                        strInsert = strInsert.Replace("@dat6", strdat6);
                        strInsert = strInsert.Replace("@dat7", strdat7);
                        strInsert = strInsert.Replace("@dat8", strdat8);
                        strInsert = strInsert.Replace("@dat9", strdat9);
                        strInsert = strInsert.Replace("@dat10", strdat10);
                        strInsert = strInsert.Replace("@dat11", strdat11);
                        strInsert = strInsert.Replace("@dat12", strdat12);
                        strInsert = strInsert.Replace("@dat13", strdat13);
                        QuerySQL.Append(strInsert);
                        // Each appended row triggers two more scalar queries, updating TipoPvp and
                        // withMtoTaxoField.
                        TipoPvp = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.TipoPvpExist, Setting.WithPVP != 0));
                        withMtoTaxoField = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.MtoTaxoExist, Setting.WithRetTax != 0));
                    }
                }
                );
            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }

            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: QuerySQL.ToString());
        }

        /// <summary>
        /// Metodo para crear tarjetas para la facturación
        /// </summary>
        /// <param name="sKey">Clave de cifrado</param>
        /// <param name="sales">Datos de la venta</param>
        /// <returns></returns>
        private (int Estatus, string Mensaje, string SQLScript) createTarjetas(string sKey, Sales sales)
        {
            int IsCodTarjeta;
            StringBuilder QuerySQL = new StringBuilder();
            string strInsert = string.Empty;
            string sConnection = TFuncSP.GetCnx(sKey);
            // This read runs before the try. A database exception here reaches the caller instead
            // of becoming a -1 result.
            IsCodTarjeta = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.CodTarjExist, Setting.IsCodTarj != 0));


            try
            {
                sales.saleTax.TForEach(detTarj =>
                {
                    // The customer id is the only quoted value. The card fields are concatenated
                    // with their ToString text, and baseTarj appears twice. For example, customer
                    // C1, card 3, base 100, amount 16, rate 16 and flag 0 give "Exec
                    // _sp_Caja_SAITMTARJ 'C1',0,'FAC','S','X',3,100,16,100,16,0".
                    strInsert = "Exec _sp_Caja_SAITMTARJ '" +
                    sales.customerId?.Replace("'", "''") + "',0,'FAC','S','X'," +
                    detTarj.codTarj + "," +
                    detTarj.baseTarj + "," +
                    detTarj.amoTarj + "," +
                    detTarj.baseTarj + "," +
                    detTarj.aliTarj + "," +
                    IsCodTarjeta;
                    // Statements are appended one after another with no separator between them.
                    QuerySQL.Append(strInsert);
                }
                );

            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }
            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: QuerySQL.ToString());
        }

        /// <summary>
        /// Metodo para crear formas de pagos para la facturación
        /// </summary>
        /// <param name="sKey">Clave de ciframiento</param>
        /// <param name="sales">Datos de la venta</param>
        /// <returns></returns>
        private (int Estatus, string Mensaje, string SQLScript) createFormasDePago(string sKey, Sales sales)
        {
            string strInsert = "";
            StringBuilder QuerySQL = new StringBuilder();
            string sConnection = TFuncSP.GetCnx(sKey);
            // This also runs outside the try, so a failure here propagates to the caller.
            int IsCodTarjeta = Convert.ToInt16(Get_Scalar_SqlServer(sConnection, GarnoVio.SimplitPOS.Query.SalesQuery.CodTarjExist, Setting.IsCodTarj != 0));

            try
            {
                // The script opens with this fixed text, followed by the TranIpaVtaBegin template.
                QuerySQL.Append("INSERT INTO@TMPINSERT VALUES");
                strInsert = TranIpaVtaBegin;
                QuerySQL.Append(strInsert);
                sales.detItPag.TForEach(detalleSales =>
                    {
                        // For each payment line, ten values are appended directly after one
                        // another, with idFormaPag written twice and nothing added between them.
                        // Quotes are doubled only in the text-converted values. A null string
                        // appends nothing.
                        QuerySQL.Append(Convert.ToString(detalleSales.idFormaPag)?.Replace("'", "''"));
                        QuerySQL.Append(Convert.ToString(detalleSales.idFormaPag)?.Replace("'", "''"));
                        QuerySQL.Append(detalleSales.mtoTotalPagModPos);
                        QuerySQL.Append(Convert.ToString(detalleSales.currency)?.Replace("'", "''"));
                        QuerySQL.Append(detalleSales.amountExt);
                        QuerySQL.Append(detalleSales.exchRateFormPay);
                        QuerySQL.Append(Convert.ToString(detalleSales.payTypeId)?.Replace("'", "''"));
                        QuerySQL.Append(Convert.ToString(detalleSales.cashReg)?.Replace("'", "''"));
                        QuerySQL.Append(Convert.ToString(detalleSales.cashRegCode)?.Replace("'", "''"));
                        QuerySQL.Append(Convert.ToString(detalleSales.retPg)?.Replace("'", "''"));
                    }
                );

                // TranIpaVtaEnd closes the script after all payment lines have been added.
                strInsert = TranIpaVtaEnd;
                QuerySQL.Append(strInsert);
            }
            catch (Exception e)
            {
                return (Estatus: (int)Estatus.CatchCode, Mensaje: Mensaje.CatchMesage + e.Message, "");
            }

            return (Estatus: (int)Estatus.Active, Mensaje: Mensaje.SuccessOperatio, SQLScript: QuerySQL.ToString());
        }

        // Whether the ERP item table holds the total PVP and the tax amount columns (read per sale).
        private int withTotalPVPField, withMtoTaxoField, TipoPvp;

        /// <summary>
        /// Texts of the SAINT script builders' results (a caught error is this prefix and the
        /// exception's message). Inside SalesSAINTDAL this name stands for the class; the inherited
        /// status text is read as base.Mensaje.
        /// </summary>
        private static class Mensaje
        {
            /// <summary>
            /// The prefix is joined directly to the exception text, as in "Error: Timeout expired".
            /// </summary>
            internal const string CatchMesage = "Error: ";
            internal const string SuccessOperatio = "Transacción exitosa";
        }

        /// <summary>Result codes of the SAINT script builders.</summary>
        private enum Estatus
        {
            /// <summary>
            /// -1 marks a caught exception. 1 is both the builders' success code and the enabled
            /// value compared with productExist and ItemExchange.
            /// </summary>
            CatchCode = -1,
            InActive = 0,
            Active = 1
        }

        /// <summary>
        /// Options of the SAINT sale script: prices in the sale currency (ItemPrice 1) and the
        /// read options of the column checks (0 keeps the base defaults).
        /// </summary>
        private static class Setting
        {
            /// <summary>
            /// At 0, createBillHeadr writes no rows, and create and createDetail use 1 instead of
            /// the exchange rate for their decimal counts. The other three make every check pass
            /// false as its third argument.
            /// </summary>
            internal const int ItemPrice = 0;
            internal const int WithPVP = 0;
            internal const int WithRetTax = 0;
            internal const int IsCodTarj = 0;
        }

        /// <summary>Drops the trailing zeros of a rate, so its text shows only its significant decimals.</summary>
        private static class TFunc
        {
            /// <summary>
            /// Dividing by this one-valued constant strips the trailing zeros of the scale. For
            /// example, 36.5000m becomes 36.5m, whose text "36.5" has one decimal.
            /// </summary>
            internal static decimal Truncate(decimal value) => value / 1.0000000000000000000000000000m;

            /// <summary>
            /// The cast to decimal throws OverflowException for NaN, infinity or values outside the
            /// decimal range.
            /// </summary>
            internal static decimal Truncate(double value) => Truncate((decimal)value);
        }

        /// <summary>Document types of a sale (salesType) as the SAINT tables write them.</summary>
        private static class TaWebServiceError
        {
            internal static class InvoiceType
            {
                internal const string D = "D";
                internal const string F = "F";
                internal const string H = "H";
                internal const string I = "I";
                internal const string L = "L";
                internal const string N = "N";
                internal const string R = "R";
            }
        }
        /// <summary>Rows of a query run with its values as parameters; an error leaves the DAL status set and an empty table.</summary>
        private System.Data.DataTable Get_Table_SqlServer(string sCnx, string sSql, System.Collections.Generic.Dictionary<string, object> dParameters)
        {
            // The table starts empty and is filled only by a successful query.
            var dt = new System.Data.DataTable();
            try
            {
                using (var cn = new System.Data.SqlClient.SqlConnection(sCnx))
                using (var cmd = new System.Data.SqlClient.SqlCommand(sSql, cn))
                {
                    // A null dictionary sends no parameters. Null values are sent as DBNull.
                    if (dParameters != null)
                        foreach (var p in dParameters) cmd.Parameters.AddWithValue(p.Key, p.Value ?? System.DBNull.Value);
                    // Fill opens the closed connection itself and closes it again when done.
                    using (var da = new System.Data.SqlClient.SqlDataAdapter(cmd)) da.Fill(dt);
                }
                // The base DAL status is set to OK only after the rows are filled.
                OK();
            }
            catch (System.Exception ex)
            {
                // The exception is handed to the base status and not rethrown. Callers see only an
                // empty or partial table.
                InternalServerError(ex);
            }
            return dt;
        }

        /// <summary>Records a failed check (the given insert, values as parameters, plus @Origen); an error only sets the DAL status.</summary>
        private void Set_Error_SqlServer(string sCnx, string sSql, System.Collections.Generic.Dictionary<string, object> dParameters, string sOrigen)
        {
            // The parameters are copied, so adding @Origen never changes the caller's dictionary.
            // A null dictionary counts as empty.
            var dAll = new System.Collections.Generic.Dictionary<string, object>(dParameters ?? new System.Collections.Generic.Dictionary<string, object>());
            // @Origen is bound only when the SQL text names it, replacing any existing entry. A
            // null origin is sent as "".
            if (sSql.Contains("@Origen")) dAll["@Origen"] = sOrigen ?? "";
            // The insert runs through the same helper, and its result table is discarded.
            Get_Table_SqlServer(sCnx, sSql, dAll);
        }
    }
}
