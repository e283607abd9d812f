namespace GartaRio
{
    /// <summary>
    /// The method bodies call the driver entry points and the return structs under the
    /// helper names below. Each name is joined here to the entry point or struct whose call shape and
    /// reply fields it matches; the return structs are kept here and read through the Retorno*
    /// properties.
    /// </summary>
    public partial class FenvalixComClass
    {
        // Driver entry points.
        private void IniciarComando() => NewMessage();
        private uint AgregarDato(ref string sField, uint uiLength) => AddMessageField(ref sField, uiLength);
        private uint EnviarComando(int lTimeOut) => SendSerialMessage(lTimeOut);
        private uint LeerEstado() => GetCommunicationState();
        private uint ObtenerRespuesta() => GetLastCommError();
        private uint GetResponseField(byte[] aField, ref int iLength, uint uiBuffer)
        {
            uint uiLength = (uint)iLength;
            uint uiRet = GetResponseField(aField, ref uiLength, uiBuffer);
            iLength = (int)uiLength;
            return uiRet;
        }
        private uint LeerCampo(byte[] aField, ref uint uiLength, uint uiBuffer) => GetResponseField(aField, ref uiLength, uiBuffer);
        private uint LeerDatos(byte[] aField, ref uint uiLength) => GetResponseField(aField, ref uiLength, (uint)aField.Length);
        private static string Left(string sTexto, int iLongitud) => Microsoft.VisualBasic.Strings.Left(sTexto, iLongitud);

        /// <summary>An empty field between two fields of one command.</summary>
        private void AgregarSeparador()
        {
            string sField = "";
            AddMessageField(ref sField, 0);
        }

        // Return structs of the commands, read through the Retorno* properties.
        private stRetornoStatus _RetornoObtenerEstado;
        private stRetornoStatusImpresora _RetornoStatusImpresora;
        private stRetornoObtenerVersionFirmware _RetornoVersionFirmware;
        private stRetornoObtenerCaracteristicasFirmware _RetornoObtenerCaracteristicasFirmware;
        private stRetornoObtenerDatosSerializacion _RetornoObtenerDatosSerializacion;
        private stRetornoObtenerFechaHora _RetornoObtenerFechaHora;
        private stRetornoAbrirFactura _RetornoAbrirFactura;
        private stRetornoMF _RetornoMF;
        private stRetornoMF2 _RetornoMF2;
        private stRetornoMI _RetornoMI;
        private stRetornoContadores _RetornoContadores;
        private stRetornoSubtotal _RetornoSubtotal;
        private stRetornoObtenerInfoVcom _RetornoObtenerInfoVcom;
        private stRetornoObtenerInfoRed _RetornoObtenerInfoRed;
        private stRetornoObtenerEstadoConexion _RetornoObtenerEstadoConexion;
        private stRetornoObtenerUrl _RetornoObtenerUrl;
        private stRetornoObtenerListaRedes _RetornoObtenerListaRedes;
        private stRetornoSubtotalIT _RetornoSubtotalIT;
        private stRetornoObtenerInfoSD _RetornoObtenerInfoSD;
        private stRetornoObtenerAnchoCarro _RetornoObtenerAnchoCarro;

        private ref stRetornoMF TramaZ => ref _RetornoMF;
        private ref stRetornoSubtotalIT StRetornando => ref _RetornoSubtotalIT;

        public ref stRetornoStatus RetornoObtenerEstado => ref _RetornoObtenerEstado;
        public ref stRetornoStatusImpresora RetornoStatusImpresora => ref _RetornoStatusImpresora;
        public ref stRetornoObtenerVersionFirmware RetornoVersionFirmware => ref _RetornoVersionFirmware;
        public ref stRetornoObtenerCaracteristicasFirmware RetornoObtenerCaracteristicasFirmware => ref _RetornoObtenerCaracteristicasFirmware;
        public ref stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion => ref _RetornoObtenerDatosSerializacion;
        public ref stRetornoObtenerFechaHora RetornoObtenerFechaHora => ref _RetornoObtenerFechaHora;
        public ref stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion => ref rODF;
        public ref stRetornoAbrirFactura RetornoAbrirFactura => ref _RetornoAbrirFactura;
        public ref stRetornoMF RetornoMF => ref _RetornoMF;
        public ref stRetornoMF2 RetornoMF2 => ref _RetornoMF2;
        public ref stRetornoMI RetornoMI => ref _RetornoMI;
        public ref stRetornoContadores RetornoContadores => ref _RetornoContadores;
        public ref stRetornoSubtotal RetornoSubtotal => ref _RetornoSubtotal;
        public ref stRetornoObtenerInfoVcom RetornoObtenerInfoVcom => ref _RetornoObtenerInfoVcom;
        public ref stRetornoObtenerInfoRed RetornoObtenerInfoRed => ref _RetornoObtenerInfoRed;
        public ref stRetornoObtenerEstadoConexion RetornoObtenerEstadoConexion => ref _RetornoObtenerEstadoConexion;
        public ref stRetornoObtenerUrl RetornoObtenerUrl => ref _RetornoObtenerUrl;
        public ref stRetornoObtenerListaRedes RetornoObtenerListaRedes => ref _RetornoObtenerListaRedes;
        public ref stRetornoSubtotalIT RetornoSubtotalIT => ref _RetornoSubtotalIT;

        stRetornoStatus _FenvalixComClass.RetornoObtenerEstado => _RetornoObtenerEstado;
        stRetornoStatusImpresora _FenvalixComClass.RetornoStatusImpresora => _RetornoStatusImpresora;
        stRetornoObtenerVersionFirmware _FenvalixComClass.RetornoVersionFirmware => _RetornoVersionFirmware;
        stRetornoObtenerCaracteristicasFirmware _FenvalixComClass.RetornoObtenerCaracteristicasFirmware => _RetornoObtenerCaracteristicasFirmware;
        stRetornoObtenerDatosSerializacion _FenvalixComClass.RetornoObtenerDatosSerializacion => _RetornoObtenerDatosSerializacion;
        stRetornoObtenerFechaHora _FenvalixComClass.RetornoObtenerFechaHora => _RetornoObtenerFechaHora;
        stRetornoObtenerDatosFiscalizacion _FenvalixComClass.RetornoObtenerDatosFiscalizacion => rODF;
        stRetornoAbrirFactura _FenvalixComClass.RetornoAbrirFactura => _RetornoAbrirFactura;
        stRetornoMF _FenvalixComClass.RetornoMF => _RetornoMF;
        stRetornoMF2 _FenvalixComClass.RetornoMF2 => _RetornoMF2;
        stRetornoMI _FenvalixComClass.RetornoMI => _RetornoMI;
        stRetornoContadores _FenvalixComClass.RetornoContadores => _RetornoContadores;
        stRetornoSubtotal _FenvalixComClass.RetornoSubtotal => _RetornoSubtotal;
        stRetornoObtenerInfoVcom _FenvalixComClass.RetornoObtenerInfoVcom => _RetornoObtenerInfoVcom;
        stRetornoObtenerInfoRed _FenvalixComClass.RetornoObtenerInfoRed => _RetornoObtenerInfoRed;
        stRetornoObtenerEstadoConexion _FenvalixComClass.RetornoObtenerEstadoConexion => _RetornoObtenerEstadoConexion;
        stRetornoObtenerUrl _FenvalixComClass.RetornoObtenerUrl => _RetornoObtenerUrl;
        stRetornoObtenerListaRedes _FenvalixComClass.RetornoObtenerListaRedes => _RetornoObtenerListaRedes;
        stRetornoSubtotalIT _FenvalixComClass.RetornoSubtotalIT => _RetornoSubtotalIT;
    }
}
