namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Fact" +
        "uraDetalle")]
    public class FacturaDetalle {
        private String _cantidadPorEmpaque;
        private String _cantidadReal;
        private String _cantidadRealUnidadMedida;
        private String _cantidadUnidades;
        private CargosDescuentos[] _cargosDescuentos;
        private String _codigoFabricante;
        private String _codigoIdentificadorPais;
        private String _codigoProducto;
        private String _codigoTipoPrecio;
        private String _descripcion;
        private String _descripcionTecnica;
        private DocumentoReferenciado[] _documentosReferenciados;
        private String _estandarCodigo;
        private String _estandarCodigoID;
        private String _estandarCodigoIdentificador;
        private String _estandarCodigoNombre;
        private String _estandarCodigoProducto;
        private String _estandarOrganizacion;
        private String _estandarSubCodigoProducto;
        private Extensible[] _extras;
        private FacturaImpuestos[] _impuestosDetalles;
        private ImpuestosTotales[] _impuestosTotales;
        private LineaInformacionAdicional[] _informacionAdicional;
        private String _mandatorioNumeroIdentificacion;
        private String _mandatorioNumeroIdentificacionDV;
        private String _mandatorioTipoIdentificacion;
        private String _marca;
        private String _modelo;
        private String _muestraGratis;
        private String _nombreFabricante;
        private String _nota;
        private String _precioReferencia;
        private String _precioTotal;
        private String _precioTotalSinImpuestos;
        private String _precioVentaUnitario;
        private String _secuencia;
        private String _seriales;
        private String _subCodigoFabricante;
        private String _subCodigoProducto;
        private String _tipoAIU;
        private String _unidadMedida;

        public FacturaDetalle() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String cantidadPorEmpaque {
            get {
                return this._cantidadPorEmpaque;
            }
            set {
                this._cantidadPorEmpaque = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String cantidadReal {
            get {
                return this._cantidadReal;
            }
            set {
                this._cantidadReal = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String cantidadRealUnidadMedida {
            get {
                return this._cantidadRealUnidadMedida;
            }
            set {
                this._cantidadRealUnidadMedida = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String cantidadUnidades {
            get {
                return this._cantidadUnidades;
            }
            set {
                this._cantidadUnidades = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CargosDescuentos[] cargosDescuentos {
            get {
                return this._cargosDescuentos;
            }
            set {
                this._cargosDescuentos = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoFabricante {
            get {
                return this._codigoFabricante;
            }
            set {
                this._codigoFabricante = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoIdentificadorPais {
            get {
                return this._codigoIdentificadorPais;
            }
            set {
                this._codigoIdentificadorPais = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoProducto {
            get {
                return this._codigoProducto;
            }
            set {
                this._codigoProducto = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoTipoPrecio {
            get {
                return this._codigoTipoPrecio;
            }
            set {
                this._codigoTipoPrecio = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String descripcion {
            get {
                return this._descripcion;
            }
            set {
                this._descripcion = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String descripcionTecnica {
            get {
                return this._descripcionTecnica;
            }
            set {
                this._descripcionTecnica = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentoReferenciado[] documentosReferenciados {
            get {
                return this._documentosReferenciados;
            }
            set {
                this._documentosReferenciados = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarCodigo {
            get {
                return this._estandarCodigo;
            }
            set {
                this._estandarCodigo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarCodigoID {
            get {
                return this._estandarCodigoID;
            }
            set {
                this._estandarCodigoID = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarCodigoIdentificador {
            get {
                return this._estandarCodigoIdentificador;
            }
            set {
                this._estandarCodigoIdentificador = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarCodigoNombre {
            get {
                return this._estandarCodigoNombre;
            }
            set {
                this._estandarCodigoNombre = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarCodigoProducto {
            get {
                return this._estandarCodigoProducto;
            }
            set {
                this._estandarCodigoProducto = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarOrganizacion {
            get {
                return this._estandarOrganizacion;
            }
            set {
                this._estandarOrganizacion = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String estandarSubCodigoProducto {
            get {
                return this._estandarSubCodigoProducto;
            }
            set {
                this._estandarSubCodigoProducto = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Extensible[] extras {
            get {
                return this._extras;
            }
            set {
                this._extras = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FacturaImpuestos[] impuestosDetalles {
            get {
                return this._impuestosDetalles;
            }
            set {
                this._impuestosDetalles = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ImpuestosTotales[] impuestosTotales {
            get {
                return this._impuestosTotales;
            }
            set {
                this._impuestosTotales = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LineaInformacionAdicional[] informacionAdicional {
            get {
                return this._informacionAdicional;
            }
            set {
                this._informacionAdicional = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String mandatorioNumeroIdentificacion {
            get {
                return this._mandatorioNumeroIdentificacion;
            }
            set {
                this._mandatorioNumeroIdentificacion = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String mandatorioNumeroIdentificacionDV {
            get {
                return this._mandatorioNumeroIdentificacionDV;
            }
            set {
                this._mandatorioNumeroIdentificacionDV = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String mandatorioTipoIdentificacion {
            get {
                return this._mandatorioTipoIdentificacion;
            }
            set {
                this._mandatorioTipoIdentificacion = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String marca {
            get {
                return this._marca;
            }
            set {
                this._marca = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String modelo {
            get {
                return this._modelo;
            }
            set {
                this._modelo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String muestraGratis {
            get {
                return this._muestraGratis;
            }
            set {
                this._muestraGratis = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String nombreFabricante {
            get {
                return this._nombreFabricante;
            }
            set {
                this._nombreFabricante = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String nota {
            get {
                return this._nota;
            }
            set {
                this._nota = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String precioReferencia {
            get {
                return this._precioReferencia;
            }
            set {
                this._precioReferencia = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String precioTotal {
            get {
                return this._precioTotal;
            }
            set {
                this._precioTotal = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String precioTotalSinImpuestos {
            get {
                return this._precioTotalSinImpuestos;
            }
            set {
                this._precioTotalSinImpuestos = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String precioVentaUnitario {
            get {
                return this._precioVentaUnitario;
            }
            set {
                this._precioVentaUnitario = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String secuencia {
            get {
                return this._secuencia;
            }
            set {
                this._secuencia = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String seriales {
            get {
                return this._seriales;
            }
            set {
                this._seriales = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String subCodigoFabricante {
            get {
                return this._subCodigoFabricante;
            }
            set {
                this._subCodigoFabricante = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String subCodigoProducto {
            get {
                return this._subCodigoProducto;
            }
            set {
                this._subCodigoProducto = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String tipoAIU {
            get {
                return this._tipoAIU;
            }
            set {
                this._tipoAIU = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public String unidadMedida {
            get {
                return this._unidadMedida;
            }
            set {
                this._unidadMedida = value;
            }
        }
    }
}
