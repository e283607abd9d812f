/*
 * Data shapes for configuring a terminal connection and for cancelling a recorded transaction.
 * Both share ip, company and terminal, which DataAnnotations validation rejects when null or
 * empty. The remaining fields are optional strings or numbers.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class SitefModelConf
    {
        [Required()]
        public string ip { get; set; }
        [Required()]
        public string company { get; set; }
        [Required()]
        public string terminal { get; set; }
        public string id  { get; set; }
        public string subid  { get; set; }
        public string stationId { get; set; }

        /// <summary>
        /// Set when the object is constructed to the network domain name of the user running the
        /// process; callers may overwrite it.
        /// </summary>
        public string confir { get; set; } = Environment.UserDomainName;
    }

    public class CancelTrans
    {
        [Required()]
        public string ip { get; set; }
        [Required()]
        public string company { get; set; }
        [Required()]
        public string terminal { get; set; }
        public string id { get; set; }
        public string subid { get; set; }

        public string Type { get; set; }
        /// <summary>
        /// A non-nullable long, so it reads 0 when never assigned.
        /// </summary>
        public long idTable { get; set; }
        public string CFiscal { get; set; }
        public string DateFiscal { get; set; }
        public string HourFormat { get; set; }
        public string Amount { get; set; }
        public string Date { get; set; }
        public string NroOper { get; set; }
        public string stationId { get; set; }
    }
}
