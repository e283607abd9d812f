namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="InformacionLegal")]
    public class InformacionLegal
    {
        
        private string codigoEstablecimientoField;
        
        private string nombreRegistroRUTField;
        
        private string numeroIdentificacionField;
        
        private string numeroIdentificacionDVField;
        
        private string numeroMatriculaMercantilField;
        
        private string prefijoFacturacionField;
        
        private string tipoIdentificacionField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoEstablecimiento
        {
            get
            {
                return this.codigoEstablecimientoField;
            }
            set
            {
                this.codigoEstablecimientoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreRegistroRUT
        {
            get
            {
                return this.nombreRegistroRUTField;
            }
            set
            {
                this.nombreRegistroRUTField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroIdentificacion
        {
            get
            {
                return this.numeroIdentificacionField;
            }
            set
            {
                this.numeroIdentificacionField = value;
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
        public string numeroMatriculaMercantil
        {
            get
            {
                return this.numeroMatriculaMercantilField;
            }
            set
            {
                this.numeroMatriculaMercantilField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string prefijoFacturacion
        {
            get
            {
                return this.prefijoFacturacionField;
            }
            set
            {
                this.prefijoFacturacionField = value;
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
    }
}
