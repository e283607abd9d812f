/*
 * Builds and prints the text of sales receipts. Pedido takes an advance-payment item and a station
 * key, looks up the station's print settings and runs a templated SQL query that returns a
 * subtotal and a tax value. It then either assembles a plain-text receipt and sends it to
 * PrintNoFiscal a set number of times, or hands the data to RegularPrinterFormat.
 * GenericFormatTrans checks a transaction object and lays it out line by line through
 * TCrearTicket. It returns the ticket text and a status, and it prints the ticket only for one
 * value of its option argument. Both methods set the current thread's culture before they format
 * numbers.
 */
using System;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using System.Data;
using GarnoVio.Spooler;
using System.Threading;
using GarnoVio.Project;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS;

namespace GarnoVio.Spooler
{
    public partial class TPublic : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Returns the status of the last non-fiscal print. A null obj gives an InternalServerError
        /// result.
        /// </summary>
        public Package.DTO.TInfoEstatus_DTO Pedido(PostAdvacItem obj, string sKey, int nCopia = 2)
        {
            string msg = "";
            string cmd = "";
            Package.DTO.TInfoEstatus_DTO jsRpt = new Package.DTO.TInfoEstatus_DTO();
            // The connection string is looked up before obj is checked, so it is fetched even when
            // the method then returns the null-structure error.
            string cnx = SimplitPOS.TFuncSP.GetCnx(sKey);
            if (Package.THelperValidate.TIsNull(obj))
            {
                jsRpt.InternalServerError("Error, Posición de estructura es invalida", TTypeError.NoReconocida);
                return jsRpt;
            }
            SimplitPOS.Model.ConfigStationModel.StationDetailV2 ds2 = new SimplitPOS.Model.ConfigStationModel.StationDetailV2();
            SimplitPOS.DAL.ConfigStationDAL sdal2 = new SimplitPOS.DAL.ConfigStationDAL();
            // The station detail chooses the output path. When consigTypePrint is 0 the text
            // receipt below is built. Any other value sends the data to RegularPrinterFormat on
            // consigPrinter, with its flag true only for printOption 3 or 4.
            ds2 = sdal2.GetStationDetailV3(sKey, obj.stageId, "", true).Data;

            cmd = SimplitPOS.Query.AdvacementQuery.GetRptAdvanceForDoc;
            // Single quotes are doubled so that a value such as O'Neil stays inside its SQL
            // literal as O''Neil. When a value is null, the ?. yields null, and string.Replace
            // with a null replacement removes the placeholder.
            cmd = cmd.Replace(@"[--#Seller--]", obj.seller?.Replace("'", "''"));
            cmd = cmd.Replace(@"[--#Boffice--]", obj.clientId?.Replace("'", "''"));
            cmd = cmd.Replace(@"[--#Id--]", obj.saleId?.Replace("'", "''"));
            cmd = cmd.Replace(@"[--#DocumentType--]", obj.salesType?.Replace("'", "''"));
            cmd = cmd.Replace(@"[--#POS--]", SimplitPOS.TFuncSP.GetBoffice(sKey));
            DataSet ds = this.Get_DataSet_SqlServer(cnx, cmd, false, true);
            // The first cell of the first result table is read as the subtotal and the first cell
            // of the second table as the tax. The raw subtotal cell is read again further down.
            decimal dTmp = Convert.ToDecimal(ds.Tables[0].Rows[0][0]);
            string sSubtotal = dTmp.ToString(SimplitPOS.Constants.NUMBER_FORMAT_MONEY);
            dTmp = Convert.ToDecimal(ds.Tables[1].Rows[0][0]);
            string sImpuesto = dTmp.ToString(SimplitPOS.Constants.NUMBER_FORMAT_MONEY);

            if (ds2.consigTypePrint == 0)
            {
                if (IsOK)
                {
                    if (!Package.THelperValidate.TIsNullOrEmptyDataSet(ds))
                    {
                        // The culture change stays on the current thread after the method returns.
                        // The money formats and the decimal conversions below follow it.
                        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(SimplitPOS.Constants.LANGUAGE_ESLA);
                        msg = TPrintCharTitle('*') + "\n";
                        // msg holds the asterisk rule here, so the header comes out as rule, blank
                        // rule, title, blank rule, rule.
                        string[] l_sNumComp = new string[] {
                            msg, "\n",
                            TPrintCharTitle(' '), "\n",
                            "Nro comprobante de Adelanto/Anticipo", "\n",
                            TPrintCharTitle(' '), "\n",
                            msg
                        };
                        msg = string.Concat(l_sNumComp);
                        // The sale id line is left out when saleId is null or empty.
                        if (Package.THelperValidate.TIsNullOrEmpty(obj.saleId) == false)
                        {
                            msg += "Id venta: " + obj.saleId + "\n";
                        }
                        msg += "Fecha:   " + obj.date + "\n";
                        msg += "Cliente: " + obj.clientId + "\n";
                        msg += "         " + obj.clientName + "\n";
                        msg += "Vend:    " + obj.seller + "\n";
                        // Config is replaced before it is read. Its Fabricante value decides
                        // whether item lines are printed, and they are skipped when it equals
                        // DEVICE_FAB.
                        TConf config = CalvoTia.Config.GeneralConfig.GetConf();
                        SetConnection();
                        Config = config;
                        if (Config.Fabricante != Constants.DEVICE_FAB)
                        {
                            msg += TPrintCharTitle('_') + "\n";

                            msg += "Cant    Articulo            $Total\n";
                            foreach (GarnoVio.PerPelvavexPos.Model.PostAdvacItemDet row in obj.detail)
                            {
                                // The number passed is the count of characters the line's other
                                // parts take up. For qty "2", name "Pan" and amount "10.00" it is
                                // 1 + 1 + 3 + 5 = 10.
                                string[] arrData = new string[]
                                {
                                    msg, row.qty, " ", row.name,CompleteSpace_40V2(row.qty.Length + 1 + row.name.Length + row.amount.Length)
                                    , row.amount, "\n"
                                };

                                // 3 importe
                                msg = string.Concat(arrData);
                            }
                        }
                        // The amount for the last line is the total minus the subtotal cell, so a
                        // total of 150 and a subtotal of 100 prints 50. The string totalAmount is
                        // parsed under the culture set above.
                        dTmp = Convert.ToDecimal(obj.totalAmount) - Convert.ToDecimal(ds.Tables[0].Rows[0][0]);
                        string strAmount = dTmp.ToString(SimplitPOS.Constants.NUMBER_FORMAT_MONEY);
                        msg += TPrintCharTitle('_') + "\n";
                        // Each of these lines puts a computed value on the left and a string from
                        // obj on the right, with padding in between.
                        string[] sMontos = new string[]
                        {
                            msg, sSubtotal, CompleteSpace_40V2(12 + obj.amount.Length), obj.amount, "\n"
                        };

                        //3 importe
                        msg = string.Concat(sMontos);

                        string[] sMontos2 = new string[]
                        {
                            msg, sImpuesto, CompleteSpace_40V2(12 + obj.taxAmount.Length), obj.taxAmount, "\n"
                        };

                        //3 importe
                        msg = string.Concat(sMontos2);

                        string[] sMontos3 = new string[]
                        {
                            msg, "Total: ", CompleteSpace_40V2(14 + obj.totalAmount.Length), obj.totalAmount, "\n"
                        };

                        //3 importe
                        msg = string.Concat(sMontos3);

                        msg += TPrintCharTitle('_') + "\n";
                        string[] sTotales2 = { msg, "Total: ", CompleteSpace_40V2(14 + sImpuesto.Length), sImpuesto, "\n" };

                        //3 importe
                        msg = string.Concat(sTotales2);

                        string[] sFirmas = { msg, "Mi firma: ", CompleteSpace_40V2(14 + strAmount.Length), strAmount, "\n" };

                        //3 importe
                        msg = string.Concat(sFirmas);
                        // Each pass replaces jsRpt, so only the last copy's result is returned.
                        // The 200 ms pause separates the copies. With nCopia at 0 or below nothing
                        // prints, and jsRpt is returned as it was created.
                        for (int i = 0; i < nCopia; i += 1)
                        {
                            jsRpt = PrintNoFiscal(msg);
                            Thread.Sleep(200);
                        }
                    }
                }
            }
            else //2023.10.11.2157
            {
                //Imrpresora normal 
                Package.DTO.TInfo_Anonymous_DTO nFuncs = RegularPrinterFormat(sKey, obj, "ADELANTO", ds2.consigPrinter, ds2.printOption == 3 || ds2.printOption == 4, sImpuesto);
            }
            return jsRpt;
        }

        /// <summary>
        /// The second element of the tuple is the error text. The third is the ticket text, which
        /// stays empty if the layout did not finish.
        /// </summary>
        public (int Status, string Mensaje, string message) GenericFormatTrans(TFormatTrans obj, short nOpc = 1)
        {
            int nErr = (int)Constants.ESTATUS.EXITO;
            string msg = ""; string message = "";
            // A later call overwrites both the code and the text of an earlier one, so only the
            // last error is reported.
            void TAddError(int nCode, string sMensaje)
            {
                nErr = nCode;
                message = sMensaje;
            }
            try
            {
                if (Package.THelperValidate.TIsNull(obj))
                {
                    TAddError(-1, "es nulo");
                }
                else
                {
                    if (obj.items == null || obj.items.Count == 0)
                    {
                        TAddError(-1, "Se deben proporcionar artículos en el documento");
                    }
                }
                if (nErr == (int)Constants.ESTATUS.EXITO)
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(SimplitPOS.Constants.LANGUAGE_ESLA);
                    TCrearTicket foo = new TCrearTicket();
                    // Only nOpc 0 adds the sale banner, the blank lines and the asterisk rule at
                    // the top.
                    if (nOpc == 0) // venta ?
                    {
                        foo.SetCentrar("'*** Transaccion de Venta ***");
                        foo.SetIzq("");
                        foo.SetIzq("");
                        foo.SetIzq("");
                        foo.SetIzq("");
                        foo.SetIzq("");
                        foo.SetIzq("");
                        foo.SetExtremos("", "");
                        foo.SetAsteriscos();
                    }
                    foo.SetIzq("");
                    foo.SetIzq("Vendedor: " + obj.seller);
                    foo.SetIzq("Cliente: " + obj.client);
                    foo.SetIzq("");
                    // Date and time come from the local clock when the ticket is built, and the
                    // time follows the culture set above.
                    foo.SetExtremos("Fecha: " + System.DateTime.Now.ToString("dd/MM/yyyy"), "Hora: " + System.DateTime.Now.ToShortTimeString());
                    foo.SetGuion();
                    foo.SetEncabezado();
                    foo.SetGuion();
                    foreach (TListItem_FormatTrans item in obj.items)
                    {
                        // A quantity of 1 shows only the item name. Any other quantity pads the
                        // name to 30 characters and appends the formatted quantity, so "Cafe" with
                        // 3 becomes "Cafe" and 26 spaces followed by 3 in money format. Names of
                        // 30 or more characters get the quantity appended directly.
                        foo.SetAddArt((item.cant == 1 ? item.item : (item.item.Length < 30 ? item.item.PadRight(30, ' ') + item.cant.ToString(SimplitPOS.Constants.NUMBER_FORMAT_MONEY) : item.item + item.cant.ToString(SimplitPOS.Constants.NUMBER_FORMAT_MONEY))), item.amount);
                    }
                    foo.SetIzq("");
                    foo.SetIzq("");
                    foo.SetGuion();
                    foo.SetAddTot("Sub-total", obj.subTotal);
                    foo.SetAddTot("Impuesto", obj.impuesto);
                    foo.SetAddTot("Total a pagar", obj.total);
                    foo.SetIzq("");
                    foo.SetGuion();
                    foo.SetIzq("'Recibido:");
                    foreach (TListPayFormatTrans item in obj.pays)
                    {
                        foo.SetAddArt(item.name, item.amount);
                    }
                    foo.SetAddTot("Pagado", obj.pagado);
                    // A change line appears only for a positive cambio.
                    if (obj.cambio > 0)
                    {
                        foo.SetAddTot("Cambio", obj.cambio);
                    }
                    foo.SetIzq("");
                    foo.SetIzq("Cant. Articulos: " + obj.items.Count.ToString());
                    foo.SetIzq("");
                    foo.SetCentrar("Gracias por su compra");
                    msg = foo.GetTicket;

                    // Printing happens only when nOpc equals the numeric value of the TIMEOUT
                    // status. A failed print sets -1 with the printer's message, and the ticket
                    // text is still returned.
                    if (nOpc == (int)Constants.ESTATUS.TIMEOUT)
                    {
                        Package.DTO.TInfoEstatus_DTO objPrint = PrintNoFiscal(msg);
                        if (objPrint.IsOK == false)
                        {
                            TAddError(-1, objPrint.Mensaje);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the layout or the printing, such as a null pays list, ends in
                // status -1 and a message prefixed with "Error: ".
                TAddError(-1, "Error: " + ex.Message);
            }
            return (nErr, message, msg);
        }
    }
}
