using System;
using System.Linq;

namespace GarnoVio.SimplitPOS.Model
{
    public class CashboxReverse
    {
        public class CashboxReverseTable
        {
            public int id { get; set; }
            public string user { get; set; }
            public string cashBoxId { get; set; }
            public string comment { get; set; }
            public int typeReverse { get; set; }
            public string userReverse { get; set; }
            public string dataReverse { get; set; }
            public DateTime dateReverse { get; set; }
            /// <summary>
            /// A fixed default value that is set on every new row unless it is overwritten.
            /// </summary>
            public string from { get; set; } = "~/Business/Model/CashboxReverse.cs";

        }

        public class CashboxReversePost
        {
            /// <summary>
            /// A default comment value is filled in when a request leaves this field
            /// out.
            /// </summary>
            public string user { get; set; }
            public string cashBoxId { get; set; }
            public string comment { get; set; } = "Reverso de";
            // Module the reverse comes from (CashBoxController compares it with TFlags.FlagsConciliate.Arqueo).
            public int IdModuleC { get; set; }
        }



    }
}
