using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Cliente")]
    public class Cliente
    {
        
        private string actividadEconomicaCIIUField;
        
        private string apellidoField;
        
        private TFHKAColVPEmision.Destinatario[] destinatarioField;
        
        private TFHKAColVPEmision.Tributos[] detallesTributariosField;
        
        private TFHKAColVPEmision.Direccion direccionClienteField;
        
        private TFHKAColVPEmision.Direccion direccionFiscalField;
        
        private string emailField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private TFHKAColVPEmision.InformacionLegal informacionLegalClienteField;
        
        private string nombreComercialField;
        
        private string nombreContactoField;
        
        private string nombreRazonSocialField;
        
        private string notaField;
        
        private string notificarField;
        
        private string numeroDocumentoField;
        
        private string numeroIdentificacionDVField;
        
        private TFHKAColVPEmision.Obligaciones[] responsabilidadesRutField;
        
        private string segundoNombreField;
        
        private string telefaxField;
        
        private string telefonoField;
        
        private string tipoIdentificacionField;
        
        private string tipoPersonaField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string actividadEconomicaCIIU
        {
            get
            {
                return this.actividadEconomicaCIIUField;
            }
            set
            {
                this.actividadEconomicaCIIUField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string apellido
        {
            get
            {
                return this.apellidoField;
            }
            set
            {
                this.apellidoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Destinatario[] destinatario
        {
            get
            {
                return this.destinatarioField;
            }
            set
            {
                this.destinatarioField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Tributos[] detallesTributarios
        {
            get
            {
                return this.detallesTributariosField;
            }
            set
            {
                this.detallesTributariosField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Direccion direccionCliente
        {
            get
            {
                return this.direccionClienteField;
            }
            set
            {
                this.direccionClienteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Direccion direccionFiscal
        {
            get
            {
                return this.direccionFiscalField;
            }
            set
            {
                this.direccionFiscalField = value;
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
        public TFHKAColVPEmision.InformacionLegal informacionLegalCliente
        {
            get
            {
                return this.informacionLegalClienteField;
            }
            set
            {
                this.informacionLegalClienteField = value;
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
        public string nombreRazonSocial
        {
            get
            {
                return this.nombreRazonSocialField;
            }
            set
            {
                this.nombreRazonSocialField = value;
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
        public string notificar
        {
            get
            {
                return this.notificarField;
            }
            set
            {
                this.notificarField = value;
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
        public string numeroIdentificacionDV
        {
            get
            {
                return this.numeroIdentificacionDVField;
            }
            set
            {
                this.numeroIdentificacionDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Obligaciones[] responsabilidadesRut
        {
            get
            {
                return this.responsabilidadesRutField;
            }
            set
            {
                this.responsabilidadesRutField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string segundoNombre
        {
            get
            {
                return this.segundoNombreField;
            }
            set
            {
                this.segundoNombreField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoPersona
        {
            get
            {
                return this.tipoPersonaField;
            }
            set
            {
                this.tipoPersonaField = value;
            }
        }
    }
}
#pragma warning restore
