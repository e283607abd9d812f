namespace DfiscalCom
{
    /// <summary>
    /// The method bodies call the driver entry points and the return structs under hashed names.
    /// Each hashed name is joined here to the entry point or backing field whose call shape and
    /// reply fields it matches.
    /// </summary>
    public partial class DfiscalComClass
    {
        private void cd10ba8d002a322fd6c2593447bff074f() => PurgeMessage();
        private uint c0862e8d7d343e587915e20d50ee5e438(ref string sField, uint uiLength) => AddMessageField(ref sField, uiLength);
        private uint c23e7e11731973ab2a76095b908775a68() => SendSerialMessage();
        private uint c00f203604a8a12756770511d537661b8() => GetCommunicationState();
        private uint cb823bb54484f2c1f0786f3b79ddb2c52() => GetLastCommError();
        private uint c122bcc5e9f85033db236adebd882276d(ref string sField, ref uint uiLength, uint uiIndex) => GetMessageField(ref sField, ref uiLength, uiIndex);
        private void cc88bae610d64c0fc7e8f965ff5b17477(ref string sString, ref string sMask) => CharSubstitution(ref sString, ref sMask);

        private ref stRetornoObtenerLineas c33681f0b4a4649a7e77dfa40402f5491 => ref _RetornoObtenerLineasEncabezado;
        private ref stRetornoObtenerLineas c6bac4d8cc3d783e0a0c5e529e52a1f3e => ref _RetornoObtenerLineasCola;
        private ref stRetornoObtenerEstadoMecanismo cf8525536d55938130cba8827235ad330 => ref _RetornoObtenerEstadoMecanismo;
        private ref stRetornoAbrirCF c93b74cb41736feacf09cbd47d28157b6 => ref _RetornoAbrirCF;
        private ref stRetornoItemCF gstRespuestaCF => ref _RetornoItemCF;
        private ref stRetornoSubtotalCF gttRespuestaCF => ref _RetornoSubtotalCF;
        private ref stRetornoDescuentoCF gstRespuestaDescuentoCF => ref _RetornoDescuentoCF;
        private ref stRetornoPagoCF c568c801c137b22b149ffd27e81134e55 => ref _RetornoPagoCF;
        private ref stRetornoCerrarCF ccd5341390f9e13b28fb9695672e62690 => ref _RetornoCerrarCF;
        private ref stRetornoComentarioCF cbab7fd013a15bb232a689bc74bd33227 => ref _RetornoComentarioCF;
        private ref stRetornoDatosMaestroTransacciones stInformacionCF => ref _RetornoDatosMaestroTransacciones;
        private ref stRetornoLineaCNF stLineaCNF => ref _RetornoLineaCNF;
        private ref stRetornoCerrarCNF cd06a3958a0dd4c2ef16bb2772abc3de3 => ref _RetornoCerrarCNF;
        private ref stRetornoReporteZ c07a803db764ee8107aa6b279d99984d8 => ref _RetornoReporteZ;
        private ref stRetornoLecturaMICR cadc4a2af0036b4e9e7e39efe653764fc => ref _RetornoLecturaMICR;
        private ref stRetornoIniciarReporte c126cb2de95957ddf1fa1e53bf2665583 => ref _RetornoIniciarReporte;
        private ref stRetornoConfigFuente c5425c8aeb4d3888a7704848ae3826bca => ref _RetornoConfigFuente;
        private ref stRetornoConfigFormato c7570c2fab5216d95ee21026c8b623a8d => ref _RetornoConfigFormato;
        private ref stRetornoObtenerRevision cf3b933ab24bd72c854950b2e9f246680 => ref _RetornoObtenerRevision;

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
        // tables (IntConstants, NumericConstants); these are not in the first commit either, so
        // each is its type's default.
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
