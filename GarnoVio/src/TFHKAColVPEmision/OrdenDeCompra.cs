namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="OrdenDeCompra")]
    public class OrdenDeCompra
    {
        
        private string codigoClienteField;
        
        private DocumentoReferenciado documentoReferenciaField;
        
        private Extensible[] extrasField;
        
        private string fechaField;
        
        private string numeroOrdenField;
    
        private string numeroPedidoField;
        
        private string tipoCUFEField;
        
        private string tipoOrdenField;
        
        private string uuidField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoCliente
        {
            get
            {
                return this.codigoClienteField;
            }
            set
            {
                this.codigoClienteField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentoReferenciado documentoReferencia
        {
            get
            {
                return this.documentoReferenciaField;
            }
            set
            {
                this.documentoReferenciaField = value;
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
        public string fecha
        {
            get
            {
                return this.fechaField;
            }
            set
            {
                this.fechaField = value;
           }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroOrden
        {
            get
            {
                return this.numeroOrdenField;
            }
            set
            {
                this.numeroOrdenField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroPedido
        {
            get
            {
                return this.numeroPedidoField;
            }
            set
            {
                this.numeroPedidoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoCUFE
        {
            get
            {
                return this.tipoCUFEField;
            }
            set
            {
                this.tipoCUFEField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoOrden
        {
            get
            {
                return this.tipoOrdenField;
            }
            set
            {
                this.tipoOrdenField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }
    }
}
