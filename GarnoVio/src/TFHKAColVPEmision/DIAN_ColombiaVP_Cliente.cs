namespace TFHKAColVPEmision {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Models.Object", Name="DatosDelTransportista")]
    public class DatosDelTransportista : object {
        private Tributos[] detallesTributariosField;
        private Direccion direccionResponsableEntregaField;
        private string emailField;
        private Extensible[] extrasField;
        private string indicadordeAtencionField;
        private string indicadordeCuidadoField;
        private string nombreContactoField;
        private string nombreResponsableEntregaField;
        private string notaField;
        private string numeroIdentificacionField;
        private string numeroIdentificacionDVField;
        private string numeroMatriculaMercantilField;
        private string prefijoFacturacionField;
        private Obligaciones[] responsabilidadesRutField;
        private string telefaxField;
        private string telefonoField;
        private string tipoIdentificacionField;
        private Direccion transportadorDireccionField;
        private string transportadorNombreField;
        private string transportadorNumeroDocumentoField;
        private string transportadorNumeroDocumentoDVField;
        private string transportadorTipoIdentificacionField;
        
        public DatosDelTransportista() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Tributos[] detallesTributarios {
            get {
                return this.detallesTributariosField;
            }
            set {
                this.detallesTributariosField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Direccion direccionResponsableEntrega {
            get {
                return this.direccionResponsableEntregaField;
            }
            set {
                this.direccionResponsableEntregaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Extensible[] extras {
            get {
                return this.extrasField;
            }
            set {
                this.extrasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string indicadordeAtencion {
            get {
                return this.indicadordeAtencionField;
            }
            set {
                this.indicadordeAtencionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string indicadordeCuidado {
            get {
                return this.indicadordeCuidadoField;
            }
            set {
                this.indicadordeCuidadoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreContacto {
            get {
                return this.nombreContactoField;
            }
            set {
                this.nombreContactoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreResponsableEntrega {
            get {
                return this.nombreResponsableEntregaField;
            }
            set {
                this.nombreResponsableEntregaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nota {
            get {
                return this.notaField;
            }
            set {
                this.notaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroIdentificacion {
            get {
                return this.numeroIdentificacionField;
            }
            set {
                this.numeroIdentificacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroIdentificacionDV {
            get {
                return this.numeroIdentificacionDVField;
            }
            set {
                this.numeroIdentificacionDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroMatriculaMercantil {
            get {
                return this.numeroMatriculaMercantilField;
            }
            set {
                this.numeroMatriculaMercantilField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string prefijoFacturacion {
            get {
                return this.prefijoFacturacionField;
            }
            set {
                this.prefijoFacturacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Obligaciones[] responsabilidadesRut {
            get {
                return this.responsabilidadesRutField;
            }
            set {
                this.responsabilidadesRutField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string telefax {
            get {
                return this.telefaxField;
            }
            set {
                this.telefaxField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string telefono {
            get {
                return this.telefonoField;
            }
            set {
                this.telefonoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoIdentificacion {
            get {
                return this.tipoIdentificacionField;
            }
            set {
                this.tipoIdentificacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Direccion transportadorDireccion {
            get {
                return this.transportadorDireccionField;
            }
            set {
                this.transportadorDireccionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string transportadorNombre {
            get {
                return this.transportadorNombreField;
            }
            set {
                this.transportadorNombreField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string transportadorNumeroDocumento {
            get {
                return this.transportadorNumeroDocumentoField;
            }
            set {
                this.transportadorNumeroDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string transportadorNumeroDocumentoDV {
            get {
                return this.transportadorNumeroDocumentoDVField;
            }
            set {
                this.transportadorNumeroDocumentoDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string transportadorTipoIdentificacion {
            get {
                return this.transportadorTipoIdentificacionField;
            }
            set {
                this.transportadorTipoIdentificacionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Response", Name="DocumentResponse")]
    public class DocumentResponse : object {
        
        private int codigoField;
        
        private string consecutivoDocumentoField;
        
        private string cufeField;
        
        private bool esValidoDianField;
        
        private string fechaRespuestaField;
        
        private string hashField;
        
        private string mensajeField;
        
        private string[] mensajesValidacionField;
        
        private string nombreField;
        
        private string qrField;
        
        private string[] reglasNotificacionDIANField;
        
        private string[] reglasValidacionDIANField;
        
        private string resultadoField;
        
        private string tipoCufeField;
        
        private string xmlField;

        public DocumentResponse() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string consecutivoDocumento {
            get {
                return this.consecutivoDocumentoField;
            }
            set {
                this.consecutivoDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cufe {
            get {
                return this.cufeField;
            }
            set {
                this.cufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool esValidoDian {
            get {
                return this.esValidoDianField;
            }
            set {
                this.esValidoDianField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaRespuesta {
            get {
                return this.fechaRespuestaField;
            }
            set {
                this.fechaRespuestaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string hash {
            get {
                return this.hashField;
            }
            set {
                this.hashField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] mensajesValidacion {
            get {
                return this.mensajesValidacionField;
            }
            set {
                this.mensajesValidacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombre {
            get {
                return this.nombreField;
            }
            set {
                this.nombreField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string qr {
            get {
                return this.qrField;
            }
            set {
                this.qrField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] reglasNotificacionDIAN {
            get {
                return this.reglasNotificacionDIANField;
            }
            set {
                this.reglasNotificacionDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] reglasValidacionDIAN {
            get {
                return this.reglasValidacionDIANField;
            }
            set {
                this.reglasValidacionDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultado {
            get {
                return this.resultadoField;
            }
            set {
                this.resultadoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoCufe {
            get {
                return this.tipoCufeField;
            }
            set {
                this.tipoCufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                this.xmlField = value;
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.UBL2._0.Response", Name="DocumentStatusResponse")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    public class DocumentStatusResponse : object {
        
        private bool aceptacionFisicaField;
        
        private string ambienteField;
        
        private string cadenaCodigoQRField;
        
        private string cadenaCufeField;
        
        private int codigoField;
        
        private string consecutivoField;
        
        private string cufeField;
        
        private string descripcionDocumentoField;
        
        private string descripcionEstatusDocumentoField;
        
        private string entregaMetodoDIANField;
        
        private bool esValidoDIANField;
        
        private int estatusDocumentoField;
        
        private Evento[] eventosField;
        
        private string fechaDocumentoField;
        
        private HistorialDeEntrega[] historialDeEntregasField;
        
        private string mensajeField;
        
        private string mensajeDocumentoField;
        
        private bool poseeAdjuntosField;
        
        private bool poseeRepresentacionGraficaField;
        
        private string[] reglasValidacionDIANField;
        
        private string resultadoField;
        
        private string tipoCufeField;
        
        private string tipoDocumentoField;
        
        private string trackIDField;
        
        public DocumentStatusResponse() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool aceptacionFisica {
            get {
                return this.aceptacionFisicaField;
            }
            set {
                this.aceptacionFisicaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ambiente {
            get {
                return this.ambienteField;
            }
            set {
                this.ambienteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cadenaCodigoQR {
            get {
                return this.cadenaCodigoQRField;
            }
            set {
                this.cadenaCodigoQRField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cadenaCufe {
            get {
                return this.cadenaCufeField;
            }
            set {
                this.cadenaCufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string consecutivo {
            get {
                return this.consecutivoField;
            }
            set {
                this.consecutivoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cufe {
            get {
                return this.cufeField;
            }
            set {
                this.cufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string descripcionDocumento {
            get {
                return this.descripcionDocumentoField;
            }
            set {
                this.descripcionDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string descripcionEstatusDocumento {
            get {
                return this.descripcionEstatusDocumentoField;
            }
            set {
                this.descripcionEstatusDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string entregaMetodoDIAN {
            get {
                return this.entregaMetodoDIANField;
            }
            set {
                this.entregaMetodoDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool esValidoDIAN {
            get {
                return this.esValidoDIANField;
            }
            set {
                this.esValidoDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int estatusDocumento {
            get {
                return this.estatusDocumentoField;
            }
            set {
                this.estatusDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Evento[] eventos {
            get {
                return this.eventosField;
            }
            set {
                this.eventosField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaDocumento {
            get {
                return this.fechaDocumentoField;
            }
            set {
                this.fechaDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistorialDeEntrega[] historialDeEntregas {
            get {
                return this.historialDeEntregasField;
            }
            set {
                this.historialDeEntregasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensajeDocumento {
            get {
                return this.mensajeDocumentoField;
            }
            set {
                this.mensajeDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool poseeAdjuntos {
            get {
                return this.poseeAdjuntosField;
            }
            set {
                this.poseeAdjuntosField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool poseeRepresentacionGrafica {
            get {
                return this.poseeRepresentacionGraficaField;
            }
            set {
                this.poseeRepresentacionGraficaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] reglasValidacionDIAN {
            get {
                return this.reglasValidacionDIANField;
            }
            set {
                this.reglasValidacionDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultado {
            get {
                return this.resultadoField;
            }
            set {
                this.resultadoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoCufe {
            get {
                return this.tipoCufeField;
            }
            set {
                this.tipoCufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoDocumento {
            get {
                return this.tipoDocumentoField;
            }
            set {
                this.tipoDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string trackID {
            get {
                return this.trackIDField;
            }
            set {
                this.trackIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ServiceSoap.Models.Response", Name="Evento")]
    public class Evento : object {
        
        private string ambienteDIANField;
        
        private string codigoField;
        
        private string comentarioField;
        
        private string cufeField;
        
        private string descripcionEventoField;
        
        private string emisorNumeroDocumentoField;
        
        private string emisorNumeroDocumentoDVField;
        
        private string emisorRazonSocialField;
        
        private string emisorTipoIdentificacionField;
        
        private ExtrasEvento[] extrasField;
        
        private string fechaEmisionField;
        
        private string fechaRecepcionField;
        
        private string hashField;
        
        private string idPerfilDIANField;
        
        private string mensajeField;
        
        private string nombreArchivoXMLField;
        
        private string notaField;
        
        private string numeroDelEventoField;
        
        private string receptorNumeroDocumentoField;
        
        private string receptorNumeroDocumentoDVField;
        
        private string receptorRazonSocialField;
        
        private string receptorTipoIdentificacionField;
        
        private string resultadoField;
        
        private string tipoCufeField;
        
        private string tipoEventoField;
        
        private string versionUBLField;
        
        private string xmlField;

        public Evento() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ambienteDIAN {
            get {
                return this.ambienteDIANField;
            }
            set {
                this.ambienteDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string comentario {
            get {
                return this.comentarioField;
            }
            set {
                this.comentarioField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cufe {
            get {
                return this.cufeField;
            }
            set {
                this.cufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string descripcionEvento {
            get {
                return this.descripcionEventoField;
            }
            set {
                this.descripcionEventoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emisorNumeroDocumento {
            get {
                return this.emisorNumeroDocumentoField;
            }
            set {
                this.emisorNumeroDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emisorNumeroDocumentoDV {
            get {
                return this.emisorNumeroDocumentoDVField;
            }
            set {
                this.emisorNumeroDocumentoDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emisorRazonSocial {
            get {
                return this.emisorRazonSocialField;
            }
            set {
                this.emisorRazonSocialField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emisorTipoIdentificacion {
            get {
                return this.emisorTipoIdentificacionField;
            }
            set {
                this.emisorTipoIdentificacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ExtrasEvento[] extras {
            get {
                return this.extrasField;
            }
            set {
                this.extrasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaEmision {
            get {
                return this.fechaEmisionField;
            }
            set {
                this.fechaEmisionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fechaRecepcion {
            get {
                return this.fechaRecepcionField;
            }
            set {
                this.fechaRecepcionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string hash {
            get {
                return this.hashField;
            }
            set {
                this.hashField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idPerfilDIAN {
            get {
                return this.idPerfilDIANField;
            }
            set {
                this.idPerfilDIANField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nombreArchivoXML {
            get {
                return this.nombreArchivoXMLField;
            }
            set {
                this.nombreArchivoXMLField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string nota {
            get {
                return this.notaField;
            }
            set {
                this.notaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string numeroDelEvento {
            get {
                return this.numeroDelEventoField;
            }
            set {
                this.numeroDelEventoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string receptorNumeroDocumento {
            get {
                return this.receptorNumeroDocumentoField;
            }
            set {
                this.receptorNumeroDocumentoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string receptorNumeroDocumentoDV {
            get {
                return this.receptorNumeroDocumentoDVField;
            }
            set {
                this.receptorNumeroDocumentoDVField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string receptorRazonSocial {
            get {
                return this.receptorRazonSocialField;
            }
            set {
                this.receptorRazonSocialField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string receptorTipoIdentificacion {
            get {
                return this.receptorTipoIdentificacionField;
            }
            set {
                this.receptorTipoIdentificacionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultado {
            get {
                return this.resultadoField;
            }
            set {
                this.resultadoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoCufe {
            get {
                return this.tipoCufeField;
            }
            set {
                this.tipoCufeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tipoEvento {
            get {
                return this.tipoEventoField;
            }
            set {
                this.tipoEventoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string versionUBL {
            get {
                return this.versionUBLField;
            }
            set {
                this.versionUBLField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                this.xmlField = value;
            }
        }
    }
}
