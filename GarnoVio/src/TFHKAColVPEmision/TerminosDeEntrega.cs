using System.Diagnostics;
using System.Runtime.Serialization;
using System;

#pragma warning disable

namespace TFHKAColVPEmision
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="TerminosDeEntrega")]
    public class TerminosDeEntrega
    {
        
        private TFHKAColVPEmision.CargosDescuentos[] cargosDescuentosField;
        
        private string codigoCondicionEntregaField;
        
        private string costoTransporteField;
        
        private TFHKAColVPEmision.Direccion direccionEntregaField;
        
        private TFHKAColVPEmision.Extensible[] extrasField;
        
        private string identificacionField;
        
        private string montoField;
        
        private string responsableEntregaField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TFHKAColVPEmision.CargosDescuentos[] cargosDescuentos
        {
            get
            {
                return this.cargosDescuentosField;
            }
            set
            {
                this.cargosDescuentosField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoCondicionEntrega
        {
            get
            {
                return this.codigoCondicionEntregaField;
            }
            set
            {
                this.codigoCondicionEntregaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string costoTransporte
        {
            get
            {
                return this.costoTransporteField;
            }
            set
            {
                this.costoTransporteField = value;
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
        public string identificacion
        {
            get
            {
                return this.identificacionField;
            }
            set
            {
                this.identificacionField = value;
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
        public string responsableEntrega
        {
            get
            {
                return this.responsableEntregaField;
            }
            set
            {
                this.responsableEntregaField = value;
            }
        }
    }
}
#pragma warning restore
