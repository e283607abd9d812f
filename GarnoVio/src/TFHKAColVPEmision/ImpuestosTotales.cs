namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Impu" +
        "estosTotales")]
    public class ImpuestosTotales {
        private String _codigoTOTALImp;
        private Extensible[] _extras;
        private String _montoTotal;
        
        public ImpuestosTotales() {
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
        public Extensible[] extras {
            get {
                return this._extras;
            }
            set {
                this._extras = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String montoTotal {
            get {
                return this._montoTotal;
            }
            set {
                this._montoTotal = value;
            }
        }
    }
}
