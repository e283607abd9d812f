namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Extr" +
        "as")]
    public class Extras {
        private String _controlInterno1;
        private String _controlInterno2;
        private String _nombre;
        private String _pdf;
        private String _valor;
        private String _xml;
        
        public Extras() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String controlInterno1 {
            get {
                return this._controlInterno1;
            }
            set {
                this._controlInterno1 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String controlInterno2 {
            get {
                return this._controlInterno2;
            }
            set {
                this._controlInterno2 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String nombre {
            get {
                return this._nombre;
            }
            set {
                this._nombre = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String pdf {
            get {
                return this._pdf;
            }
            set {
                this._pdf = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String valor {
            get {
                return this._valor;
            }
            set {
                this._valor = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String xml {
            get {
                return this._xml;
            }
            set {
                this._xml = value;
            }
        }
    }
}
