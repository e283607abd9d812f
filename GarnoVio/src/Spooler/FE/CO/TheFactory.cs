/*
 * Turns a SAFACT sale or return into a FacturaGeneral document, sends it to a web service through
 * ServiceClient, and records the outcome in SQL Server and in a local SQLite queue of pending
 * requests. PutTransaccion is the entry point: it copies the request into instance fields, calls
 * ConstruirTransaccion, which uses the other Construir builders, and sends the result. It then
 * either stores the returned code, cufe and QR image through Tran_Exec_SqlServer_Auto and
 * Update_QR, or queues the request through AddPending. PostImpPend replays every queued request
 * through PutTransaccion. Conex_SAINT, Config, Fact and JsonFact are shared state that
 * PutTransaccion sets before the database, queue and log helpers read them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Spooler.DTO.FE.CO;
using TFHKAColVPEmision;
using QRCoder;

namespace GarnoVio.Spooler.FE.CO
{
    using static THelperSpooler;

    public partial class TheFactory : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Setup passed with each request. Its Empresa and Pass are the credentials for the service
        /// calls, and LogWrite_Update logs a copy of it with Pass cleared.
        /// </summary>
        private TConf _Config = new TConf();

        /// <summary>
        /// Document currently being processed; LogWrite_Update serializes it into every log entry.
        /// </summary>
        private SAFACT _Fact = new SAFACT();

        /// <summary>
        /// The whole request serialized to JSON by PutTransaccion. AddPending stores it as the
        /// payload that PostImpPend later deserializes and resends.
        /// </summary>
        private string _JsonFact = "";

        /// <summary>
        /// SQL Server connection string read by the update helpers and written, with its password
        /// masked, into the log.
        /// </summary>
        private string _Conex_SAINT = "";

        /// <summary>
        /// Together with _TipoFac and _CodSucu it is copied from the request by PutTransaccion; the
        /// same three values key the rows of the pending queue.
        /// </summary>
        private string _NumeroD = "";

        private string _CodSucu = "";

        private string _TipoFac = "";

        private string _NumeroZ = "";

        private string _NumeroP = "";

        private string _NumeroF = "";

        /// <summary>
        /// One client per instance; PutTransaccion points its endpoint at _sUrl_FE before each
        /// send.
        /// </summary>
        private ServiceClient _ServiceClient = new ServiceClient();

        private string _Pais = "";

        public TheFactory()
        {

        }

        /// <summary>
        /// Stores the connection string through the Conex_SAINT property, which writes
        /// _Conex_SAINT.
        /// </summary>
        public TheFactory(string sConex_SAINT)
        {
            Conex_SAINT = sConex_SAINT;
        }

        /// <summary>
        /// Runs sSql on SQL Server with four typed parameters named by _NroUnico, _Codigo,
        /// _HaciendaRespuesta and _QR, so sSql must use exactly those names.
        /// Tran_Exec_SqlServer_Auto passes the conversion-update script here. byQRCO is null when
        /// QR generation failed. Failures are recorded on this instance through InternalServerError
        /// rather than thrown, and the affected row count is not checked.
        /// </summary>
        public void Update_QR(string sSql, string sNroUnico, string sCodigo, string sHaciendaRespuesta, byte[] byQRCO = null)
        {
            OK();

            ITDbManager dbManager = new TDbManager(DataProvider.SQLServer);

            try
            {
                dbManager.ConnectionString = Conex_SAINT;
                dbManager.Open(timeout: 30);

                // A nonzero Error after Open takes the else branch, which records the manager's
                // exception text with the UPDATE_CONV_BD prefix.
                if (dbManager.Error == 0)
                {
                    dbManager.CreateParameters(4);
                    dbManager.AddParameters(0, _NroUnico, sNroUnico, ParameterDirection.Input, SqlDbType.Int);
                    dbManager.AddParameters(1, _Codigo, sCodigo, ParameterDirection.Input, SqlDbType.Int);
                    dbManager.AddParameters(2, _HaciendaRespuesta, sHaciendaRespuesta, ParameterDirection.Input, SqlDbType.VarChar);
                    dbManager.AddParameters(3, _QR, byQRCO, ParameterDirection.Input, DbType.Binary);

                    int iTot = dbManager.ExecuteNonQuery(CommandType.Text, sSql);
                }
                else
                {
                    InternalServerError(dbManager.Error, "UPDATE_CONV_BD: " + dbManager.Exception, TTypeError.SQL, "");
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex, _SPOOLERRORCONSULTADATABASE, "");
            }
            finally
            {
                // Disposed in finally so the connection is released whether the update succeeded,
                // failed or threw.
                dbManager.Dispose();
                dbManager = null;
            }
        }

        /// <summary>
        /// First step of a two-step SQL Server write for an accepted document. It runs
        /// _SQL_TRAN_AUTO with the unique number and response text substituted in. Only if both
        /// this instance and the DAL then report success does it run the conversion-update script
        /// through Update_QR, with the code, the full response text and the QR image. A DAL failure
        /// is copied to this instance so that PutTransaccion sees it through IsOK.
        /// </summary>
        void Tran_Exec_SqlServer_Auto(short nOpcion, string sNroUnico, string sCodigo, string sHaciendaRespuesta, byte[] byQRCO = null)
        {
            OK();

            TBase_ExecScript_DAL _DAL = new TBase_ExecScript_DAL();

            try
            {
                // The number is inlined as text rather than passed as a parameter; PutTransaccion
                // builds sNroUnico from the numeric NroUnico with ToString.
                string _saql = _SQL_TRAN_AUTO.Replace("@NUMEROUNICO", sNroUnico.ToString());

                // The response text is quoted by TSqlText and inlined only when it has at most 60
                // characters; a 61-character value becomes an empty string here. Update_QR still
                // receives the full text as a parameter.
                _saql = _saql.Replace(_HaciendaRespuesta, TSqlText(sHaciendaRespuesta.Length <= 60 ? sHaciendaRespuesta : ""));

                int iTot = _DAL.Tran_Exec_SqlServer(Conex_SAINT, _saql);

                if (IsOK && _DAL.IsOK)
                {
                    _saql = _SQL_TRAN_UPDATE_CONVERSION_FACTURAS_FISCALES_COLOMBIA_CUFE;

                    Update_QR(_saql, sNroUnico, sCodigo, sHaciendaRespuesta, byQRCO);
                }
                else
                {
                    // Copies the DAL's error code and message onto this instance so callers see
                    // the failure.
                    InternalServerError(_DAL.Error, _DAL.Mensaje, TTypeError.SQL, "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded both on this instance's status and through Traza.
                InternalServerError(ex, _SPOOLERRORCONSULTADATABASE, "");

                Traza(_SPOOLERRORCONSULTADATABASE + ex.Message);
            }
            finally
            {
                _DAL.Dispose();
                _DAL = null;
            }
        }

        /// <summary>
        /// Variant used by PutTransaccion's failure paths. It runs only _SQL_TRAN_AUTO with the
        /// unique number substituted and never calls Update_QR. Only a thrown exception changes
        /// this instance's status; an error reported by the DAL stays on the DAL object, which is
        /// then disposed.
        /// </summary>
        void Tran_Exec_SqlServer_Auto(short nOpcion, string sNroUnico)
        {
            OK();

            TBase_ExecScript_DAL _DAL = new TBase_ExecScript_DAL();

            try
            {
                string _saql = _SQL_TRAN_AUTO.Replace("@NUMEROUNICO", sNroUnico.ToString());

                int iTot = _DAL.Tran_Exec_SqlServer(Conex_SAINT, _saql);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, _SPOOLERRORCONSULTADATABASE, "");

                Traza(_SPOOLERRORCONSULTADATABASE + ex.Message);
            }
            finally
            {
                _DAL.Dispose();
                _DAL = null;
            }
        }

        /// <summary>
        /// Maps a SAFACT onto the FacturaGeneral sent by PutTransaccion, with amounts passed
        /// through stDo. For example, TGravable 100, TExento 50 and Descuentos 10 give
        /// totalSinImpuestos 160, and MtoTotal 169 gives totalBrutoConImpuesto 179. Items, taxes,
        /// payments and, for returns, referenced documents come from the other Construir methods.
        /// Any exception raised here is caught by PutTransaccion and reported as _FE_CANTBUILD.
        /// </summary>
        public FacturaGeneral ConstruirTransaccion(SAFACT V)
        {
            // This local shadows the _Fact field, which this method never touches.
            FacturaGeneral _Fact = new FacturaGeneral();

            // Removes the numbering prefix from the document number: NumeroD "PRE123" with
            // ValueStr "PRE" gives "123". Replace removes every occurrence, not only a leading
            // one.
            _Fact.consecutivoDocumento = V.NumeroD.Replace(V.Correlsis.ValueStr, "");

            _Fact.anticipos = null;

            _Fact.autorizado = null;

            _Fact.cantidadDecimales = "2";

            _Fact.cargosDescuentos = null;

            _Fact.cliente = ConstruirCliente(V); 

            _Fact.condicionPago = null;

            // Placeholder sized to the item count; ConstruirDetalles replaces it further down.
            _Fact.detalleDeFactura = new FacturaDetalle[V.ITEMFAC.Count];

            _Fact.fechaEmision = V.FechaE.ToString(_P_Fecha);

            _Fact.moneda = _M_COP;

            // Built from the Correlsis value and its Desde member; debit notes overwrite it with
            // "N/A" below.
            _Fact.rangoNumeracion = string.Format("Resolución No. {0} del {1}", V.Correlsis.ValueStr, V.Correlsis.Desde);

            _Fact.redondeoAplicado = "0.00";

            _Fact.tipoDocumento = _T_Venta;

            _Fact.tipoOperacion = _T_Op_Estandar;

            _Fact.totalBaseImponible = stDo(V.TGravable);

            _Fact.totalBrutoConImpuesto = stDo(V.MtoTotal + V.Descuentos);

            _Fact.totalMonto = stDo(V.MtoTotal);

            _Fact.totalProductos = V.ITEMFAC.Count.ToString();

            _Fact.totalSinImpuestos = stDo(V.TGravable + V.TExento + V.Descuentos);

            _Fact.detalleDeFactura = ConstruirDetalles(V);

            _Fact.mediosDePago = ConstruirPagos(V);

            // The header discount becomes one document-level entry. Its percentage divides by
            // Monto, so Descuentos 10 on Monto 200 gives 5. A Monto of zero with a positive
            // discount throws DivideByZeroException, which PutTransaccion reports as a build
            // failure.
            if (V.Descuentos > 0)
            {
                CargosDescuentos _Des = new CargosDescuentos();

                _Des.codigo = "11";

                _Des.descripcion = _CD_Descuento;

                _Des.indicador = "false";

                _Des.monto = stDo(V.Descuentos);

                _Des.montoBase = stDo(V.Monto);

                _Des.porcentaje = stDo(V.Descuentos * 100 / V.Monto);

                _Des.secuencia = "0";

                _Fact.cargosDescuentos = new CargosDescuentos[] { _Des };

                _Fact.totalDescuentos = stDo(V.Descuentos);
            }

            // General taxes and a single totals entry exist only when there is a taxable base.
            // ConstruirImpuestos runs twice here, once for the array and once only for its length;
            // the sized array is then replaced by the first result.
            if (V.TGravable > 0)
            {
                FacturaImpuestos[] _Impuestos = ConstruirImpuestos(V);

                _Fact.impuestosGenerales = new FacturaImpuestos[ConstruirImpuestos(V).Length];

                _Fact.impuestosGenerales = _Impuestos;

                ImpuestosTotales _ITotales = new ImpuestosTotales();

                _ITotales.codigoTOTALImp = _T_Venta;

                _ITotales.montoTotal = stDo(V.MontoImp);

                _Fact.impuestosTotales = new ImpuestosTotales[] { _ITotales };
            }

            // The consumption tax total overwrites the first totals entry. When TGravable is not
            // above zero, a one-entry totals array is created here first.
            if (V.CancelI > 0)
            {
                if (_Fact.impuestosTotales == null) _Fact.impuestosTotales = new ImpuestosTotales[1];

                ImpuestosTotales _ITotales = new ImpuestosTotales();

                _ITotales.codigoTOTALImp = TAX_INC;

                _ITotales.montoTotal = stDo(V.CancelI);

                _Fact.impuestosTotales[0] = _ITotales;
            }

            // Returns become credit notes that reference the original through
            // ConstruirDocReferenciado. When Notas10 equals _MontoCero the type switches to a
            // debit note with no numbering range; that same test picks the status and reason
            // inside ConstruirDocReferenciado.
            if (V.TipoFac == _T_DevFf)
            {
                _Fact.tipoDocumento = _T_Nota_Cred;

                // This one-slot array is replaced at once by the two-entry result of
                // ConstruirDocReferenciado.
                _Fact.documentosReferenciados = new DocumentoReferenciado[1];

                _Fact.documentosReferenciados = ConstruirDocReferenciado(V);

                if (V.Notas10 == _MontoCero)
                {
                    _Fact.tipoDocumento = _T_Nota_Deb;

                    _Fact.rangoNumeracion = "N/A";
                }
            }

            return _Fact;
        }

        /// <summary>
        /// Builds the buyer block from the SAFACT header and its oSACLIECol data. The
        /// identification number and type appear both on the client and in its legal information.
        /// The verification digit is filled only when TipoIdentificacion is 6 and is an empty
        /// string otherwise. Email and Telef must not be null, since Contains and Replace are
        /// called on them.
        /// </summary>
        public Cliente ConstruirCliente(SAFACT V)
        {
            Cliente _Client = new Cliente();

            _Client.actividadEconomicaCIIU = V.oSACLIECol.ActividadEconomica;

            _Client.email = V.Email;

            _Client.nombreComercial = null;

            _Client.nombreContacto = null;

            _Client.nombreRazonSocial = V.Descrip;

            _Client.nota = null;

            // Notification is requested only when the email contains an @; the email is placed on
            // the recipient either way.
            _Client.notificar = !V.Email.Contains("@") ? "false" : "true";

            _Client.numeroDocumento = V.oSACLIECol.ID3;

            _Client.numeroIdentificacionDV = V.oSACLIECol.TipoIdentificacion == 6 ? V.oSACLIECol.DigitoVerificador.ToString() : "";

            _Client.segundoNombre = null;

            _Client.telefax = null;

            // Every + is removed, so "+1234" becomes "1234"; the recipient below gets the same
            // value.
            _Client.telefono = V.Telef.Replace("+", "");

            _Client.tipoIdentificacion = V.oSACLIECol.TipoIdentificacion.ToString();

            _Client.tipoPersona = "1";

            // These pre-sized arrays are replaced later in this method by single-element arrays.
            _Client.destinatario = new Destinatario[1];

            _Client.detallesTributarios = new Tributos[2];

            _Client.responsabilidadesRut = new Obligaciones[2];

            Direccion _Dir = new Direccion();

            _Dir.aCuidadoDe = null;

            _Dir.aLaAtencionDe = null;

            _Dir.bloque = null;

            _Dir.buzon = null;

            _Dir.calle = null;

            _Dir.calleAdicional = null;

            _Dir.ciudad = V.oSACLIECol.CiudadDescrip;

            // The department code is the first two characters of the city code and the
            // municipality is the whole code: CiudadCod 12345 gives "12" and "12345".
            _Dir.codigoDepartamento = THelper.TLeft(string.Format("{0}", V.oSACLIECol.CiudadCod), 2);

            _Dir.correccionHusoHorario = null;

            _Dir.departamento = V.oSACLIECol.EstadoDescrip;

            _Dir.departamentoOrg = null;

            // The two address lines are joined with no separator between them.
            _Dir.direccion = V.Direc1 + V.Direc2;

            _Dir.distrito = null;

            _Dir.habitacion = null;

            _Dir.lenguaje = "CO";

            _Dir.localizacion = null;

            _Dir.municipio = string.Format("{0}", V.oSACLIECol.CiudadCod);

            _Dir.nombreEdificio = null;

            _Dir.numeroEdificio = null;

            _Dir.numeroParcela = null;

            _Dir.pais = _P_Pais;

            _Dir.piso = null;

            _Dir.region = null;

            _Dir.subDivision = null;

            _Dir.ubicacion = null;

            _Dir.zonaPostal = V.oSACLIECol.ZipCode;

            _Client.direccionFiscal = _Dir;

            InformacionLegal _InfLeg = new InformacionLegal();

            _InfLeg.codigoEstablecimiento = "1";

            _InfLeg.nombreRegistroRUT = V.Descrip;

            _InfLeg.numeroIdentificacion = V.oSACLIECol.ID3;

            _InfLeg.numeroIdentificacionDV = V.oSACLIECol.TipoIdentificacion == 6 ? V.oSACLIECol.DigitoVerificador.ToString() : "";

            _InfLeg.numeroMatriculaMercantil = null;

            _InfLeg.prefijoFacturacion = null;

            _InfLeg.tipoIdentificacion = V.oSACLIECol.TipoIdentificacion.ToString();

            _Client.informacionLegalCliente = _InfLeg;

            Destinatario _Dest = new Destinatario();

            _Dest.canalDeEntrega = "1";

            // The scheduled date is the current time when the document is built, not the invoice
            // date.
            _Dest.fechaProgramada = DateTime.Now.ToString(_P_Fecha);

            _Dest.mensajePersonalizado = null;

            _Dest.nitProveedorReceptor = _TipoFactura_CXCL;

            _Dest.telefono = V.Telef.Replace("+", "");

            _Dest.email = new string[] { V.Email };
            _Client.destinatario = new[] { _Dest };

            Tributos _Trib = new Tributos();

            _Trib.codigoImpuesto = _T_Venta;

            _Trib.extras = null;

            _Client.detallesTributarios = new[] { _Trib };

            Obligaciones _Obliga = new Obligaciones();

            _Obliga.obligaciones = V.oSACLIECol.ResponsabilidadesFiscales;

            _Obliga.regimen = V.oSACLIECol.RegimenFiscal;

            _Obliga.extras = null;

            _Client.responsabilidadesRut = new[] { _Obliga };

            return _Client;
        }

        /// <summary>
        /// Builds one FacturaDetalle per ITEMFAC entry, stored at index NroLinea - 1. Line numbers
        /// must therefore run from 1 to the item count with no gaps or repeats. A number outside
        /// that range throws IndexOutOfRangeException, and a repeat overwrites an earlier line and
        /// leaves another slot null.
        /// </summary>
        public FacturaDetalle[] ConstruirDetalles(SAFACT V)
        {
            FacturaDetalle[] _Det = new FacturaDetalle[V.ITEMFAC.Count-1+1];

            int i = 0;

            foreach (var items in V.ITEMFAC)
            {
                FacturaDetalle _det = new FacturaDetalle();

                _det.cantidadPorEmpaque = _UNIDAD_MEDIDA;

                _det.cantidadReal = stDo(items.Cantidad);

                _det.cantidadRealUnidadMedida = _UNIDAD_MEDIDA;

                _det.cantidadUnidades = UNID_METRICAS;

                _det.codigoProducto = items.CodItem;

                _det.descripcion = items.Descrip1;

                // Descrip2 and Descrip3 are joined directly; the empty string adds nothing between
                // them.
                _det.descripcionTecnica = items.Descrip2 + "" + items.Descrip3;

                _det.estandarCodigo = INDUSTRIA_ESTANDAR;

                _det.estandarCodigoProducto = INDUSTRIA_ESTANDAR;

                _det.marca = "";

                _det.muestraGratis = "false";

                // The tax-inclusive total adds the item tax to TotalItem: 100 plus 19 gives 119.
                _det.precioTotal = stDo(items.TotalItem + items.MontoImp);

                _det.precioTotalSinImpuestos = stDo(items.TotalItem);

                _det.precioVentaUnitario = stDo(items.PriceO);

                _det.secuencia = items.NroLinea.ToString();

                _det.unidadMedida = _UNIDAD_MEDIDA;

                // The discount amount is the drop from PriceO to Precio times the quantity. The
                // percentage sets Descto against PriceO times the quantity. PriceO 50, Precio 45,
                // Cantidad 2 and Descto 10 give amount 10, base 100 and 10 percent. Abs keeps a
                // negative Descto from giving a negative percentage. A zero PriceO or Cantidad
                // with a nonzero Descto throws DivideByZeroException.
                if (Math.Abs(items.Descto) > 0)
                {
                    CargosDescuentos _Des = new CargosDescuentos();

                    _Des.codigo = "11";

                    _Des.descripcion = _D_DESC;

                    _Des.indicador = "false";

                    _Des.monto = stDo((items.PriceO - items.Precio) * items.Cantidad);

                    _Des.montoBase = stDo(items.PriceO * items.Cantidad);

                    decimal decen = (decimal)100 * items.Descto / (items.PriceO * items.Cantidad);

                    _Des.porcentaje = stDo(Math.Abs(decen));

                    _Des.secuencia = "0";

                    _det.cargosDescuentos = new CargosDescuentos[] { _Des };
                }

                // Only non-exempt items carry tax detail and a per-line tax total; exempt items
                // leave both null.
                if (items.EsExento == 0)
                {
                    FacturaImpuestos _Imp = new FacturaImpuestos();

                    _Imp.baseImponibleTOTALImp = stDo(items.TGravable);

                    _Imp.codigoTOTALImp = _T_Venta;

                    _Imp.porcentajeTOTALImp = stDo(items.MtoTax);

                    _Imp.valorTOTALImp = stDo(items.MontoImp);

                    _det.impuestosDetalles = new FacturaImpuestos[] { _Imp };

                    ImpuestosTotales _ImpTot = new ImpuestosTotales();

                    _ImpTot.codigoTOTALImp = _T_Venta;

                    _ImpTot.montoTotal = stDo(items.MontoImp);

                    _det.impuestosTotales = new ImpuestosTotales[] { _ImpTot };
                }

                _Det[items.NroLinea - 1] = _det;
            }

            return _Det;
        }

        /// <summary>
        /// Makes one general tax entry per TAXES element, in list order. When CancelI is positive
        /// the array grows by _FacturaImpuesto slots, with the existing entries copied to the
        /// front. This method fills none of the added slots, so they stay null.
        /// </summary>
        public FacturaImpuestos[] ConstruirImpuestos(SAFACT V)
        {
            FacturaImpuestos[] _Impuestos = new FacturaImpuestos[V.TAXES.Count-1+1];

            int i = 0;

            foreach (var tax in V.TAXES)
            {
                FacturaImpuestos _Imp = new FacturaImpuestos();

                _Imp.baseImponibleTOTALImp = stDo(tax.TGravable);

                _Imp.codigoTOTALImp = _T_Venta;

                _Imp.porcentajeTOTALImp = stDo(tax.MtoTax);

                _Imp.unidadMedida = _UNIDAD_MEDIDA;

                _Imp.valorTOTALImp = stDo(tax.Monto);

                _Impuestos[i] = _Imp;

                i++;
            }

            if (V.CancelI > 0)
            {
                int sc = _Impuestos.Length;

                // Holds the original entries while _Impuestos is reallocated at the larger size.
                FacturaImpuestos[] _FactTemp = new FacturaImpuestos[sc];

                Array.Copy(_Impuestos, _FactTemp, sc);

                _Impuestos = new FacturaImpuestos[_Impuestos.Length + _FacturaImpuesto];

                Array.Copy(_FactTemp, _Impuestos, _Impuestos.Length - _FacturaImpuesto);
            }

            return _Impuestos;
        }

        /// <summary>
        /// Returns a single payment entry. Cash (CancelC) wins over card (CancelT) when both are
        /// positive. Any positive Credito replaces both the means and the method with the credit
        /// codes, and with all three at zero the contado defaults remain. numeroDias is the day
        /// difference from FechaE to FechaV, so a due date 30 days after issue gives "30".
        /// </summary>
        public MediosDePago[] ConstruirPagos(SAFACT V)
        {
            string _Medio = _MedioDePago_Contado;

            if (V.CancelC > 0)
            {
                _Medio = _M_EFE;
            }
            else if (V.CancelT > 0)
            {
                _Medio = _M_Tarj;
            }

            string _Metodo = _MetDePago_Cont;

            if (V.Credito > 0)
            {
                _Metodo = _MetDePago_Cre;

                _Medio = _MedioDePago_Cre;
            }

            MediosDePago _MedioPago = new MediosDePago();

            _MedioPago.codigoBanco = null;

            _MedioPago.codigoCanalPago = null;

            _MedioPago.codigoReferencia = null;

            _MedioPago.extras = null;

            _MedioPago.fechaDeVencimiento = V.FechaV.ToString(_P_Fecha);

            _MedioPago.medioPago = _Medio;

            _MedioPago.metodoDePago = _Metodo;

            _MedioPago.nombreBanco = null;

            _MedioPago.numeroDeReferencia = "0";

            _MedioPago.numeroDias = THelperDateTime.TDateDiff(TDateInterval.tdiDay, V.FechaE, V.FechaV).ToString();

            _MedioPago.numeroTransferencia = null;

            MediosDePago[] _MedBuuild = new MediosDePago[1];

            _MedBuuild[0] = _MedioPago;

            return _MedBuuild;
        }

        /// <summary>
        /// Returns two references to the same original document held in DevDet, with internal codes
        /// _codigoInterno and _codigoInterno + 1. Status and reason default to "2" and "Ajuste
        /// Directo"; a Notas10 equal to _MontoCero gives "1" and "Devolucion Parcial".
        /// </summary>
        public DocumentoReferenciado[] ConstruirDocReferenciado(SAFACT V)
        {
            DocumentoReferenciado[] _Docs = new DocumentoReferenciado[2];

            List<int> c = new List<int> { 
                    _codigoInterno, 
                    _codigoInterno + 1 
            };

            string _codigoEstatus = "2";

            string _descripcionMotivo = "Ajuste Directo";

            if (V.Notas10 == _MontoCero)
            {
                _codigoEstatus = "1";

                _descripcionMotivo = "Devolucion Parcial";
            }

            // Entries are written from index _DocumentosReferenciados into a two-slot array, so
            // both fit only when that value is 0.
            int j = _DocumentosReferenciados;

            foreach (var i in c)
            {
                DocumentoReferenciado _requestType = new DocumentoReferenciado();

                _requestType.codigoEstatusDocumento = _codigoEstatus;

                _requestType.codigoInterno = i.ToString();

                _requestType.cufeDocReferenciado = V.DevDet.HaciendaRespuesta;

                _requestType.descripcion = new[] { _descripcionMotivo };

                _requestType.fecha = V.DevDet.Fecha.ToString(_P_Fecha);

                _requestType.numeroDocumento = V.DevDet.NumeroD;

                _Docs[j] = _requestType;

                j++;
            }

            return _Docs;
        }

        /// <summary>
        /// Declared with new, so it hides the base class member: code in this class uses
        /// _Conex_SAINT, while access typed as the base class reaches the base member instead.
        /// </summary>
        public new string Conex_SAINT
        {
            get
            {
                return _Conex_SAINT;
            }
            set
            {
                _Conex_SAINT = value;
            }
        }

        public TConf Config
        {
            get
            {
                return _Config;
            }
            set
            {
                _Config = value;
            }
        }

        public SAFACT Fact
        {
            get
            {
                return _Fact;
            }
            set
            {
                _Fact = value;
            }
        }

        public string JsonFact
        {
            get
            {
                return _JsonFact;
            }
            set
            {
                _JsonFact = value;
            }
        }

        public string NumeroD
        {
            get
            {
                return _NumeroD;
            }
            set
            {
                _NumeroD = value;
            }
        }

        public string TipoFac
        {
            get
            {
                return _TipoFac;
            }
            set
            {
                _TipoFac = value;
            }
        }

        public string NumeroZ
        {
            get
            {
                return _NumeroZ;
            }
            set
            {
                _NumeroZ = value;
            }
        }

        public string NumeroP
        {
            get
            {
                return _NumeroP;
            }
            set
            {
                _NumeroP = value;
            }
        }

        public string NumeroF
        {
            get
            {
                return _NumeroF;
            }
            set
            {
                _NumeroF = value;
            }
        }

        public string CodSucu
        {
            get
            {
                return _CodSucu;
            }
            set
            {
                _CodSucu = value;
            }
        }

        public virtual string Pais 
        {
            get
            {
                return _Pais;
            }
            set
            {
                _Pais = value;
            }
        }

        public virtual bool IsOffline { get; set; }

        /// <summary>
        /// Encodes sData as a QR code with error correction level Q, UTF-8 ECI mode and requested
        /// version 15. It renders 20 pixels per module and returns the bitmap bytes in BMP format.
        /// Any exception yields null, which PutTransaccion passes on to Update_QR as the image.
        /// </summary>
        public byte[] QR(string sData)
        {
            QRCodeGenerator _qrCode = new QRCodeGenerator();

            try
            {
                QRCodeData qrcd = _qrCode.CreateQrCode(sData, QRCodeGenerator.ECCLevel.Q, false, true, QRCodeGenerator.EciMode.Utf8, 15);

                QRCode qr = new QRCode(qrcd);

                Bitmap bmap = qr.GetGraphic(20);

                MemoryStream ms = new MemoryStream();

                bmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

                return ms.GetBuffer();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Validates the request, sends the built document and records the outcome, logging every
        /// run in finally. The connection-string check is skipped when bIsOffline is true, which is
        /// how PostImpPend replays queued requests. After validation there are three outcomes. An
        /// accepted code stores results in SQL Server and removes the queue row. A rejected code
        /// queues the request with _3 and runs the _6 script. A build failure queues it with _Libre
        /// and runs the _1 script.
        /// </summary>
        public TInfoEstatus_DTO PutTransaccion(PrintJson objP, short nOpcion = 0, bool bIsOffline = false)
        {
            TInfoEstatus_DTO _Return = new TInfoEstatus_DTO();

            string _js = "";

            try
            {
                if (THelperValidate.TIsNullOrEmpty(objP.Conex_SAINT) && !bIsOffline)
                {
                    _Return.InternalServerError(_CONEXIONNOSUMINISTRADA, TTypeError.VALIDATION, "");
                }
                else if (THelperValidate.TIsNull(objP.Config))
                {
                    _Return.InternalServerError(_NOSEENCONTROLSETUP, TTypeError.VALIDATION, "");
                }
                else if (THelperValidate.TIsNull(objP.Fact))
                {
                    _Return.InternalServerError(_NOLLECARGAR_EL_DOCUMENTO, TTypeError.VALIDATION, "");
                }
                else if (THelperValidate.TIsNull(objP.Fact.ITEMFAC))
                {
                    _Return.InternalServerError(_NOSEPUEDEIMPRIMIR_DOCUMENTOVACIO, TTypeError.VALIDATION, "");
                }
                else
                {
                    // These assignments must come before any helper call: AddPending stores
                    // JsonFact, the SQL helpers and LogWrite_Update read Conex_SAINT, and
                    // LogWrite_Update also logs Config and Fact.
                    JsonFact = THelperJson.TSerializeObjectOrDefault(objP);//GERNERAL EN JSON

                    Conex_SAINT = objP.Conex_SAINT;//CADENA CONEXION

                    Config = objP.Config;//CONFIGURACION SPOOLER

                    Fact = objP.Fact;//TRANSACCION A IMPRIMIR

                    NumeroD = objP.Fact.NumeroD; //NÚMERO DE DOCUMENTO

                    TipoFac = objP.Fact.TipoFac;

                    CodSucu = objP.Fact.CodSucu;

                    _ServiceClient.Endpoint.Address = new EndpointAddress(_sUrl_FE);

                    DocumentResponse _ResponseBillInitial = new DocumentResponse();

                    FacturaGeneral _FactBuild = new FacturaGeneral();

                    try
                    {
                        _FactBuild = ConstruirTransaccion(objP.Fact);

                        _js = THelperJson.TSerializeObjectOrDefault(_FactBuild);
                    }
                    catch (Exception)
                    {
                        _Return.InternalServerError(_FE_CANTBUILD, TTypeError.VALIDATION, ""); //verificar construccion de la factura
                    }

                    // _Return is still OK here only if ConstruirTransaccion did not throw.
                    if (_Return.IsOK)
                    {
                        // Result blocks this thread until the service replies; an exception from
                        // the call reaches the outer catch.
                        _ResponseBillInitial = _ServiceClient.EnviarAsync(objP.Config.Empresa, objP.Config.Pass, _FactBuild, "true").Result;

                        byte[] byt = null;

                        string _MsjInicial = _ResponseBillInitial.mensaje;

                        string _rFact = _ResponseBillInitial.resultado;

                        int? _CodInicial = _ResponseBillInitial?.codigo;

                        // Accepted codes are c_0 and the range c_50 to c_99 inclusive. Any other
                        // code, or a missing one, takes the rejection branch.
                        if (_CodInicial != null && (_CodInicial == c_0 || (_CodInicial >= c_50 && _CodInicial <= c_99)))
                        {
                            // The QR text chains each labelled constant with its value. Amounts go
                            // through stDo, and the cufe from the initial response ends the text.
                            string _Mens_QR = "" + _Title_DateDesde + objP.Fact.NumeroD +
                                                  _Name_DateHasta + objP.Fact.FechaE.ToString(_P_Fecha1) +
                                                  _NIT_DateHasta + objP.Fact.oSACLIECol.ID3 +
                                                  _TIPOFACTURA_DATA + objP.Fact.oPConf?.idFiscal +
                                                  _DATA_TOTAL + stDo(objP.Fact.Monto) +
                                                  _ESTADOFE_VALIDO +
                                                  _METODOVALIDACION_4 + stDo(objP.Fact.MontoImp) +
                                                  _CUFE + stDo(objP.Fact.MtoTotal) +
                                                  _DATA_SEPARATRES_CUFE + _ResponseBillInitial?.cufe + "";

                            byt = QR(_Mens_QR);//CONVIERTO A BITSTREAM

                            string _cfe = _ResponseBillInitial.cufe;

                            if (_ResponseBillInitial != null)
                            {
                                // For the _SendBillSync code the cufe comes from a status query by
                                // document number, replacing the one in the initial response.
                                if (_ResponseBillInitial.codigo == _SendBillSync)
                                {
                                    DocumentStatusResponse _ResponseBill = _ServiceClient.EstadoDocumentoAsync(objP.Config.Empresa, objP.Config.Pass, objP.Fact.NumeroD).Result;

                                    _cfe = _ResponseBill.cufe;
                                }
                            }

                            // Stores the response code, the cufe and the QR image for this
                            // NroUnico.
                            Tran_Exec_SqlServer_Auto(_0, objP.Fact.NroUnico.ToString(), _ResponseBillInitial.codigo.ToString(), _cfe, byt);

                            // Copies this instance's status, set by the SQL helpers, into the
                            // result, so a database failure turns an accepted send into an error
                            // result.
                            _Return.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.PRINT, "");

                            if (IsOK)
                            {
                                // The queue row is removed only after the database update
                                // succeeded, so a failed update leaves the request queued for
                                // PostImpPend.
                                FE_ImpPend_Del_Regs(objP.Fact.NumeroD, objP.Fact.TipoFac, objP.Fact.CodSucu);
                            }
                        }
                        else
                        {
                            // The service message goes in the Cufe position, so the queue row
                            // keeps the rejection text in that column.
                            AddPending(_3, objP.Fact, _ResponseBillInitial.codigo, _ResponseBillInitial.mensaje);

                            // The message becomes the code, then the description, then each
                            // validation message on its own line.
                            string errorMessage = "Error encontrado: " + _ResponseBillInitial.codigo.ToString();

                            errorMessage += ". Descripcion: " + _ResponseBillInitial.mensaje;

                            if (_ResponseBillInitial.mensajesValidacion != null)
                            {
                                foreach (string desc in _ResponseBillInitial.mensajesValidacion)
                                {
                                    errorMessage += _NL + desc;
                                }
                            }

                            Tran_Exec_SqlServer_Auto(_6, objP.Fact.NroUnico.ToString());

                            LogWrite_Update(_W_LOG + _ERR_LOG, errorMessage);

                            _Return.InfoEstatus(_ResponseBillInitial.codigo, errorMessage, (HttpStatusCode)500, TTypeError.PRINT, "");
                        }
                    }
                    else
                    {
                        // Build failure: the request is queued with _Libre, a zero code and an
                        // empty cufe, and the built object, if any, is logged.
                        AddPending(_Libre, objP.Fact);

                        Tran_Exec_SqlServer_Auto(_1, objP.Fact.NroUnico.ToString());

                        string _objt = _FactBuild != null ? THelperJson.TSerializeObjectOrDefault(_FactBuild) : null;

                        LogWrite_Update(_W_LOG + _ERR_LOG, _objt);
                    }
                }
            }
            catch (Exception ex)
            {
                _Return.InternalServerError(ex, _SPOOLERRORCONSULTADATABASE, "");
            }
            finally
            {
                // _js is still empty if building failed, so the log entry then ends with "FIN: "
                // alone.
                LogWrite_Update(_W_LOG + _ERR_LOG, "FIN: " + _js); 
            }

            return _Return;
        }

        /// <summary>
        /// Writes v to a log named s plus a timestamp, after prepending three context sections.
        /// Because each step prepends, the entry reads in this order: the Fact JSON, the Config
        /// JSON, the connection string, then v. Each section has its own empty catch, so a failure
        /// drops only that section.
        /// </summary>
        void LogWrite_Update(string s, string v)
        {
            try
            {
                SqlConnectionStringBuilder _Builder = new SqlConnectionStringBuilder(Conex_SAINT);

                // The connection-string password is replaced with *** before it is logged.
                if (!string.IsNullOrEmpty(_Builder.Password))
                {
                    _Builder.Password = "***";
                }

                v = _C_SAINT + _Builder.ConnectionString + _NL + v;
            }
            catch { }

            try
            {
                // Config is cloned through a JSON round trip, so clearing Pass on the copy leaves
                // the Config used for sending unchanged.
                TConf _SafeConfig = Config == null ? null : THelperJson.TDeserializeObjectOrDefault<TConf>(THelperJson.TSerializeObjectOrDefault(Config));

                if (_SafeConfig != null)
                {
                    _SafeConfig.Pass = null;
                }

                v = _sep_setup + (_SafeConfig == null ? null : THelperJson.TSerializeObjectOrDefault(_SafeConfig)) + _NL + v;
            }
            catch { }

            try
            {
                v = _sep_fact + (Fact == null ? null : THelperJson.TSerializeObjectOrDefault(Fact)) + _NL + v;
            }
            catch { }

            try
            {
                // A null or empty message is logged as NULL.
                THelperLog.LogWrite(s + DateTime.Now.ToString("yyyy-MM-dd HHH:mm:ss"), THelperValidate.TIsNullOrEmpty(v) ? "NULL" : v);
            }
            catch { }
        }

        /// <summary>
        /// Empty finalizer; it does no cleanup.
        /// </summary>
        ~TheFactory()
        {
        }

        /// <summary>
        /// Reads every TFECO_ImpPend row from the SQLite store _sBD. A database error reported
        /// through Error leaves Data empty without changing Info; only a thrown exception marks
        /// Info as failed.
        /// </summary>
        public TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend> GetImpPend(short nOpcion = 0)
        {
            TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend> _Return = new TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend>();

            TIDBMSQLite _DBManager = new TDBMSQLite();

            try
            {
                List<TFECO_ImpPend> _List = _DBManager.GetList<TFECO_ImpPend>(_sBD, true, ExtBDSqlite.No);

                if (_DBManager.Error == _0)
                {
                    if (!THelperValidate.TIsNull(_List))
                    {
                        _Return.Data.AddRange(_List);
                    }
                }
            }
            catch (Exception ex)
            {
                _Return.Info.InternalServerError(ex, _ERR_LOG, "");
            }

            return _Return;
        }

        /// <summary>
        /// Replays each queued request: its stored Json is deserialized back into a PrintJson and
        /// passed to PutTransaccion with _4 and offline set, with a pause of _10 milliseconds
        /// between rows. PutTransaccion deletes the rows that succeed, and AddPending updates the
        /// rows that fail again, so the queue shrinks only by successes.
        /// </summary>
        public TInfoEstatus_DTO PostImpPend(short nOpcion = 0)
        {
            TInfoEstatus_DTO _Return = new TInfoEstatus_DTO();

            try
            {
                TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend> _GetLData = GetImpPend(nOpcion);

                if (_GetLData.Info.IsOK)
                {
                    if (!THelperValidate.TIsNullOrEmpty<TFECO_ImpPend>(_GetLData.Data))
                    {
                        int _Tot = _GetLData.Data.Count;

                        int _Done = _0;

                        foreach (var _Pend in _GetLData.Data)
                        {
                            TInfoEstatus_DTO _DataPrinter = PutTransaccion(THelperJson.TDeserializeObjectOrDefault<PrintJson>(_Pend.Json), _4, true);

                            if (_DataPrinter.IsOK)
                            {
                                _Done++;
                            }

                            Thread.Sleep(_10);
                        }

                        // Three successes out of five give "Pendientes.3.Actualizados.de.5".
                        string _Msg = string.Format("Pendientes.{0}.Actualizados.de.{1}", _Done.ToString(), _Tot.ToString());

                        // Zero successes return _PendientesNoImpresa; a full run and a partial run
                        // both return the success count with the message above.
                        if (_Done == 0)
                        {
                            _Return = new TInfoEstatus_DTO(_0,
                                                           _PendientesNoImpresa, (HttpStatusCode)200, TTypeError.VALIDATION, "");
                        }
                        else if(_Done == _Tot)
                        {
                            _Return = new TInfoEstatus_DTO(_Done, _Msg, (HttpStatusCode)200, TTypeError.VALIDATION, "");
                        }
                        else
                        {
                            _Return = new TInfoEstatus_DTO(_Done, _Msg, (HttpStatusCode)200, TTypeError.VALIDATION, "");
                        }
                    }
                    else
                    {
                        // An empty queue returns SIN.PENDIENTES with status 200. If GetImpPend
                        // reported failure, the default result is returned unchanged.
                        _Return = new TInfoEstatus_DTO(_0, "SIN.PENDIENTES", (HttpStatusCode)200, TTypeError.VALIDATION, "");
                    }
                }
            }
            catch (Exception ex)
            {
                _Return.InternalServerError(ex, _NOSESOPORTA, "");
            }

            return _Return;
        }

        /// <summary>
        /// Deletes the queue rows that match all three keys, and does nothing if any key is null or
        /// empty. CreateTable is called first, and the delete runs only if the manager then reports
        /// no error. Each value is quoted by TSqlText before it is substituted into
        /// _FE_ImpPend_Del.
        /// </summary>
        void FE_ImpPend_Del_Regs(string NumeroD, string TipoFac, string CodSucu)
        {
            TIDBMSQLite _DBManager = new TDBMSQLite();

            try
            {
                if (!THelperValidate.TIsNullOrEmpty(NumeroD) && !THelperValidate.TIsNullOrEmpty(TipoFac))
                {
                    if (!THelperValidate.TIsNullOrEmpty(CodSucu))
                    {
                        bool bCreated = _DBManager.CreateTable<TFECO_ImpPend>(_sBD, true, ExtBDSqlite.No);

                        if (_DBManager.Error == _0)
                        {
                            string _SQL = _FE_ImpPend_Del;

                            _SQL = _SQL.Replace(_D__NUMD, TSqlText(NumeroD)); 
                            _SQL = _SQL.Replace(_D__TIPOF, TSqlText(TipoFac));
                            _SQL = _SQL.Replace(_D__CODSU, TSqlText(CodSucu));

                            int nRows = _DBManager.ExecuteTran(_sBD, _SQL, true, ExtBDSqlite.No);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex, _NOSESOPORTA, "");
            }
            finally
            {
                _DBManager = null;
            }
        }

        /// <summary>
        /// Keeps at most one queue row per NumeroD, TipoFac and CodSucu within this method. If the
        /// select finds none, it inserts a row with nOpcion, the current JsonFact, the code, the
        /// cufe text and a zero Contador. If a row exists, it updates only Codigo and Cufe. All
        /// three keys must be non-empty, or nothing is written.
        /// </summary>
        void AddPending(short nOpcion, SAFACT Fact, int Codigo = 0, string Cufe = "")
        {
            TIDBMSQLite _DBManager = new TDBMSQLite();

            try
            {
                if (!THelperValidate.TIsNullOrEmpty(Fact.NumeroD))
                {
                    if (!THelperValidate.TIsNullOrEmpty(Fact.TipoFac))
                    {
                        if (!THelperValidate.TIsNullOrEmpty(Fact.CodSucu))
                        {
                            bool bCreated = _DBManager.CreateTable<TFECO_ImpPend>(_sBD, true, ExtBDSqlite.No);

                            if (_DBManager.Error == _0)
                            {
                                string _SQL = _FE_ImpPend_Select;

                                _SQL = _SQL.Replace(_D__NUMD, TSqlText(Fact.NumeroD));
                                _SQL = _SQL.Replace(_D__TIPOF, TSqlText(Fact.TipoFac));
                                _SQL = _SQL.Replace(_D__CODSU, TSqlText(Fact.CodSucu));

                                List<TFECO_ImpPend> _List = _DBManager.GetList<TFECO_ImpPend>(_sBD, _SQL, true, ExtBDSqlite.No);

                                if (_DBManager.Error == _0)
                                {
                                    if (_List.Count == 0)
                                    {
                                        TFECO_ImpPend _Insert = new TFECO_ImpPend();

                                        _Insert.Opcion = nOpcion;

                                        _Insert.NumeroD = Fact.NumeroD;
               
                                        _Insert.TipoFac = Fact.TipoFac;

                                        _Insert.CodSucu = Fact.CodSucu;

                                        // JsonFact must already hold the serialized request, which
                                        // PutTransaccion sets before calling here.
                                        _Insert.Json = JsonFact;

                                        _Insert.CodClie = Fact.CodClie;

                                        _Insert.Monto = Fact.Monto;

                                        _Insert.Codigo = Codigo;

                                        _Insert.Cufe = Cufe;

                                        _Insert.Contador = _0;

                                        int nInserted = _DBManager.Insert<TFECO_ImpPend>(_sBD, _Insert, true, ExtBDSqlite.No);

                                        _Insert = null;
                                    }
                                    else
                                    {
                                        _SQL = _FE_ImpPend_Update;

                                        _SQL = _SQL.Replace(_D__NUMD, TSqlText(Fact.NumeroD));
                                        _SQL = _SQL.Replace(_D__TIPOF, TSqlText(Fact.TipoFac));
                                        _SQL = _SQL.Replace(_D__CODSU, TSqlText(Fact.CodSucu));
                                        // Codigo is numeric and substituted unquoted; Cufe is
                                        // quoted by TSqlText.
                                        _SQL = _SQL.Replace(_C__Codigo, Codigo.ToString());
                                        _SQL = _SQL.Replace(_C__Cufe, TSqlText(Cufe));

                                        int nRows = _DBManager.ExecuteTran(_sBD, _SQL, true, ExtBDSqlite.No);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex, _NOSESOPORTA, "");
            }
            finally
            {
                _DBManager = null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal: it's becomes
        /// it''s, and null stays null.
        /// </summary>
        static string TSqlText(string sValue)
        {
            return sValue?.Replace("'", "''");
        }
    }
}
