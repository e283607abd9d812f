namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Destinatario")]
    public class Destinatario
    {
        
        private string canalDeEntregaField;
        
        private string[] emailField;
        
        private Extensible[] extrasField;
        
        private string fechaProgramadaField;
        
        private string mensajePersonalizadoField;
        
        private string nitProveedorReceptorField;
        
        private string telefonoField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string canalDeEntrega
        {
            get
            {
                return this.canalDeEntregaField;
            }
            set
            {
                this.canalDeEntregaField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] email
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
        public Extensible[] extras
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
        public string fechaProgramada
        {
            get
            {
                return this.fechaProgramadaField;
            }
            set
            {
                this.fechaProgramadaField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensajePersonalizado
        {
            get
            {
                return this.mensajePersonalizadoField;
            }
            set
            {
                this.mensajePersonalizadoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nitProveedorReceptor
        {
            get
            {
                return this.nitProveedorReceptorField;
            }
            set
            {
                this.nitProveedorReceptorField = value;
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
    }
}
