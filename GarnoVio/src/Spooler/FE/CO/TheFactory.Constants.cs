using System;

namespace GarnoVio.Spooler.FE.CO
{
    /// <summary>
    /// The codes, texts and scripts the e-invoice piece names.
    /// The document codes are the DIAN ones the invoice model expects (invoice 01, credit note 91,
    /// debit note 92, standard operation 10, IVA 01, INC 04, cash 10, card 48, cash sale 1, credit
    /// sale 2, the contributor's own product standard 999); the rest are taken from their names and
    /// their use in TheFactory.cs.
    /// </summary>
    public partial class TheFactory
    {
        /// <summary>
        /// The e-invoice service address. It is a setting (GARNOVIO_FE_CO_URL) because the address is
        /// not in this code; with no setting the send fails and the document stays pending.
        /// </summary>
        private static string _sUrl_FE => Environment.GetEnvironmentVariable("GARNOVIO_FE_CO_URL") ?? "";

        private static string stDo(decimal nNum) => nNum.stDo();

        // Options and counters.
        private const short _0 = 0, _1 = 1, _3 = 3, _4 = 4, _6 = 6, _Libre = 2;
        private const int _10 = 1000;
        private const int c_0 = 0, c_50 = 50, c_99 = 99, _SendBillSync = 201;
        private const int _codigoInterno = 1, _DocumentosReferenciados = 0, _FacturaImpuesto = 1;
        private const int _SPOOLERRORCONSULTADATABASE = 1, _NOSESOPORTA = 1;
        private const string _MontoCero = "0";

        // Document codes (DIAN).
        private const string _T_Venta = "01", _T_Nota_Cred = "91", _T_Nota_Deb = "92", _T_Op_Estandar = "10", TAX_INC = "04";
        private const string _T_DevFf = "B";
        private const string _M_COP = "COP", _P_Pais = "CO";
        private const string _M_EFE = "10", _M_Tarj = "48", _MedioDePago_Contado = "10", _MedioDePago_Cre = "ZZZ";
        private const string _MetDePago_Cont = "1", _MetDePago_Cre = "2";
        private const string INDUSTRIA_ESTANDAR = "999", UNID_METRICAS = "1", _UNIDAD_MEDIDA = "1";
        private const string _TipoFactura_CXCL = "";
        private const string _CD_Descuento = "Descuento", _D_DESC = "Descuento";
        private const string _P_Fecha = "yyyy-MM-dd HH:mm:ss", _P_Fecha1 = "yyyy-MM-dd";

        // QR text of the invoice (DIAN fields).
        private const string _Title_DateDesde = "NumFac: ", _Name_DateHasta = "\nFecFac: ", _NIT_DateHasta = "\nDocAdq: ",
            _TIPOFACTURA_DATA = "\nNitFac: ", _DATA_TOTAL = "\nValFac: ", _ESTADOFE_VALIDO = "\nValIva: 0",
            _METODOVALIDACION_4 = "\nValOtroIm: ", _CUFE = "\nValTolFac: ", _DATA_SEPARATRES_CUFE = "\nCUFE: ";

        // Messages and log texts.
        private const string _NL = "\n";
        private const string _CONEXIONNOSUMINISTRADA = "No se ha suministrado la conexion al sistema administrativo";
        private const string _NOSEENCONTROLSETUP = "No se encontro la configuracion de la facturacion electronica";
        private const string _NOLLECARGAR_EL_DOCUMENTO = "No se logro cargar el documento";
        private const string _NOSEPUEDEIMPRIMIR_DOCUMENTOVACIO = "No se puede enviar un documento vacio";
        private const string _FE_CANTBUILD = "No se pudo construir la factura electronica";
        private const string _PendientesNoImpresa = "No se envio ningun documento pendiente";
        private const string _W_LOG = "FE_CO_Error";
        private const int _ERR_LOG = 1;
        private const string _C_SAINT = "[Conex_SAINT] ", _sep_setup = "[Config] ", _sep_fact = "[Fact] ";

        // Parameters and placeholders.
        private const string _NroUnico = "@NroUnico", _Codigo = "@Codigo", _HaciendaRespuesta = "@HaciendaRespuesta", _QR = "@QR";
        private const string _D__NUMD = "{NumeroD}", _D__TIPOF = "{TipoFac}", _D__CODSU = "{CodSucu}", _C__Codigo = "{Codigo}", _C__Cufe = "{Cufe}";

        /// <summary>Keeps one result row per sent document in the ERP database.</summary>
        private const string _SQL_TRAN_AUTO = @"
IF OBJECT_ID('dbo.TFECO_Respuesta') IS NULL
    CREATE TABLE dbo.TFECO_Respuesta (NroUnico INT NOT NULL PRIMARY KEY, Codigo INT NULL, HaciendaRespuesta VARCHAR(60) NULL, QR VARBINARY(MAX) NULL, FechaReg DATETIME NOT NULL DEFAULT GETDATE());
IF NOT EXISTS (SELECT 1 FROM dbo.TFECO_Respuesta WHERE NroUnico = @NUMEROUNICO)
    INSERT INTO dbo.TFECO_Respuesta (NroUnico) VALUES (@NUMEROUNICO);";

        private const string _SQL_TRAN_UPDATE_CONVERSION_FACTURAS_FISCALES_COLOMBIA_CUFE =
            "UPDATE dbo.TFECO_Respuesta SET Codigo = @Codigo, HaciendaRespuesta = LEFT(@HaciendaRespuesta, 60), QR = @QR, FechaReg = GETDATE() WHERE NroUnico = @NroUnico";

        // The local queue of documents the service did not take (TFECO_ImpPend).
        private const string _FE_ImpPend_Del = "DELETE FROM TFECO_ImpPend WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
        private const string _FE_ImpPend_Select = "SELECT * FROM TFECO_ImpPend WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
        private const string _FE_ImpPend_Update = "UPDATE TFECO_ImpPend SET Codigo = {Codigo}, Cufe = '{Cufe}', Contador = Contador + 1, FechaReg = CURRENT_TIMESTAMP WHERE NumeroD = '{NumeroD}' AND TipoFac = '{TipoFac}' AND CodSucu = '{CodSucu}'";
    }
}
