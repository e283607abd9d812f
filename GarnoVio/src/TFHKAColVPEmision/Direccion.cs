namespace TFHKAColVPEmision
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="Direccion")]
    public class Direccion
    {
        
        private string aCuidadoDeField;
        
        private string aLaAtencionDeField;
        
        private string bloqueField;
        
        private string buzonField;
        
        private string calleField;
        
        private string calleAdicionalField;
        
        private string ciudadField;
        
        private string codigoDepartamentoField;
        
        private string correccionHusoHorarioField;
        
        private string departamentoField;
        
        private string departamentoOrgField;
        
        private string direccionField;
        
        private string distritoField;
        
        private Extensible[] extrasField;
        
        private string habitacionField;
        
        private string lenguajeField;
        
        private Coordenadas[] localizacionField;
        
        private string municipioField;
        
        private string nombreEdificioField;
        
        private string numeroEdificioField;

        private string numeroParcelaField;
        
        private string paisField;
        
        private string pisoField;
        
        private string regionField;
        
        private string subDivisionField;
        
        private string ubicacionField;
        
        private string zonaPostalField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string aCuidadoDe
        {
            get
            {
                return this.aCuidadoDeField;
            }
            set
            {
                this.aCuidadoDeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string aLaAtencionDe
        {
            get
            {
                return this.aLaAtencionDeField;
            }
            set
            {
                this.aLaAtencionDeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string bloque
        {
            get
            {
                return this.bloqueField;
            }
            set
            {
                this.bloqueField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string buzon
        {
            get
            {
                return this.buzonField;
            }
            set
            {
                this.buzonField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string calle
        {
            get
            {
                return this.calleField;
            }
            set
            {
                this.calleField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string calleAdicional
        {
            get
            {
                return this.calleAdicionalField;
            }
            set
            {
                this.calleAdicionalField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ciudad
        {
            get
            {
                return this.ciudadField;
            }
            set
            {
                this.ciudadField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigoDepartamento
        {
            get
            {
                return this.codigoDepartamentoField;
            }
            set
            {
                this.codigoDepartamentoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string correccionHusoHorario
        {
            get
            {
                return this.correccionHusoHorarioField;
            }
            set
            {
                this.correccionHusoHorarioField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string departamento
        {
            get
            {
                return this.departamentoField;
            }
            set
            {
                this.departamentoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string departamentoOrg
        {
            get
            {
                return this.departamentoOrgField;
            }
            set
            {
                this.departamentoOrgField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string direccion
        {
            get
            {
                return this.direccionField;
            }
            set
            {
                this.direccionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string distrito
        {
            get
            {
                return this.distritoField;
            }
            set
            {
                this.distritoField = value;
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
        public string habitacion
        {
            get
            {
                return this.habitacionField;
            }
            set
            {
                this.habitacionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lenguaje
        {
            get
            {
                return this.lenguajeField;
            }
            set
            {
                this.lenguajeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Coordenadas[] localizacion
        {
            get
            {
                return this.localizacionField;
            }
            set
            {
                this.localizacionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string municipio
        {
            get
            {
                return this.municipioField;
            }
            set
            {
                this.municipioField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreEdificio
        {
            get
            {
                return this.nombreEdificioField;
            }
            set
            {
                this.nombreEdificioField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroEdificio
        {
            get
            {
                return this.numeroEdificioField;
            }
            set
            {
                this.numeroEdificioField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroParcela
        {
            get
            {
                return this.numeroParcelaField;
            }
            set
            {
                this.numeroParcelaField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pais
        {
            get
            {
                return this.paisField;
            }
            set
            {
                this.paisField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string piso
        {
            get
            {
                return this.pisoField;
            }
            set
            {
                this.pisoField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string region
        {
            get
            {
                return this.regionField;
            }
            set
            {
                this.regionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string subDivision
        {
            get
            {
                return this.subDivisionField;
            }
            set
            {
                this.subDivisionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ubicacion
        {
            get
            {
                return this.ubicacionField;
            }
            set
            {
                this.ubicacionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string zonaPostal
        {
            get
            {
                return this.zonaPostalField;
            }
            set
            {
                this.zonaPostalField = value;
            }
        }
    }
}
