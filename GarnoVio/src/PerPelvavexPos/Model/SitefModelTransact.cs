/*
 * Request, response and history shapes for terminal transactions. SitefModelTransact carries the
 * inputs for one operation, and SitefModelLot a lot number. ResponseSitef returns an outcome as a
 * message, transaction number and integer error code. SitefModelHistTransact is a history entry
 * with fiscal, authorization, lot, registration-date and status fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class SitefModelTransact
    {
        [Required()]
        public string ip { get; set; }
        [Required()]
        public string company { get; set; }
        [Required()]
        public string terminal { get; set; }
        [Required()]
        public string lot { get; set; }
        [Required()]
        public string identify { get; set; }
        [Required()]
        public string accountType { get; set; }
        /// <summary>
        /// Required on an int or decimal never fails validation, because these value types always
        /// hold a value; an unset function or value arrives as 0.
        /// </summary>
        [Required()]
        public int function { get; set; }
        [Required()]
        public decimal value { get; set; }
        [Required()]
        public string operators { get; set; }
        public string stationId { get; set; }
    }

    public class  SitefModelLot
    {
        [Required()]
        public string lotNumber { get; set; }
    }

    public class ResponseSitef
    {
        public string message { get; set; }

        public string tranNumber { get; set; }

        public int error { get; set; }
    }

    public class SitefModelHistTransact
    {
        public string CFiscal { get; set; }
        public string DateFiscal { get; set; }
        public string HourFormat { get; set; }
        /// <summary>
        /// Nullable, so a missing return code stays null instead of reading as 0, unlike Estatus
        /// and function.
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
        public DateTime FechaReg { get; set; }
        public int Estatus { get; set; }
        public int function { get; set; }
        public decimal amount { get; set; }
    }
}
