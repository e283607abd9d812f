namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Docu" +
        "mentoReferenciado")]
    public class DocumentoReferenciado {
        private String _codigoEstatusDocumento;
        private String _codigoInterno;
        private String _cufeDocReferenciado;
        private String[] _descripcion;
        private Extensible[] _extras;
        private String _fecha;
        private String _fechaFinValidez;
        private String _fechaInicioValidez;
        private String _numeroDocumento;
        private String _tipoCUFE;
        private String _tipoDocumento;
        private String _tipoDocumentoCodigo;
        
        public DocumentoReferenciado() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoEstatusDocumento {
            get {
                return this._codigoEstatusDocumento;
            }
            set {
                this._codigoEstatusDocumento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String codigoInterno {
            get {
                return this._codigoInterno;
            }
            set {
                this._codigoInterno = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String cufeDocReferenciado {
            get {
                return this._cufeDocReferenciado;
            }
            set {
                this._cufeDocReferenciado = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String[] descripcion {
            get {
                return this._descripcion;
            }
            set {
                this._descripcion = value;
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
        public String fecha {
            get {
                return this._fecha;
            }
            set {
                this._fecha = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String fechaFinValidez {
            get {
                return this._fechaFinValidez;
            }
            set {
                this._fechaFinValidez = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String fechaInicioValidez {
            get {
                return this._fechaInicioValidez;
            }
            set {
                this._fechaInicioValidez = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String numeroDocumento {
            get {
                return this._numeroDocumento;
            }
            set {
                this._numeroDocumento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String tipoCUFE {
            get {
                return this._tipoCUFE;
            }
            set {
                this._tipoCUFE = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String tipoDocumento {
            get {
                return this._tipoDocumento;
            }
            set {
                this._tipoDocumento = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String tipoDocumentoCodigo {
            get {
                return this._tipoDocumentoCodigo;
            }
            set {
                this._tipoDocumentoCodigo = value;
            }
        }
    }
}
