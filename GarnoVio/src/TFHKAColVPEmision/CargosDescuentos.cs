using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="CargosDescuentos")]
    public class CargosDescuentos
    {
        
        private string codigoField;
        
        private string descripcionField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string indicadorField;
        
        private string montoField;
        
        private string montoBaseField;
        
        private string porcentajeField;
        
        private string secuenciaField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigo
        {
            get
            {
                return this.codigoField;
            }
            set
            {
                this.codigoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string descripcion
        {
            get
            {
                return this.descripcionField;
            }
            set
            {
                this.descripcionField = value;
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
        public string indicador
        {
            get
            {
                return this.indicadorField;
            }
            set
            {
                this.indicadorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string monto
        {
            get
            {
                return this.montoField;
            }
            set
            {
                this.montoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string montoBase
        {
            get
            {
                return this.montoBaseField;
            }
            set
            {
                this.montoBaseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string porcentaje
        {
            get
            {
                return this.porcentajeField;
            }
            set
            {
                this.porcentajeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string secuencia
        {
            get
            {
                return this.secuenciaField;
            }
            set
            {
                this.secuenciaField = value;
            }
        }
    }
}
#pragma warning restore
