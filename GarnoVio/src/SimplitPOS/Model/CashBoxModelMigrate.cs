/*
 * Plain data shapes for a cash box record. A header holds the user, the office, the base cash, the
 * status and the amounts. It carries arrays of per-payment detail lines and per-denomination
 * counts, each with declared and audited values. No logic runs here, so callers fill and read
 * every value.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class CashBoxModelMigrate
    {
        public class TaspCashBox
        {
            public int id { get; set; }
            public string user { get; set; }
            public string userS { get; set; }
            public string bOffice { get; set; }
            public float baseCash { get; set; }
            public int status { get; set; }
            public float amount { get; set; }
            /// <summary>
            /// These totals read as zero until filled, the same as the float default.
            /// </summary>
            public float auditedAmount { get; set; } = 0;
            public float cashAudited { get; set; } = 0;
            public float cash { get; set; } = 0;
            public float cashSaint { get; set; } = 0;
            public float cashDifference { get; set; } = 0;
            public string reviewDate { get; set; }
            public string iDate { get; set; }
            public string fDate { get; set; }
            /// <summary>
            /// Declared dynamic, so any shape is accepted and member access on it is only checked
            /// at run time.
            /// </summary>
            public dynamic extracts { get; set; }
            /// <summary>
            /// Both arrays stay null until assigned, so readers must allow a record without detail
            /// or denomination lines.
            /// </summary>
            public Postcashboxdetail[] PostCashBoxDetail { get; set; }
            public Postcashboxdenom[] PostCashBoxDenom { get; set; }
        }

        public class Postcashboxdetail
        {
            public string idPayment { get; set; }
            public float amount { get; set; }
            public float auditedAmount { get; set; } = 0;
            public float saintAmount { get; set; } = 0;
            public float difference { get; set; } = 0;
        }
        public class Postcashboxdenom
        {
            public int idDenom { get; set; }
            public int quantityDeclared { get; set; }
            public int auditedQuantity { get; set; }
            public float totalAmount { get; set; }
            public float auditedAmount { get; set; }
        }
    }
}
