namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Transactions of the virtual POS (TaspVpos): one row per terminal answer (TVPOS_Response_DTO).</summary>
    public static class VposQuery
    {
        public static string TranInsertVpos => @"INSERT INTO TaspVpos (numeroLote, fechaTransaccion, FechaReg, horaTransaccion, jsonVpos, voucher, codRespuesta, mensajeRespuesta, numSeq, cedula, tipoCuenta,
    tipoTarjeta, fechaExpiracion, existeCopiaVoucher, terminalVirtual, tipoTransaccion, numeroAutorizacion, codigoAfiliacion, tid, numeroReferencia)
VALUES ('@numeroLote', '@fechaTransaccion', '@FechaReg', '@horaTransaccion', '@jsonVpos', '@voucher', '@codigoRespuesta', '@mensajeRespuesta', '@numeroSecuencia', '@personalIdCliente', '@tipoCuenta',
    '@tipoTarjeta', '@fechaExpiracion', '@existeCopiaVoucher', '@terminalVirtual', '@tipoTransaccion', '@numeroAutorizacion', '@codigoAfiliacion', '@tid', '@numeroReferencia');";
        public static string GetTransactVpos => @"SELECT * FROM TaspVpos WHERE stationId = '#sationid#' AND FechaReg >= '#fechadesde#' AND FechaReg < DATEADD(DAY, 1, '#fechahasta#') ORDER BY idTransaccionPos";
        public static string TranUpdateEstatusAnullment => @"UPDATE TaspVpos SET estatus = 2 WHERE idTransaccionPos = #idtransaccionpos#";
    }
}
