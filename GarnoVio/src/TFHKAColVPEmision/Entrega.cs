using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Entrega")]
    public class Entrega
    {
        
        private TFHKAColVPEmision.DatosDelTransportista datosTransportistasField;
        
        private TFHKAColVPEmision.Direccion direccionDespachoField;
        
        private TFHKAColVPEmision.Direccion direccionEntregaField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string fechaEfectivaSalidaField;
        
        private string fechaEstimadaField;
        
        private string fechaRealField;
        
        private string fechaSolicitadaField;
        
        private string identificacionTransporteField;
        
        private string matriculaTransporteField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.DatosDelTransportista datosTransportistas
        {
            get
            {
                return this.datosTransportistasField;
            }
            set
            {
                this.datosTransportistasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Direccion direccionDespacho
        {
            get
            {
                return this.direccionDespachoField;
            }
            set
            {
                this.direccionDespachoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.Direccion direccionEntrega
        {
            get
            {
                return this.direccionEntregaField;
            }
            set
            {
                this.direccionEntregaField = value;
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
        public string fechaEfectivaSalida
        {
            get
            {
                return this.fechaEfectivaSalidaField;
            }
            set
            {
                this.fechaEfectivaSalidaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaEstimada
        {
            get
            {
                return this.fechaEstimadaField;
            }
            set
            {
                this.fechaEstimadaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaReal
        {
            get
            {
                return this.fechaRealField;
            }
            set
            {
                this.fechaRealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaSolicitada
        {
            get
            {
                return this.fechaSolicitadaField;
            }
            set
            {
                this.fechaSolicitadaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string identificacionTransporte
        {
            get
            {
                return this.identificacionTransporteField;
            }
            set
            {
                this.identificacionTransporteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string matriculaTransporte
        {
            get
            {
                return this.matriculaTransporteField;
            }
            set
            {
                this.matriculaTransporteField = value;
            }
        }
    }
}
#pragma warning restore
