/*
 * Holds helpers for a point-of-sale app: paths to local configuration databases, SQL text
 * templates, a wrapped native report printer, key decoding, MAC address checks and document-type
 * labels. The templates carry placeholder tokens (mostly '||_Name') that callers swap for values
 * by plain text replacement before running them. PDF_RPT drives the report path: it turns an
 * encrypted key into a provider connection string through StringCnxToObject and StringCnxProvider,
 * fills the filter values and makes sure the PDF folder exists. It then calls InvokeRPT, which
 * serializes native calls under a lock and passes every argument as null-terminated ASCII from
 * TGetBytes.
 */
using System;
using System.Net.NetworkInformation;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project;
namespace GarnoVio.Project
{
    public static partial class THelperApp
    {
        #region RPT Invoke

        /// <summary>
        /// Resolved once, when the class is first used, against the AppDomain base directory rather
        /// than the working directory; the fields below follow the same rule under the
        /// Configuracion folder.
        /// </summary>
        public static string _DBMasterSP = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "ConfiguracionMaestro.sp3");
        public static string GarnoVio_TGR_Formula = "ndpos.ContFis";

        /// <summary>
        /// Byte arrays are marshaled as raw pointers, so CharSet has no effect on them; the native
        /// side gets the C strings built by TGetBytes. InvokeRPT returns the int result, and
        /// PDF_RPT treats 0 as success.
        /// </summary>
        [DllImport("prnReports.dll", CharSet = CharSet.Auto)]
        public static extern int ImprimirRPT(byte[] sConecction, byte[] sTypeRep, byte[] sFormatName, byte[] sPrinter, byte[] sCopy, byte[] sFldNames, byte[] sFldValues, byte[] sOperadores, byte[] sDevice);
        /// <summary>
        /// Shared by every caller of InvokeRPT, so only one native report call runs at a time in
        /// the process.
        /// </summary>
        private static readonly object ImprimirRPTLock = new object();
        private static readonly object ImprimirPdfLock = new object();

        public static string _DBStation = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBEstacion.db");
        public static string _DBGarnoVioSale = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioSale.db");
        public static string _DBGarnoVioHistorySale = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioHistory.db");
        public static string _DBGarnoVioSaleQueueIF = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioSaleQueueIF.db");
        public static string _DBGarnoVioSaleTrace = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioSaleTrace.db");

        /// <summary>
        /// Every column is nullable and Id has no identity, which is why TInsertVPOSAdmin passes
        /// null for it.
        /// </summary>
        public static string TCreateTablesVPOSAdmin
        {
            get
            {
                return "CREATE TABLE [VPOSAdmin] (" +
                            "[Id] INT NULL, " +
                            "[CodUsuario] VARCHAR (50) NULL, " +
                            "[CodEstacion] VARCHAR (50) NULL, " +
                            "[Ticket] TEXT NULL, " +
                            "[Modulo] VARCHAR (50) NULL, " +
                            "[Data] DATETIME NULL, " +
                            "[Resuelto] INT NULL);";
            }
        }

        public static string TInsertVPOSAdmin
        {
            get
            {
                return "INSERT INTO [VPOSAdmin] VALUES (null, '_userId', '_csEstacion', @Ticket, '_modulo', GETDATE(), 0);";
            }
        }

        /// <summary>
        /// Single quotes in the station, user and module values are doubled so each value stays
        /// inside its SQL literal. A null value removes its token, because string.Replace with a
        /// null new value deletes the match. The ticket is substituted last, so its text is never
        /// scanned for the other tokens.
        /// </summary>
        public static string TScriptVPOSAdmin(this string sCodEsta, string sModule, string userId, string sTicket)
        {
            string TInsert = TInsertVPOSAdmin;
            TInsert = TInsert.Replace("_csEstacion", sCodEsta?.Replace("'", "''"));
            TInsert = TInsert.Replace("_userId", userId?.Replace("'", "''"));
            TInsert = TInsert.Replace("_modulo", sModule?.Replace("'", "''"));
            // The ticket text gets its quotes stripped rather than doubled, and a null ticket
            // throws here when the extension calls Replace.
            string TInsetDet = sTicket.TScriptVPOSAdminDet();
            TInsert = TInsert.Replace("@Ticket", "'" + TInsetDet + "'");

            return TInsert;
        }

        /// <summary>
        /// Removes every single quote, splits on CRLF, CR or LF, drops empty pieces and rejoins
        /// each remaining line with CRLF. Blank lines therefore collapse: "A'1\n\nB\r" becomes
        /// "A1\r\nB\r\n". Replacing the "_Descargar" placeholder with the whole line yields the
        /// line itself, and an input with no text lines returns an empty string.
        /// </summary>
        public static string TScriptVPOSAdminDet(this string sTicket)
        {
            string Script = "";

            string sInsertLinea = "_Descargar";
            sTicket = sTicket.Replace("'", "");
            string TInsetDet = "";
            string[] Result = sTicket.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string TC in Result)
            {
                TInsetDet = sInsertLinea;
                TInsetDet = TInsetDet.Replace("_Descargar", TC);
                Script += TInsetDet + "\r\n";
            }

            return Script;
        }

        #endregion

        /// <summary>
        /// Decrypts the key, keeps the text before the first ';' and splits it on '/'. It needs at
        /// least four segments, otherwise indexing throws. Each segment has its label text removed
        /// wherever it occurs, not only at the start, and the provider is always SqlServer.
        /// </summary>
        public static TDatosConex_DTO StringCnxToObject(this string sKey)
        {
            string SpDataDecripted = sKey.TDecrypting().TSplit(";")[0];
            string[] ArrayData = SpDataDecripted.TSplit("/");
            TDatosConex_DTO TCnx = new TDatosConex_DTO(
                ArrayData[0].Replace("Provider=", ""),
                ArrayData[1].Replace("Source=", ""),
                ArrayData[2].Replace("User ID=", ""),
                ArrayData[3].Replace("Password=", ""),
                DataProvider.SqlServer
                );
            return TCnx;
        }

        /// <summary>
        /// Any failure while decoding propagates to the caller; PDF_RPT catches it and falls back
        /// to the raw key.
        /// </summary>
        public static string StringCnxProvider(this string sKey)
        {
            TDatosConex_DTO TDataCnx = sKey.StringCnxToObject();
            return THelper.CnxStringSqlServer_Provider(TDataCnx.Server, TDataCnx.DB, TDataCnx.User, TDataCnx.Pass);
        }

        /// <summary>
        /// Each argument is converted with TGetBytes, so a null string is sent as a single zero
        /// byte. The 500 ms pause is held inside the lock, which spaces consecutive native calls at
        /// least half a second apart. Callers read the native code from the third tuple item; the
        /// first item is -1 on both paths, and the message is only set when an exception is caught,
        /// such as a missing DLL or entry point.
        /// </summary>
        public static (Int32, string, Int32) InvokeRPT(string sConecction, string sTypeRep, string sFormatName, string sPrinter, string sCopy, string sFldNames, string sFldValues, string sOperadores, string sDevice)
        {
            int resultado = -1;
            string mensaje = "";
            int iRep = 0;
            try
            {
                lock (ImprimirRPTLock)
                {
                    iRep = ImprimirRPT(sConecction.TGetBytes(), sTypeRep.TGetBytes(), sFormatName.TGetBytes(), sPrinter.TGetBytes(), sCopy.TGetBytes(), sFldNames.TGetBytes(), sFldValues.TGetBytes(), sOperadores.TGetBytes(), sDevice.TGetBytes());
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage(-1, ex.Message);
            }

            return (resultado, mensaje, iRep);

            // Local function that writes the captured result and message locals, so the catch
            // block can set both in one call.
            void ExceptionMessage(int iStatus, string sMessage)
            {
                resultado = iStatus;
                mensaje = sMessage;
            }
        }

        public static (Int32, string, Int32, string) PDF_RPT(string sSaleId, string sSaleType, string sCustomMessage, string sConecction, string sTypeRep, string sFormatName, string sPrinter, string sCopy = "1", string sFldNames = "TipoFac,NumeroD", string sFldValues = "'@tipofac','@numeroD'", string sOperadores = "'=','='", string sDevice = "PDF", string sErrorAdicional = "")
        {
            int iRep = -1;
            string mensaje = "";
            int Status = 0;
            string FullPathName = "";
            try
            {
                // If the key cannot be decoded, the original string is passed to the native call
                // unchanged.
                try { sConecction = StringCnxProvider(sConecction); } catch { }
                sFldValues = sFldValues.Replace("@tipofac", sSaleType);
                sFldValues = sFldValues.Replace("@numeroD", sSaleId);
                // The path is already absolute, so bRootPath is false and no prefix is added; this
                // creates <exe dir>\TPO_TR_WEB\PDF when it is missing.
                CheckAndCreateIfNotExistPatth(System.IO.Path.Combine(SpWebFilesPath(), "PDF"), false);
                (Int32 iResultRPT, string sMessageRPT, Int32 iRepS) = InvokeRPT(sConecction, sTypeRep, sFormatName, sPrinter, sCopy, sFldNames, sFldValues, sOperadores, sDevice);
                ExceptionMessage(iResultRPT, sMessageRPT);
                Status = iRepS;
                if (Status == 0)
                {
                    // Example: with the executable in C:\app, a printer argument of
                    // C:\app\TPO_TR_WEB\PDF\x.pdf yields \TPO_TR_WEB\PDF\x.pdf.
                    FullPathName = sPrinter.Replace(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "");
                    if (!sCustomMessage.TIsNullOrEmpty())
                    {
                        mensaje = sCustomMessage;
                    }
                    else
                    {
                        // The label comes from GetNameDocById_Es, so an unknown type produces the
                        // not-found text followed by the success suffix.
                        mensaje = GetNameDocById_Es(sSaleType) + " generado con éxito!";
                    }
                }
                else
                {
                    // The additional error text, when given, is appended after a single space.
                    ExceptionMessage(-1, "Error Inesperado al generar PDF" + (string.IsNullOrEmpty(sErrorAdicional) ? "" : " " + sErrorAdicional));
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage(-1, ex.Message);
            }

            return (iRep, mensaje, Status, FullPathName);

            void ExceptionMessage(int iStatus, string sMessage)
            {
                iRep = iStatus;
                mensaje = sMessage;
            }
        }

        #region Utils

        /// <summary>
        /// Convertir "this string" a array de bytes.
        /// </summary>
        public static byte[] TGetBytes(this string sValue)
        {
            // The appended NUL makes the native side see a C string: "PDF" becomes four bytes
            // ending in zero. Characters outside ASCII are encoded as '?', and a null value yields
            // only the terminator.
            return Encoding.ASCII.GetBytes(sValue + '\0');
        }

        public static string[] GetValuesALLKey(this string sKey)
        {
            // Empty entries are dropped, so "a;;b;" gives ["a","b"]; an empty field shifts the
            // positions that GetValuesKey reads.
            return sKey.TDecrypting().Split(';', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Reads position 0 as the connection part, 1 as the user and 2 as the password, so fewer
        /// than three entries throws. Position 3 is optional: when it is missing the catch keeps
        /// the "NDPOS" default. Results come back as user, password, instance and database name.
        /// </summary>
        public static (string, string, string, string) GetValuesKey(string sKey)
        {
            string[] SpValues = sKey.GetValuesALLKey();

            string sUser = SpValues[1];
            string sPassword = SpValues[2];
            string SpServerInstance = "NDPOS";
            string sDBName = "";
            try
            {
                SpServerInstance = SpValues[3];
            }
            catch { }

            sDBName = GetDBName(SpValues[0]);

            return (sUser, sPassword, SpServerInstance, sDBName);
        }

        /// <summary>
        /// Takes the third '/' segment and removes "Source=" from it: "P/Q/Source=Ventas" gives
        /// "Ventas". A null input or fewer than three segments gives "".
        /// </summary>
        public static string GetDBName(string sCnx)
        {
            string sDBName = "";
            try
            {
                string[] sParts = sCnx.TSplit("/");
                sDBName = sParts[2].Replace("Source=", "");
            }
            catch { }

            return sDBName;
        }

        /// <summary>
        /// Anchored on the process main module, which can differ from the AppDomain base directory
        /// used by the database paths, for example when the app is launched through dotnet.exe.
        /// </summary>
        public static string SpWebFilesPath()
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "TPO_TR_WEB");
        }
        /// <summary>
        /// With bRootPath set, the executable directory is joined to sPath by plain concatenation,
        /// so sPath must begin with a separator: "C:\app" plus "\PDF" gives "C:\app\PDF".
        /// CreateDirectory builds any missing parents and does nothing if the folder exists.
        /// </summary>
        public static void CheckAndCreateIfNotExistPatth(this string sPath, bool bRootPath = false)
        {
            string FullPath = "";
            if (bRootPath)
            {
                FullPath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            }
            Directory.CreateDirectory(FullPath + sPath);
        }

        #endregion

        /// <summary>
        /// Returns the address of the first interface, in enumeration order, that is Ethernet and
        /// Up, as uppercase hex digits with no separators (for example "001122AABBCC"). Wireless
        /// and other interface types are skipped, and "" is returned when none qualifies.
        /// Exceptions surface as a plain Exception that carries only the original message.
        /// </summary>
        public static string TGetMacAddress()
        {
            try
            {
                NetworkInterface[] networks = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in networks)
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        if (ni.OperationalStatus == OperationalStatus.Up)
                        {
                            return ni.GetPhysicalAddress().ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return "";
        }

        /// <summary>
        /// The trimmed input must match the separator-free uppercase form exactly, so
        /// "00-11-22-AA-BB-CC" or lowercase text never matches. Only Up Ethernet adapters are
        /// checked, and a null input fails on Trim and is rethrown as a plain Exception.
        /// </summary>
        public static bool TValidMacAddress(this string sMacAddress)
        {
            try
            {
                NetworkInterface[] networks = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in networks)
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        if (ni.OperationalStatus == OperationalStatus.Up)
                        {
                            if (sMacAddress.Trim() == ni.GetPhysicalAddress()?.ToString().Trim())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Maps the codes "1" through "7" to labels; any other value, including null, falls to the
        /// default text.
        /// </summary>
        public static string GetNameDocById_Es(string sTipo)
        {
            string result;
            switch (sTipo)
            {
                case "1":
                    result = "Factura Exonerada";
                    break;
                case "2":
                    result = "Factura Reventa";
                    break;
                case "3":
                    result = "Factura Cliente Final";
                    break;
                case "4":
                    result = "Consumidor Final";
                    break;
                case "5":
                    result = "NC Exonerados";
                    break;
                case "6":
                    result = "NC Reventa";
                    break;
                case "7":
                    result = "NC Cliente Final";
                    break;
                default:

                    result = "Tipo de Documento no encontrado";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Takes the same codes as GetNameDocById_Es but spells labels 1, 2, 3 and 6 differently;
        /// the fallback text is identical.
        /// </summary>
        public static string GetNomeDocById_Es(string sTipo)
        {
            string result;
            switch (sTipo)
            {
                case "1":
                    result = "Fatura Exonerada";
                    break;
                case "2":
                    result = "Fatura Revenda";
                    break;
                case "3":
                    result = "Fatura Cliente Final";
                    break;
                case "4":
                    result = "Consumidor Final";
                    break;
                case "5":
                    result = "NC Exonerados";
                    break;
                case "6":
                    result = "NC Revenda";
                    break;
                case "7":
                    result = "NC Cliente Final";
                    break;
                default:

                    result = "Tipo de Documento no encontrado";
                    break;
            }

            return result;
        }

        #region WS DEFAULT TP

        /// <summary>
        /// Callers replace the '||_CodArea', '||_NumeroD' and '||_TipoFac' tokens, which already
        /// sit inside quotes. TOP 1 returns at most one row, and the REC_EJECUTIVO subquery gives
        /// the collector's full name or "Cobrador no Encontrado" when no match exists.
        /// </summary>
        public static string GetConfigSPRest
        {
            get
            {
                return
                    "SELECT TOP 1 " +
                    "TA_ENCABEZADO_PAGO.CodArea, " +
                    "C_CODIGOSEC, " +
                    "FormatoRecibo, " +

                    "TA_CABPAGO.CodArea, " +
                    "TA_CABPAGO.CodZona, " +
                    "TA_CABPAGO.CodRep, " +
                    "TA_CABPAGO.Fecha, " +

                    "TA_CABPAGO.TipoP, " +
                    "TA_CABPAGO.NumPago, " +
                    "TA_CABPAGO.NumFactura, " +
                    "TA_CABPAGO.Preparado, " +
                    "TA_CABPAGO.PreparadoPor, " +
                    "TA_CABPAGO.Impreso, " +
                    "TA_CABPAGO.ImpresoFiscal, " +
                    "TA_CABPAGO.NumFiscal, " +
                    "TA_CABPAGO.FechaFiscal, " +
                    "TA_CABPAGO.Moneda, " +
                    "TA_CABPAGO.Cambio, " +
                    "TA_CABPAGO.Monto, " +
                    "TA_CABPAGO.Importe, " +
                    "TA_CABPAGO.Estatus, " +
                    "TA_CABPAGO.ComprobanteDep, " +
                    "TA_CABPAGO.Usuario, " +

                    "TA_CABPAGO.CodCajaRapida, " +
                    "TA_CABPAGO.CodCajaEfectivo, " +
                    "TA_CABPAGO.CodBanco, " +
                    "TA_CABPAGO.CodDenBanco, " +
                    "TA_CABPAGO.ComisiondeBanco, " +
                    "TA_CABPAGO.NumRetencion, " +
                    "TA_CABPAGO.Consignacion, " +

                    "REC_EJECUTIVO= " +
                    "ISNULL(( SELECT TOP 1 (ISNULL(REC_EJECUTIVO.Nombre, '') + '  ' + ISNULL(REC_EJECUTIVO.Apellido, '')) " +
                    "FROM REC_EJECUTIVO " +
                    "WHERE REC_EJECUTIVO.Codigo = TA_CABPAGO.CodRep ), 'Cobrador no Encontrado'), " +
                    "TA_RESTAURAR.MONTO FROM TA_ENCABEZADO_PAGO, TA_CABPAGO, TA_RESTAURAR WHERE TA_CABPAGO.CodArea = '||_CodArea' AND TA_CABPAGO.NumPago = '||_NumeroD' AND TA_CABPAGO.TipoP = '||_TipoFac'";
            }
        }

        /// <summary>
        /// Every '||_' token must be replaced, or the literal token text is stored. '||_Monto' is a
        /// prefix of '||_MontoDolar', so the longer token must be replaced first or it becomes the
        /// amount followed by "Dolar". Tipo 'A', Concepto 'PAGO AMP_TPO' and TipoC '10' are fixed.
        /// </summary>
        public static string PostConfigRest
        {
            get
            {
                return
                "INSERT INTO TAGESTION_DIARIA (CodZona, CodMovil, Linea, Cod, Tipo, Forma, Numero, Fecha, Descripcion, DebitoLocal, DebitoDolar, CreditoLocal, CreditoDolar, ValorCam, Concepto, Reversado, NumeroRev, TGR, Hora, CodTrans, Referencia, TipoPago, CodDen, CobroDolar, TipoC, CodSupervisor, PIN, EsServicio, Procesado) " +
                "VALUES('||_ZCodigo', '||_RepCodigo', '0', '||_CliCodigo', 'A', NULL, NULL, '||_Fecha', '||_Cliente', '0', '0', '||_Monto', '||_MontoDolar', '||_Dolar', 'PAGO AMP_TPO', '0', '', NULL, '||_Hora', '||_UserName', '||_IPE', '||_TipoPago', NULL, '||_CobroDolar', '10', NULL, '||_SupervCode', NULL, '0');";
            }
        }

        /// <summary>
        /// Values line up with the column list by position, so both lists must change together.
        /// PreparadoPor becomes 'MSERVER_' plus the MAC token, Moneda is fixed to 'USD', Cambio
        /// takes '||_Dolar' and CodDenBanco takes '||_BancoNombre'. The '||_MontoDolar' token must
        /// again be replaced before '||_Monto'.
        /// </summary>
        public static string PostConfigGeneralRest
        {
            get
            {
                return
                "INSERT INTO TA_CABPAGO (" +
                "[CodArea], " +
                "[CodZona], " +
                "[CodRep], " +
                "[Fecha], " +

                "[TipoP], " +
                "[NumPago], " +
                "[NumFactura], " +
                "[Preparado], " +
                "[PreparadoPor], " +
                "[Impreso], " +
                "[ImpresoFiscal], " +
                "[NumFiscal], " +
                "[FechaFiscal], " +
                "[Moneda], " +
                "[Cambio], " +
                "[Monto], " +
                "[Importe], " +
                "[Estatus], " +
                "[ComprobanteDep], " +
                "[Usuario], " +
                "[CodCajaRapida], " +
                "[CodCajaEfectivo], " +
                "[CodBanco], " +
                "[CodDenBanco], " +
                "[ComisiondeBanco], " +
                "[NumRetencion], " +
                "[Consignacion] " +
                ") " +
                "VALUES(" +
                "'||_CodArea', " +
                "'||_ZCodigo', " +
                "'||_RepCodigo', " +
                "'||_Fecha', " +

                "'||_TipoP', " +
                "'||_NumPago', " +
                "NULL, " +
                "'1', " +
                "'MSERVER_||_MacAddress', " +
                "'1', " +
                "'0', " +
                "'0', " +
                "NULL, " +
                "'USD', " +
                "'||_Dolar', " +
                "'||_Monto', " +
                "'||_MontoDolar', " +
                "'0', " +
                "'||_ComprobanteDep', " +
                "'||_UserName', " +
                "'||_CodCajaRapida', " +
                "'||_CodCajaEfectivo', " +
                "'||_BancoCodigo', " +
                "'||_BancoNombre', " +
                "'0', " +
                "NULL, " +
                "'||_NumConcilia' " +
                ")";
            }
        }

        /// <summary>
        /// The module name is fixed; the '||_Data' payload lands inside a quoted literal, so any
        /// apostrophes in it have to be doubled first.
        /// </summary>
        public static string InsertServiceDefault
        {
            get
            {
                return
                "INSERT INTO TABITACORA_SERVWEB_H (Modulo, Data) " +
                "VALUES('TP_PostPago_Header', '||_Data')";
            }
        }
        /// <summary>
        /// Lists one client's open receivables (TA_CXCC.Monto &gt; 0), oldest sale first. FechaVenc
        /// is the sale date with its time cut off, DiasVenc counts days from the sale date to now,
        /// and falso is a constant bit 0. The sale row is joined on area, number and type.
        /// </summary>
        public static string GetCxc
        {
            get
            {
                return
                "SELECT " +
                "TA_ENCABEZADO_PAGO.C_CODIGOSEC, " +
                "TA_ENCABEZADO_PAGO.FormatoRecibo, " +
                "TA_VENTAS.Monto MontoVenta, " +
                "TA_VENTAS.CodArea, " +
                "TA_VENTAS.NumFactura, " +
                "TA_VENTAS.TipoV, " +
                "TA_VENTAS.Tarifa, " +
                "TA_VENTAS.CodCliente CodClienteVenta, " +
                "TA_VENTAS.NumFiscal NumFiscalVenta, " +
                "tipdocu.Descripcion TipoDoc, " +
                "TA_VENTAS.RefTicket, " +
                "(Select FechaFiscal from TAPREIMPRESION where Area=TA_VENTAS.CodArea and Numero=TA_VENTAS.NumFactura and Tipo=TA_VENTAS.TipoV) FechaFiscal, " +
                "FechaVenc=convert(DateTime, CONVERT(Date,TA_VENTAS.Fecha)), " +
                "(DateDiff(d,Fecha,Getdate())) DiasVenc, " +
                "TA_VENTAS.MontoDolar MontoDolarVenta, " +
                "TA_VENTAS.Fecha FechaFiscalVenta, " +
                "falso=CAST(0 as bit), " +
                "TA_VENTAS.TGR, " +
                "TA_CXCC.Monto MontoRest, " +
                "TA_VENTAS.TipoC " +
                "FROM TA_CXCC " +
                "JOIN TA_VENTAS ON TA_VENTAS.CodArea = TA_CXCC.CodArea AND TA_VENTAS.NumFactura = TA_CXCC.NumFactura AND TA_VENTAS.TipoV = TA_CXCC.TipoC " +
                "JOIN tiposdocu ON tiposdocu.Codigo = TA_CXCC.TipoC " +
                "JOIN TA_ENCABEZADO_PAGO ON TA_ENCABEZADO_PAGO.CodArea = TA_VENTAS.CodArea " +
                "WHERE TA_CXCC.CodCliente = '||_Codigo' AND TA_CXCC.Monto > 0 ORDER BY TA_VENTAS.Fecha";
            }
        }

        /// <summary>
        /// Runs the stored procedure with the route code filled into the '||_CodRuta' token.
        /// </summary>
        public static string GetCXCHeader
        {
            get
            {
                return "EXEC SP_GETCXC_HEADER" +
                    " @CODRUTA='||_CodRuta'";
            }
        }

        /// <summary>
        /// '||_Fecha' is a prefix of '||_FechaH', so FechaH must be replaced first or it ends up as
        /// the date followed by "H". NumeroI and NumeroF both start at '0'.
        /// </summary>
        public static string HeaderGenerateDocument
        {
            get
            {
                return
                    "INSERT INTO TA_ENCABEZADO_PAGO ( " +
                    "CodArea, " +
                    "NumeroI, " +
                    "NumeroF, " +
                    "C_CODIGOSEC, " +
                    "C_FORMULARIO, " +
                    "CodMaqFiscal, " +
                    "FechaH, " +
                    "VendedorAsig, " +
                    "VendedorP, " +
                    "CODRUTA, " +
                    "FlotilleroP, " +
                    "FechaP, " +
                    "Estatus, " +
                    "TasaC, " +
                    "Cod_Aniulado, " +
                    "Anulado, " +
                    "CodUsuario, " +
                    "FechaAnulacion, " +
                    "COMPLETED, " +
                    "UPDATED, " +
                    "CO_STAMP, " +
                    "FormatoRecibo, " +
                    "TS1, " +
                    "TS2, " +
                    "x_check, " +
                    "x_impresiones) " +

                    "VALUES( " +
                    "'||_CodArea', " +
                    "'0', " +
                    "'0', " +
                    "'||_C_CODIGOSEC', " +
                    "'||_C_FORMULARIO', " +
                    "'||_CodMaqFiscal', " +
                    "'||_FechaH', " +
                    "'||_RepCodigo', " +
                    "'//000000', " +
                    "'||_Ruta', " +
                    "'0', " +
                    "'||_Fecha', " +
                    "'0', " +
                    "'||_Dolar', " +
                    "'0', " +
                    "'N/A', " +
                    "'0', " +
                    "NULL, " +
                    "NULL, " +
                    "'||_COMPLETED', " +
                    "'||_UPDATED', " +
                    "'||_CO_STAMP', " +
                    "'||_FormatoRecibo', " +
                    "NULL, " +
                    "NULL, " +
                    "NULL, " +
                    "NULL) ";
            }
        }

        /// <summary>
        /// Sets the payment counter on every TAPARAMETROS row for the area; nothing else narrows
        /// the update.
        /// </summary>
        public static string GenerateDocument
        {
            get
            {
                return
                    "UPDATE TAPARAMETROS SET NdPago='||_NumeroDoc' WHERE Area = '||_CodArea'";
            }
        }

        /// <summary>
        /// Inserts without a column list, so the value order must follow the table's column order.
        /// '||_C_CODIGOSEC' and '||_Fecha' each appear twice, and one string.Replace fills every
        /// occurrence.
        /// </summary>
        public static string InsertSaipaCxc
        {
            get
            {
                return
                    "INSERT INTO TASAIPA VALUES('||_CodArea','||_NumeroPago','000','||_Monto'," +
                    "'1','TP_',':',000000,'||_C_CODIGOSEC','||_Cliente',1,1,'19000101','19000101','||_Fecha','19000101','TP_||_C_CODIGOSEC','E','||_CodigoCliente',1,'||_Fecha', 1, '1111', 0.000000, 0.0000, '', 'A', '123', '||_CodigoBanco', '' ) ";
            }
        }

        /// <summary>
        /// The token names contain a dot and must be replaced exactly as written, dot included.
        /// </summary>
        public static string GetIpaCxc
        {
            get
            {
                return
                    "SELECT Monto From TASAIPA WHERE Area = '||_NDCabPago.CodArea' AND Tipo = '1' AND Numero = '||_NDCabPago.NumPago' AND Preparado = '000'";
            }
        }

        /// <summary>
        /// Has no tokens; it returns type '20' and '30' rows from TA_VENTAS across all areas.
        /// </summary>
        public static string GetCreditNoteAndPays
        {
            get
            {
                return "SELECT " +
                    "TipoV, " +
                    "NumFactura, " +
                    "CodArea, " +
                    "Monto " +
                    "FROM TA_VENTAS " +
                    "WHERE TipoV = '20' OR TipoV = '30'";
            }
        }

        #endregion

        #region SP CxC

        /// <summary>
        /// MAX collapses the match to one row, which holds NULL when no dispatch with status '7'
        /// exists for the route.
        /// </summary>
        public static string GetDispatchConfirm
        {
            get
            {
                return "SELECT TOP 1 MAX(NumDespacho) " +
                    "FROM TADESPACHO_H " +
                    "WHERE Status = '7' " +
                    " AND REPARTIDOR = '||_Ruta'";
            }
        }

        public static string PostDispatchConfirm
        {
            get
            {
                return
                    "INSERT INTO TADESPACHO (VALUES('||_VAREANUM'";
            }
        }

        public static string PostDispatchConfirmDet
        {
            get
            {
                return
                    "INSERT INTO TADESPACHO (VALUES('||_VAREANUM'";
            }
        }

        /// <summary>
        /// Has no tokens; it reads every hot key row.
        /// </summary>
        public static string GetHotKeys
        {
            get
            {
                return "SELECT Codigo,TECLA,descri,monto FROM TAHOTKEY";
            }
        }
        #endregion
        /// <summary>
        /// With no WHERE clause, every TALICENCIAS row receives the new key.
        /// </summary>
        public static string UpdateKey
        {
            get
            {
                return "Update TALICENCIAS Set KeyI = '||_Key'";
            }
        }

        /// <summary>
        /// Returns KeyI from every row; an empty result means no key is stored.
        /// </summary>
        public static string CheckExistKey
        {
            get
            {
                return "SELECT KeyI from TALICENCIAS";
            }
        }

        /// <summary>
        /// Each half of the UNION yields a row only when sysobjects lists that table as a user
        /// table; the row carries the table label and its current row count.
        /// </summary>
        public static string TCheckTable_TaSpIpName
        {
            get
            {
                return "SELECT 'TA_SPIP' Tabla,(SELECT COUNT(*) FROM TA_SPIP)Registros FROM dbo.sysobjects where id = object_id(N'[dbo].[TA_SPIP]') and OBJECTPROPERTY(id, N'IsUserTable') = 1  "+
                        "UNION ALL "+
                        "SELECT 'TAIPN',(SELECT COUNT(*) FROM TAIPN)Registros FROM dbo.sysobjects where id = object_id(N'[dbo].[TAIPN]') and OBJECTPROPERTY(id, N'IsUserTable') = 1";
            }
        }

        /// <summary>
        /// Copies every TAIPN row into TA_SPIP with the same ten columns, carrying Id values over
        /// unchanged.
        /// </summary>
        public static string TaspInsert_IpName_Migrate
        {
            get
            {
                return "INSERT INTO [TA_SPIP] ([Id],[Ip],[Nombre],[Usuario],[Clave],[ServicioImpresion],[NoEjecutar],[Folder],[Mapeo],[PathReport]) " +
                    "SELECT [Id],[Ip],[Nombre],[Usuario],[Clave],[ServicioImpresion],[NoEjecutar],[Folder],[Mapeo],[PathReport] FROM TAIPN";
            }
        }

        /// <summary>
        /// Only the address and print-service tokens vary; Id goes in as null, NoEjecutar as 'N'
        /// and Folder as 'Mapeo'.
        /// </summary>
        public static string TaspInsert_IpName
        {
            get
            {
                return "INSERT INTO [TA_SPIP] ([Id],[Ip],[Nombre],[Usuario],[Clave],[ServicioImpresion],[NoEjecutar],[Folder],[Mapeo],[PathReport]) " +
                    "VALUES (null,'||_FullIpName','', '000000','0', '||_ServicioImpFormat' ,'N','Mapeo','','') ";
            }
        }

        public static string Migrate_GetStationList
        {
            get
            {
                // The inner join leaves out any Estacion row that has no EstacionServicio row
                // matching its MachineId.
                return "SELECT EstacionServicio.EsServicio,Estacion.Host,Estacion.Serial,Estacion.Edo_Serial,Estacion.Tot_Serial,Estacion.Etiqueta,Estacion.Linea_Pdv,Estacion.Marca_Pdv,Estacion.Modelo_Pdv,Estacion.Chasis_Pdv,Estacion.Ult_Serial,Estacion.Fch_Ult_Serial,Estacion.Nombre_Pdv,Estacion.P_IP,Estacion.P_Name,Estacion.P_Port,Estacion.P_Port_dom,Estacion.P_Pw_d,Estacion.P_Net_Shr,Estacion.IP,Estacion.Name_Comp,Estacion.Name_Shr_Print,Estacion.Direct_Shr,Estacion.Dir_Local_Print,Estacion.Dir_Net_Print,Estacion.Dir_Fmt_Report,Estacion.Dir_Bin,Estacion.Dir_Fmt_Report_Etq,Estacion.Name_Printer,Estacion.Imprimir,Estacion.Exportar,Estacion.Formato_X,Estacion.Formato_Z,Estacion.Formato_FAC,Estacion.Formato_NC,Estacion.Formato_ND,Estacion.Formato_AC,Estacion.Formato_AD,Estacion.Formato_RA,Estacion.Formato_AJ,Estacion.TipoMaquinaFiscal,Estacion.Puerto,Estacion.MarcaId,Estacion.Copias,Estacion.Ut_Renglones,Estacion.C_MapPos FROM Estacion INNER JOIN EstacionServicio ON EstacionServicio.EstacionID = Estacion.MachineId";
            }
        }

        /// <summary>
        /// Despite the name, the getter returns a statement that drops the Migracion table; running
        /// it where that table does not exist raises an error.
        /// </summary>
        public static string CheckLocalInsert
        {
            get
            {
                return "DROP TABLE [Migracion] ";
            }

        }

    }
}
