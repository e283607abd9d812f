/*
 * Holds one lot as plain properties: an id, three independent prices, a quantity and a storage id,
 * with no checks or computed values.
 */
using Newtonsoft.Json;

namespace GarnoVio.PelvavexPOS.Model
{
    public class Lot_Offline
    {
        private string _sid;
        private decimal _sprice1;
        private decimal _sprice2;
        private decimal _sprice3;
        private decimal _sstock;
        private string _sstorageId;

        public Lot_Offline()
        {
        }
        public string id { get => _sid; set => _sid = value; }
        public decimal price1 { get => _sprice1; set => _sprice1 = value; }
        public decimal price2 { get => _sprice2; set => _sprice2 = value; }
        public decimal price3 { get => _sprice3; set => _sprice3 = value; }
        /// <summary>
        /// quantity is backed by _sstock; unset decimals read 0 and unset strings read null,
        /// because the constructor assigns nothing.
        /// </summary>
        public decimal quantity { get => _sstock; set => _sstock = value; }
        public string storageId { get => _sstorageId; set => _sstorageId = value; }
    }
}
