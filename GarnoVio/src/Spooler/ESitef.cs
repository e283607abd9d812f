namespace GarnoVio.Spooler
{
    // The codes TSitef exchanges with the card-payment client (THelperSitef). The values come from
    // TSitef itself where it shows them (the configuration result switch maps 1, 2, 3, 6, 7 and 8
    // to these names) and from the client's interactive interface (0 ends a function, 10000 asks
    // to continue, commands 1 to 3 are messages, 20 a confirmation, 23 a cancel check, 30 and 41 a
    // field to read, 34 an amount). The program's own steps, menus and acquirer fields are
    // numbered apart so they never match a client code.

    public enum ESitefSTReturn
    {
        ESITEF_OK = 0,
        ESITEF_BAD_PARM = 1,
        ESITEF_COM_PROBLEM = 2,
        ESITEF_CAP_NOT_CONF = 3,
        ESITEF_SERV_NOT_AVAILABLE = 6,
        ESITEF_SIGN_ERROR = 7,
        ESITEF_UNKNOW_ERROR = 8,
        ESITEF_SAIDA_INVALIDA = 9,
        ESITEF_REQ_CONFIRM = 20,
        ESITEF_REQ_CANCEL_OR_BACK = 23,
        ESITEF_REQ_DATA_FROM_USER = 30,
        ESITEF_REQ_MONTO = 34,
        ESITEF_REQ_DATA_FROM_USER_HIDDEN = 41,
        ESITEF_REQ_COMPROBANTE = 121,
        ESITEF_REQ_CEDULA = 501,
        ESITEF_REQ_TIPO_CUENTA = 502,
        ESITEF_REQ_FECHA = 503,
        ESITEF_REQ_NRO_OPER = 504,
        ESITEF_COM_CRYPT_ERROR = 505,
        ESITEF_CONTINUA = 10000
    }

    public enum ESitefFuncao
    {
        Menu = 110,
        TestComunicacionSiTef = 111,
        ReimpCupomSiTef = 112,
        ReImpReporte = 113,
        FecharLote = 114,
        eIni_Forzada = 115,
        eTxApiGetLastSale = 116,
        AnulacionPagoCredito = 200,
        AnulacionPagoDebito = 201,
        FinalizarAnulacionPagoCredito = 202
    }

    public enum ESitefComando
    {
        Cancelada = -2,
        MensajeOperador = 1,
        MensajeCliente = 2,
        MensajeAmbos = 3,
        MensajeEspecial = 4
    }

    public enum ESitefTipoCampo
    {
        Ninguno = -1,
        MensajeVisor = 5001,
        MensajeCliente = 5002
    }

    public enum ESitefCampo
    {
        Transaccion = 0,
        Anulacion = 1
    }

    public enum ESitefMenus
    {
        eTarjetaDeCreditos = 1,
        eTarjetaDebitos,
        eEfectuarAnulacionRevisionTarCre,
        eCreditoConta,
        eCreditoConsu,
        eDatos,
        eChequesDevueltos,
        eConsultaChequesDevueltos,
        eCarteraPropia,
        eCarteroTerceros,
        eOtras,
        eGeneral,
        ePorProducto,
        ePorCuotas
    }
}
