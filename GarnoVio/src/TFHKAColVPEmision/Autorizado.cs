using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Autorizado")]
    public class Autorizado
    {
        
        private TFHKAColVPEmision.Direccion direccionField;
        
        private string emailField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string nombreComercialField;
        
        private string nombreContactoField;
        
        private string notaField;
        
        private string numeroDocumentoField;
        
        private string numeroDocumentoDVField;
        
        private string razonSocialField;
        
        private string telefaxField;
        
        private string telefonoField;
        
        private string tipoIdentificacionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Direccion direccion
        {
            get
            {
                return this.direccionField;
            }
            set
            {
                this.direccionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Extensible[] extras
        {
            get
            {
                return this.extrasField;
            }
            set
            {
                this.extrasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreComercial
        {
            get
            {
                return this.nombreComercialField;
            }
            set
            {
                this.nombreComercialField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreContacto
        {
            get
            {
                return this.nombreContactoField;
            }
            set
            {
                this.nombreContactoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nota
        {
            get
            {
                return this.notaField;
            }
            set
            {
                this.notaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroDocumento
        {
            get
            {
                return this.numeroDocumentoField;
            }
            set
            {
                this.numeroDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroDocumentoDV
        {
            get
            {
                return this.numeroDocumentoDVField;
            }
            set
            {
                this.numeroDocumentoDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string razonSocial
        {
            get
            {
                return this.razonSocialField;
            }
            set
            {
                this.razonSocialField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string telefax
        {
            get
            {
                return this.telefaxField;
            }
            set
            {
                this.telefaxField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string telefono
        {
            get
            {
                return this.telefonoField;
            }
            set
            {
                this.telefonoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoIdentificacion
        {
            get
            {
                return this.tipoIdentificacionField;
            }
            set
            {
                this.tipoIdentificacionField = value;
            }
        }
    }
}
#pragma warning restore
