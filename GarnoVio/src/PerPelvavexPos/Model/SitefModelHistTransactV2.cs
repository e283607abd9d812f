/*
 * Holds one transaction history record as plain properties, with no table mapping and no logic;
 * FechaReg is a DateTime, while the fiscal date and hour are kept as strings.
 */
using System;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class SitefModelHistTransactV2
    {
        public long idTable { get; set; }
        public string CFiscal { get; set; }
        public string DateFiscal { get; set; }
        public string HourFormat { get; set; }
        /// <summary>
        /// Nullable, so it can stay unset, unlike Estatus, which defaults to zero.
        /// </summary>
        public int? STReturn { get; set; }
        public string TicketImp { get; set; }
        public string NroPos { get; set; }
        public string NroAutor { get; set; }
        public string NroOper { get; set; }
        public string NroLote { get; set; }
        public string NroTicket { get; set; }
        public string CodEsta { get; set; }
        public string NroLoteSp { get; set; }
        public string Correl { get; set; }
        public string CodClie { get; set; }
        public string Cliente { get; set; }
        public string ID3 { get; set; }
        public DateTime FechaReg { get; set; }
        public int Estatus { get; set; }
        public string CodSucu { get; set; }
        public string NumeroD { get; set; }
        public string TipoFact { get; set; }
        public int function { get; set; }
        public decimal amount { get; set; }
    }
}
