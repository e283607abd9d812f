namespace DfiscalCom
{
    /// <summary>
    /// The method bodies call the driver entry points and the return structs under the names
    /// below. Each name is joined here to the entry point or backing field whose call shape and
    /// reply fields it matches.
    /// </summary>
    public partial class DfiscalComClass
    {
        private ref stRetornoItemCF gstRespuestaCF => ref _RetornoItemCF;
        private ref stRetornoSubtotalCF gttRespuestaCF => ref _RetornoSubtotalCF;
        private ref stRetornoDescuentoCF gstRespuestaDescuentoCF => ref _RetornoDescuentoCF;
        private ref stRetornoDatosMaestroTransacciones stInformacionCF => ref _RetornoDatosMaestroTransacciones;
        private ref stRetornoLineaCNF stLineaCNF => ref _RetornoLineaCNF;

        // The same entry points under the names the other pieces use (DfiscalComClass.FiscalItems, .FiscalInfo and
        // ZennoViaClass.cs).
        private void IniciarComando() => PurgeMessage();
        private void IniciarTrama() => PurgeMessage();
        private uint EnviarComando(ref string sField, uint uiLength) => AddMessageField(ref sField, uiLength);
        private uint AgregarCampo(ref string sField, uint uiLength) => AddMessageField(ref sField, uiLength);
        private uint AgregarTramaEncabezado(ref string sField, uint uiLength) => AddMessageField(ref sField, uiLength);
        private uint IniciarEspera() => SendSerialMessage();
        private uint EnviarTrama() => SendSerialMessage();
        private uint LeerEstado() => GetCommunicationState();
        private uint ObtenerResultado() => GetLastCommError();
        private uint RecuperarRespuestaCF() => GetLastCommError();
        private uint LeerCampo(ref string sField, ref uint uiLength, uint uiIndex) => GetMessageField(ref sField, ref uiLength, uiIndex);
        private uint RecuperarValorRespuestaCF(ref string sField, ref uint uiLength, uint uiIndex) => GetMessageField(ref sField, ref uiLength, uiIndex);
        private void CopiarTexto(ref string sString, ref string sMask) => CharSubstitution(ref sString, ref sMask);
        private void EscogerCadenaSize(ref string sString, ref string sMask) => CharSubstitution(ref sString, ref sMask);

        /// <summary>
        /// Sends the frame and answers the printer's state, so the caller resends while that state
        /// is Retorno_ImpresoraFiscal_Ocupada.
        /// </summary>
        private uint EnviarTramaCF()
        {
            SendSerialMessage();
            return GetCommunicationState();
        }

        /// <summary>
        /// The fiscal machine's correlative: the number of the last document it closed.
        /// </summary>
        private uint RecuperarCorrelativoMaquinaFiscal() => _RetornoCerrarCF.uiNumeroDocumento;

        private ref stRetornoObtenerCaracteristicasPC caracteristicasPc => ref _RetornoObtenerCaracteristicasPC;
        private ref stRetornoObtenerDatosSerializacion datosSerializacion => ref _RetornoObtenerDatosSerializacion;
        private ref stRetornoObtenerFechaHora datosFechaHora => ref _RetornoObtenerFechaHora;
        private ref stRetornoObtenerDatosFiscalizacion datosFiscalizacion => ref _RetornoObtenerDatosFiscalizacion;

        // Hidden values: the frame lengths, reply field numbers and busy code of the ITEM, SUBTOTAL
        // and DESCUENTO commands (DfiscalComClass.FiscalItems). The other commands read theirs from the hidden
        // tables (IntConstants, NumericConstants); these are hidden too, so each is its type's default.
        private const uint Retorno_ImpresoraFiscal_Ocupada = 0;
        private const uint ECR_LEN = 0;
        private const uint ComandoMasComando_ITEM = 0, ComandoMasComando_SUBTOTAL = 0, ComandoMasComando_DESCUENTO = 0;
        private const uint Campo_ITEM_TIPO_PRODUCTO = 0, Campo_ITEM_TIPO_IMPUESTO = 0, Campo_SUBTOTAL_MODO = 0, Campo_DESCUENTO_TIPO_DESCUENTO = 0;
        private const uint RESP_CANTIDAD_ITEM = 0, RESP_TOTAL_ITEM = 0, RESP_CANT_LINEAS_IMPRESAS = 0, RESP_SUBTOTAL_PARCIAL = 0;
        private const uint RESP_MONTO_EXENTO = 0, RESP_MONTO_VENTA1 = 0, RESP_MONTO_IMPUESTO1 = 0, RESP_MONTO_VENTA2 = 0, RESP_MONTO_IMPUESTO2 = 0,
            RESP_MONTO_VENTA3 = 0, RESP_MONTO_IMPUESTO3 = 0, RESP_MONTO_VENTA4 = 0, RESP_MONTO_IMPUESTO4 = 0, RESP_MONTO_VENTA5 = 0,
            RESP_MONTO_IMPUESTO5 = 0, RESP_MONTO_TOTAL = 0, RESP_CANTIDAD_ITEMS = 0, RESP_CANT_LINEAS_IMPRESORAS = 0;
    }
}
