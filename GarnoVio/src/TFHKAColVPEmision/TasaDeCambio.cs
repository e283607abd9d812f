using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="TasaDeCambio")]
    public class TasaDeCambio
    {
        
        private string baseMonedaDestinoField;
        
        private string baseMonedaOrigenField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string fechaDeTasaDeCambioField;
        
        private string indicadorDeTasaField;
        
        private string monedaDestinoField;
        
        private string monedaOrigenField;
        
        private string operadorCalculoField;
        
        private string tasaDeCambioField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string baseMonedaDestino
        {
            get
            {
                return this.baseMonedaDestinoField;
            }
            set
            {
                this.baseMonedaDestinoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string baseMonedaOrigen
        {
            get
            {
                return this.baseMonedaOrigenField;
            }
            set
            {
                this.baseMonedaOrigenField = value;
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
        public string fechaDeTasaDeCambio
        {
            get
            {
                return this.fechaDeTasaDeCambioField;
            }
            set
            {
                this.fechaDeTasaDeCambioField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string indicadorDeTasa
        {
            get
            {
                return this.indicadorDeTasaField;
            }
            set
            {
                this.indicadorDeTasaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string monedaDestino
        {
            get
            {
                return this.monedaDestinoField;
            }
            set
            {
                this.monedaDestinoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string monedaOrigen
        {
            get
            {
                return this.monedaOrigenField;
            }
            set
            {
                this.monedaOrigenField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string operadorCalculo
        {
            get
            {
                return this.operadorCalculoField;
            }
            set
            {
                this.operadorCalculoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tasaDeCambio
        {
            get
            {
                return this.tasaDeCambioField;
            }
            set
            {
                this.tasaDeCambioField = value;
            }
        }
    }
}
#pragma warning restore
