namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Coordenadas")]
    public class Coordenadas
    {
        
        private string gradosLatitudField;
        
        private string gradosLongitudField;
        
        private string minutosLatitudField;
        
        private string minutosLongitudField;
        
        private string orientacionLatitudField;
        
        private string orientacionLongitudField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string gradosLatitud
        {
            get
            {
                return this.gradosLatitudField;
            }
            set
            {
                this.gradosLatitudField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string gradosLongitud
        {
            get
            {
                return this.gradosLongitudField;
            }
            set
            {
                this.gradosLongitudField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string minutosLatitud
        {
            get
            {
                return this.minutosLatitudField;
            }
            set
            {
                this.minutosLatitudField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string minutosLongitud
        {
            get
            {
                return this.minutosLongitudField;
            }
            set
            {
                this.minutosLongitudField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string orientacionLatitud
        {
            get
            {
                return this.orientacionLatitudField;
            }
            set
            {
                this.orientacionLatitudField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string orientacionLongitud
        {
            get
            {
                return this.orientacionLongitudField;
            }
            set
            {
                this.orientacionLongitudField = value;
            }
        }
    }
}
