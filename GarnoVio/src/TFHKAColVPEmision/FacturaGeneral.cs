namespace TFHKAColVPEmision
{
[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="FacturaGeneral")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
public class FacturaGeneral {
    
    private Anticipos[] anticiposField;
    
    private Autorizado autorizadoField;
    
    private string cantidadDecimalesField;
    
    private CargosDescuentos[] cargosDescuentosField;
    
    private Cliente clienteField;
    
    private CondicionDePago[] condicionPagoField;
    
    private string consecutivoDocumentoField;
    
    private FacturaDetalle[] detalleDeFacturaField;
    
    private DocumentoReferenciado[] documentosReferenciadosField;
    
    private Entrega entregaMercanciaField;
    
    private Extras[] extrasField;
    
    private string fechaEmisionField;
    
    private string fechaFinPeriodoFacturacionField;
    
    private string fechaInicioPeriodoFacturacionField;
    
    private string fechaPagoImpuestosField;
    
    private string fechaVencimientoField;
    
    private FacturaImpuestos[] impuestosGeneralesField;
    
    private ImpuestosTotales[] impuestosTotalesField;
    
    private string[] informacionAdicionalField;
    
    private MediosDePago[] mediosDePagoField;
    
    private string monedaField;
    
    private OrdenDeCompra[] ordenDeCompraField;
    
    private string propinaField;
    
    private string rangoNumeracionField;
    
    private string redondeoAplicadoField;
    
    private TasaDeCambio tasaDeCambioField;
    
    private TasaDeCambioAlternativa tasaDeCambioAlternativaField;
    
    private TerminosDeEntrega terminosEntregaField;
    
    private string tipoDocumentoField;
    
    private string tipoOperacionField;
    
    private string totalAnticiposField;
    
    private string totalBaseImponibleField;
    
    private string totalBrutoConImpuestoField;
    
    private string totalCargosAplicadosField;
    
    private string totalDescuentosField;
    
    private string totalMontoField;
    
    private string totalProductosField;
    
    private string totalSinImpuestosField;
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Anticipos[] anticipos {
        get {
            return this.anticiposField;
        }
        set {
            this.anticiposField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Autorizado autorizado {
        get {
            return this.autorizadoField;
        }
        set {
            this.autorizadoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string cantidadDecimales {
        get {
            return this.cantidadDecimalesField;
        }
        set {
            this.cantidadDecimalesField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public CargosDescuentos[] cargosDescuentos {
        get {
            return this.cargosDescuentosField;
        }
        set {
            this.cargosDescuentosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Cliente cliente {
        get {
            return this.clienteField;
        }
        set {
            this.clienteField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public CondicionDePago[] condicionPago {
        get {
            return this.condicionPagoField;
        }
        set {
            this.condicionPagoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string consecutivoDocumento {
        get {
            return this.consecutivoDocumentoField;
        }
        set {
            this.consecutivoDocumentoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public FacturaDetalle[] detalleDeFactura {
        get {
            return this.detalleDeFacturaField;
        }
        set {
            this.detalleDeFacturaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public DocumentoReferenciado[] documentosReferenciados {
        get {
            return this.documentosReferenciadosField;
        }
        set {
            this.documentosReferenciadosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Entrega entregaMercancia {
        get {
            return this.entregaMercanciaField;
        }
        set {
            this.entregaMercanciaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public Extras[] extras {
        get {
            return this.extrasField;
        }
        set {
            this.extrasField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string fechaEmision {
        get {
            return this.fechaEmisionField;
        }
        set {
            this.fechaEmisionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string fechaFinPeriodoFacturacion {
        get {
            return this.fechaFinPeriodoFacturacionField;
        }
        set {
            this.fechaFinPeriodoFacturacionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string fechaInicioPeriodoFacturacion {
        get {
            return this.fechaInicioPeriodoFacturacionField;
        }
        set {
            this.fechaInicioPeriodoFacturacionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string fechaPagoImpuestos {
        get {
            return this.fechaPagoImpuestosField;
        }
        set {
            this.fechaPagoImpuestosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string fechaVencimiento {
        get {
            return this.fechaVencimientoField;
        }
        set {
            this.fechaVencimientoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public FacturaImpuestos[] impuestosGenerales {
        get {
            return this.impuestosGeneralesField;
        }
        set {
            this.impuestosGeneralesField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public ImpuestosTotales[] impuestosTotales {
        get {
            return this.impuestosTotalesField;
        }
        set {
            this.impuestosTotalesField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string[] informacionAdicional {
        get {
            return this.informacionAdicionalField;
        }
        set {
            this.informacionAdicionalField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public MediosDePago[] mediosDePago {
        get {
            return this.mediosDePagoField;
        }
        set {
            this.mediosDePagoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string moneda {
        get {
            return this.monedaField;
        }
        set {
            this.monedaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public OrdenDeCompra[] ordenDeCompra {
        get {
            return this.ordenDeCompraField;
        }
        set {
            this.ordenDeCompraField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string propina {
        get {
            return this.propinaField;
        }
        set {
            this.propinaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string rangoNumeracion {
        get {
            return this.rangoNumeracionField;
        }
        set {
            this.rangoNumeracionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string redondeoAplicado {
        get {
            return this.redondeoAplicadoField;
        }
        set {
            this.redondeoAplicadoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public TasaDeCambio tasaDeCambio {
        get {
            return this.tasaDeCambioField;
        }
        set {
            this.tasaDeCambioField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public TasaDeCambioAlternativa tasaDeCambioAlternativa {
        get {
            return this.tasaDeCambioAlternativaField;
        }
        set {
            this.tasaDeCambioAlternativaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public TerminosDeEntrega terminosEntrega {
        get {
            return this.terminosEntregaField;
        }
        set {
            this.terminosEntregaField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string tipoDocumento {
        get {
            return this.tipoDocumentoField;
        }
        set {
            this.tipoDocumentoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string tipoOperacion {
        get {
            return this.tipoOperacionField;
        }
        set {
            this.tipoOperacionField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalAnticipos {
        get {
            return this.totalAnticiposField;
        }
        set {
            this.totalAnticiposField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalBaseImponible {
        get {
            return this.totalBaseImponibleField;
        }
        set {
            this.totalBaseImponibleField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalBrutoConImpuesto {
        get {
            return this.totalBrutoConImpuestoField;
        }
        set {
            this.totalBrutoConImpuestoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalCargosAplicados {
        get {
            return this.totalCargosAplicadosField;
        }
        set {
            this.totalCargosAplicadosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalDescuentos {
        get {
            return this.totalDescuentosField;
        }
        set {
            this.totalDescuentosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalMonto {
        get {
            return this.totalMontoField;
        }
        set {
            this.totalMontoField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalProductos {
        get {
            return this.totalProductosField;
        }
        set {
            this.totalProductosField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string totalSinImpuestos {
        get {
            return this.totalSinImpuestosField;
        }
        set {
            this.totalSinImpuestosField = value;
        }
    }
}
}
