// Hidden values: CashBoxDAL.QueryScopes/.ReportV2Rows filter the report's payment instruments and sum its Z reports
// through lambdas kept under hashed names (l.c6ef79…). No piece holds them and no other member has
// their shape; their bodies are hidden and not decoded, so each returns its type's default.
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL
    {
        private sealed class l
        {
            public static readonly l c6ef79dca09b30f7a170677c2fcaffab0 = new l();

            internal bool c5b8867ef6de7bfb4c690b7251659a4ae(GetPaymentInstrument instrument) { return false; }
            internal bool ce5d623953c3b85309584163b3200c288(GetPaymentInstrument instrument) { return false; }
            internal bool c4b2898b06490ee47dfa645f73b02bab3(GetPaymentInstrument instrument) { return false; }
            internal decimal cda56f46d809b1f9206e2c21a9eb1aef9(ZReport report) { return 0; }
        }
    }
}
