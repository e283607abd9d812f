namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Cond" +
        "icionDePago")]
    public class CondicionDePago {
        private String _codigoEvento;
        private String _comentario;
        private String _duracionPeriodo;
        private String _duracionPeriodoMedida;
        private Extensible[] _extras;
        private String _fechaVencimiento;
        private String _identificador;
        private String _medioPagoAsociado;
        private String _monto;
        private String _montoMulta;
        private String _montoPenalidad;
        private String _periodoDesde;
        private String _periodoHasta;
        private String _porcentajeDescuento;
        private String _porcentajePago;
        private String _referenciaAnticipo;
        
        public CondicionDePago() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoEvento {
            get {
                return this._codigoEvento;
            }
            set {
                this._codigoEvento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String comentario {
            get {
                return this._comentario;
            }
            set {
                this._comentario = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String duracionPeriodo {
            get {
                return this._duracionPeriodo;
            }
            set {
                this._duracionPeriodo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String duracionPeriodoMedida {
            get {
                return this._duracionPeriodoMedida;
            }
            set {
                this._duracionPeriodoMedida = value;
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
        public String fechaVencimiento {
            get {
                return this._fechaVencimiento;
            }
            set {
                this._fechaVencimiento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String identificador {
            get {
                return this._identificador;
            }
            set {
                this._identificador = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String medioPagoAsociado {
            get {
                return this._medioPagoAsociado;
            }
            set {
                this._medioPagoAsociado = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String monto {
            get {
                return this._monto;
            }
            set {
                this._monto = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String montoMulta {
            get {
                return this._montoMulta;
            }
            set {
                this._montoMulta = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String montoPenalidad {
            get {
                return this._montoPenalidad;
            }
            set {
                this._montoPenalidad = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String periodoDesde {
            get {
                return this._periodoDesde;
            }
            set {
                this._periodoDesde = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String periodoHasta {
            get {
                return this._periodoHasta;
            }
            set {
                this._periodoHasta = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String porcentajeDescuento {
            get {
                return this._porcentajeDescuento;
            }
            set {
                this._porcentajeDescuento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String porcentajePago {
            get {
                return this._porcentajePago;
            }
            set {
                this._porcentajePago = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String referenciaAnticipo {
            get {
                return this._referenciaAnticipo;
            }
            set {
                this._referenciaAnticipo = value;
            }
        }
    }
}
