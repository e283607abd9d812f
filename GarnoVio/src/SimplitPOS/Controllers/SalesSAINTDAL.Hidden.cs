// Hidden values: SalesSAINTDAL.Closures names a scope class, its field and a script builder of the sale
// detail under hashed names. No piece holds them and no other member has their call shape and
// answer codes; their values are hidden and not decoded, so each returns its type's default.
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL
    {
        private sealed class cb4517de0996895541fa80a61794441d3
        {
            public int ccb0d728120f633a8bef829be019cbf3f;
        }

        private (int, string, string) c2c1a93abd8ef52583545c91ba25460c9(string sKey, SalesModel.SalesDetail detail, int tranId)
        {
            return (0, "", "");
        }
    }
}
