/*
 * Holds two nested property bags for a movement record. The outer class has only an empty
 * constructor. PostMovement and GetMovement share id, user, codPag, currency, amount, descrip,
 * type, status, date, confDate and idTransf. GetMovement has userTransf where PostMovement has
 * userReceive, and it adds currencyName, transactionType and methodId.
 */
using System;

namespace GarnoVio.SimplitPOS.Model
{
    public class Movement
    {
        public Movement()
        {
        }

        public class PostMovement
        {
            public string id { get; set; }
            public string user { get; set; }
            public string codPag { get; set; }
            public int currency { get; set; }
            public decimal amount { get; set; }
            public string descrip { get; set; }
            public int type { get; set; }
            public int status { get; set; }
            public DateTime date { get; set; }
            /// <summary>
            /// Starts as an empty string rather than null, so a new instance never carries null
            /// here until it is set.
            /// </summary>
            public string userReceive { get; set; } = "";
            /// <summary>
            /// DateTime is a non-nullable value type, so an unset confDate reads as
            /// DateTime.MinValue rather than null.
            /// </summary>
            public DateTime confDate { get; set; }
            public int idTransf { get; set; }
        }

        public class GetMovement
        {
            public string id { get; set; }
            public string user { get; set; }
            public string codPag { get; set; }
            public int currency { get; set; }
            public decimal amount { get; set; }
            public string descrip { get; set; }
            public int type { get; set; }
            public int status { get; set; }
            public DateTime date { get; set; }
            public string userTransf { get; set; } = "";
            public DateTime confDate { get; set; }
            public int idTransf { get; set; }

            /// <summary>
            /// Starts as an empty string, so it is not null when it is never assigned.
            /// </summary>
            public string currencyName { get; set; } = "";
            // Kind of movement and payment method (CashBoxDAL status update).
            public int transactionType { get; set; }
            public int methodId { get; set; }
        }
    }
}
