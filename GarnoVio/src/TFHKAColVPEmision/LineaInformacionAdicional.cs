namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="LineaInformacionAdicional")]
    public class LineaInformacionAdicional
    {
        
        private string cantidadField;
        
        private string codigoField;
        
        private string codigoInterno1Field;
        
        private string codigoInterno2Field;
        
        private string descripcionField;
        
        private string fechaFinField;
        
        private string fechaInicioField;
        
        private string nombreField;
        
        private string secuenciaField;
        
        private string tipoField;
        
        private string valorField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cantidad
        {
            get
            {
                return this.cantidadField;
            }
            set
            {
                this.cantidadField = value;
            }
        }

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
        public string codigoInterno1
        {
            get
            {
                return this.codigoInterno1Field;
            }
            set
            {
                this.codigoInterno1Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoInterno2
        {
            get
            {
                return this.codigoInterno2Field;
            }
            set
            {
                this.codigoInterno2Field = value;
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
        public string fechaFin
        {
            get
            {
                return this.fechaFinField;
            }
            set
            {
                this.fechaFinField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaInicio
        {
            get
            {
                return this.fechaInicioField;
            }
            set
            {
                this.fechaInicioField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombre
        {
            get
            {
                return this.nombreField;
            }
            set
            {
                this.nombreField = value;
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipo
        {
            get
            {
                return this.tipoField;
            }
            set
            {
                this.tipoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string valor
        {
            get
            {
                return this.valorField;
            }
            set
            {
                this.valorField = value;
            }
        }
    }
}
