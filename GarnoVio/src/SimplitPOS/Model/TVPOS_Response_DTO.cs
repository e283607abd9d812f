using System;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Answer of the virtual POS terminal to a transaction, with the sale it pays once it is tied to one.</summary>
    public class TVPOS_Response_DTO
    {
        public string codRespuesta { get; set; }
        public string mensajeRespuesta { get; set; }
        public string nombreVoucher { get; set; }
        public string numSeq { get; set; }
        public string numeroAutorizacion { get; set; }
        public string numeroLote { get; set; }
        public string numeroReferencia { get; set; }
        public string tid { get; set; }
        public string terminalVirtual { get; set; }
        public string tipoTransaccion { get; set; }
        public string tipoTarjeta { get; set; }
        public string tipoCuenta { get; set; }
        public string tipoProducto { get; set; }
        public string fechaTransaccion { get; set; }
        public string horaTransaccion { get; set; }
        public string fechaExpiracion { get; set; }
        public string montoTransaccion { get; set; }
        public string cedula { get; set; }
        public string codigoAfiliacion { get; set; }
        public string codigoAdquiriente { get; set; }
        public string existeCopiaVoucher { get; set; }
        public string nombreAutorizador { get; set; }
        public string numeroCuenta { get; set; }
        public string numeroCheque { get; set; }
        public string bancoEmisorCheque { get; set; }
        public string archivoCierre { get; set; }
        public string CodSucu { get; set; }
        public string NumeroD { get; set; }
        public string TipoFact { get; set; }
        public string CodClie { get; set; }
        public string Cliente { get; set; }
        public string ID3 { get; set; }
        public int Estatus { get; set; }
    }

    /// <summary>A stored VPOS transaction as the reports list it (VposDAL).</summary>
    public class TVPOS_ResponseTran : TVPOS_Response_DTO
    {
        public long idTransaccionPos { get; set; }
        public string stationId { get; set; }
        public DateTime FechaReg { get; set; }
    }

    /// <summary>Local record of a VPOS operation of a station: the terminal's JSON answer and the voucher printed.</summary>
    public class TblVposData
    {
        public string CodEsta { get; set; }
        public DateTime FechaReg { get; set; }
        public string JsonVpos { get; set; }
        public string LotVpos { get; set; }
        public int TipoOper { get; set; }
        public string Voucher { get; set; }
    }
}
