/*
 * Category data shapes: a detailed record with flags held as ints, and a lighter Category whose
 * image path is stored encrypted. Reading urlImage decrypts the stored path and prefixes the
 * domain from the GeneralConfig each Category holds.
 */
using CalvoTia.Config;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Model
{
    public class CategoryModel
    {

        public class CategoryDetail
        {
            public int id { get; set; }
            public int categoryFather { get; set; }
            public int level { get; set; }
            public int categoryType { get; set; }
            public string name { get; set; }
            public float discount { get; set; }
            public int dIsPurchase { get; set; }
            public int dIsSerial { get; set; }
            public int dIsLot { get; set; }
            public int dIsCommission { get; set; }
            public int dIsCorrelative { get; set; }
            public int digitsC { get; set; }
            public int dIsTable { get; set; }
        }

        public class Category
        {
            public int id { get; set; }
            public string name { get; set; }
            public int type { get; set; }
            public int serial { get; set; }
            public int lot { get; set; }
            public int compose { get; set; }
            /// <summary>
            /// The setter stores the value unchanged, while the getter returns the domain plus the
            /// decrypted text. Setting null skips decryption and yields just the domain, because C#
            /// concatenation treats null as empty.
            /// </summary>
            public string urlImage
            {
                get
                {
                    string domain = gc.GetDomain();
                    var rutaBd = _urlImage == null ? null : THelper_Encrypt_Compress.TDecrypting(_urlImage);
                    return domain + rutaBd;
                }
                set
                {
                    this._urlImage = value;
                }
            }
            GeneralConfig gc = new GeneralConfig();
            /// <summary>
            /// Starts empty rather than null, so decryption runs even when nothing was set.
            /// </summary>
            string _urlImage = "";
        }
    }
}
