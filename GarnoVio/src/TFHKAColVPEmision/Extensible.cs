namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Extensible")]
    public class Extensible
    {
        
        private string controlInterno1Field;
        
        private string controlInterno2Field;
        
        private string nombreField;
        
        private string valorField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string controlInterno1
        {
            get
            {
                return this.controlInterno1Field;
            }
            set
            {
                this.controlInterno1Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string controlInterno2
        {
            get
            {
                return this.controlInterno2Field;
            }
            set
            {
                this.controlInterno2Field = value;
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
