namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="MediosDePago")]
    public class MediosDePago
    {
        
        private string codigoBancoField;
        
        private string codigoCanalPagoField;
        
        private string codigoReferenciaField;
        
        private Extensible[] extrasField;
        
        private string fechaDeVencimientoField;
        
        private string medioPagoField;
        
        private string metodoDePagoField;
        
        private string nombreBancoField;
        
        private string numeroDeReferenciaField;
        
        private string numeroDiasField;
        
        private string numeroTransferenciaField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoBanco
        {
            get
            {
                return this.codigoBancoField;
            }
            set
            {
                this.codigoBancoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoCanalPago
        {
            get
            {
                return this.codigoCanalPagoField;
            }
            set
            {
                this.codigoCanalPagoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoReferencia
        {
            get
            {
                return this.codigoReferenciaField;
            }
            set
            {
                this.codigoReferenciaField = value;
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
        public string fechaDeVencimiento
        {
            get
            {
                return this.fechaDeVencimientoField;
            }
            set
            {
                this.fechaDeVencimientoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string medioPago
        {
            get
            {
                return this.medioPagoField;
            }
            set
            {
                this.medioPagoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string metodoDePago
        {
            get
            {
                return this.metodoDePagoField;
            }
            set
            {
                this.metodoDePagoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreBanco
        {
            get
            {
                return this.nombreBancoField;
            }
            set
            {
                this.nombreBancoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroDeReferencia
        {
            get
            {
                return this.numeroDeReferenciaField;
            }
            set
            {
                this.numeroDeReferenciaField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroDias
        {
            get
            {
                return this.numeroDiasField;
            }
            set
            {
                this.numeroDiasField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroTransferencia
        {
            get
            {
                return this.numeroTransferenciaField;
            }
            set
            {
                this.numeroTransferenciaField = value;
            }
        }
    }
}
