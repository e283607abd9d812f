/*
 * Request shapes for terminal calls: Debit, Annulment and VPOSUrl sit inside TVPOS_Transact, and
 * TVPOS_Url wraps a single address. The Required attributes mark the properties that
 * data-annotation validation checks before an object is accepted. Nothing here sends a request.
 */
using System.IO.Ports;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Configuration;
using static GarnoVio.Spooler.TVPOS_Transact.Debit;
using static GarnoVio.Spooler.TVPOS_Transact.Annulment;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// TVPOS_Transact holds no data of its own and only groups the nested request types, written as
    /// TVPOS_Transact.Debit and so on.
    /// </summary>
    public class TVPOS_Transact
    {
        public TVPOS_Transact()
        {
        }

        ~TVPOS_Transact()
        {
        }

        public class Debit
        {
            public Debit()
            {

            }
            [System.ComponentModel.DataAnnotations.Required]
            public string url { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string identify { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string lot { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string amount { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string stationId { get; set; }
            /// <summary>
            /// typeCurrency has no Required attribute, so a Debit still validates when it is null.
            /// </summary>
            public string typeCurrency { get; set; }

        }

        public class Annulment
        {
            public Annulment()
            {

            }
            [System.ComponentModel.DataAnnotations.Required]
            public string url { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string lot { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string numseq { get; set; }
            /// <summary>
            /// Required on an int always passes, because a value type is never null; an unset
            /// idTable validates as 0.
            /// </summary>
            [System.ComponentModel.DataAnnotations.Required]
            public int idTable { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string userId { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string stationId { get; set; }

        }

        public class VPOSUrl
        {
            public VPOSUrl()
            {

            }
            [System.ComponentModel.DataAnnotations.Required]
            public string url { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string userId { get; set; }
            [System.ComponentModel.DataAnnotations.Required]
            public string stationId { get; set; }

        }
    }

    public class TVPOS_Url
    {
        public TVPOS_Url()
        {
        }

        /// <summary>
        /// Url reads and writes this field directly with no check, so it can hold null or an empty
        /// string.
        /// </summary>
        private string url;

        public string Url { get { return url; } set { url = value; } }
        ~TVPOS_Url() { }

    }
}
