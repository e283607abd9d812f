using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Anticipos")]
    public class Anticipos
    {
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string fechaDeRecibidoField;
        
        private string fechadePagoField;
        
        private string horaDePagoField;
        
        private string idField;
        
        private string instruccionesField;
        
        private string montoPagadoField;
        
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
        public string fechaDeRecibido
        {
            get
            {
                return this.fechaDeRecibidoField;
            }
            set
            {
                this.fechaDeRecibidoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechadePago
        {
            get
            {
                return this.fechadePagoField;
            }
            set
            {
                this.fechadePagoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string horaDePago
        {
            get
            {
                return this.horaDePagoField;
            }
            set
            {
                this.horaDePagoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string instrucciones
        {
            get
            {
                return this.instruccionesField;
            }
            set
            {
                this.instruccionesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string montoPagado
        {
            get
            {
                return this.montoPagadoField;
            }
            set
            {
                this.montoPagadoField = value;
            }
        }
    }
}
#pragma warning restore
