namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Fact" +
        "uraImpuestos")]
    public class FacturaImpuestos {
        private String _baseImponibleTOTALImp;
        private String _codigoTOTALImp;
        private String _controlInterno;
        private Extensible[] _extras;
        private String _porcentajeTOTALImp;
        private String _unidadMedida;
        private String _unidadMedidaTributo;
        private String _valorTOTALImp;
        private String _valorTributoUnidad;
        
        public FacturaImpuestos() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String baseImponibleTOTALImp {
            get {
                return this._baseImponibleTOTALImp;
            }
            set {
                this._baseImponibleTOTALImp = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoTOTALImp {
            get {
                return this._codigoTOTALImp;
            }
            set {
                this._codigoTOTALImp = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String controlInterno {
            get {
                return this._controlInterno;
            }
            set {
                this._controlInterno = value;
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
        public String porcentajeTOTALImp {
            get {
                return this._porcentajeTOTALImp;
            }
            set {
                this._porcentajeTOTALImp = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String unidadMedidaTributo {
            get {
                return this._unidadMedidaTributo;
            }
            set {
                this._unidadMedidaTributo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String valorTOTALImp {
            get {
                return this._valorTOTALImp;
            }
            set {
                this._valorTOTALImp = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String valorTributoUnidad {
            get {
                return this._valorTributoUnidad;
            }
            set {
                this._valorTributoUnidad = value;
            }
        }
    }
}
